/*
 * Loads the Version text asset from Resources, parses it as XML and stores the values of the
 * root's version and displayversion elements. init must run before the getters, which log and
 * return those values.
 */
using System;
using UnityEngine;
using System.Xml.Linq;

public class VersionConfig
{
	public VersionConfig ()
	{
	}
	
	public string Version;
	public string Version2;
	
	public void init ()
	{	
		var textAsset = Resources.Load("Version") as TextAsset;
		Debug.Log(textAsset.text);
		var xml =XDocument.Parse(textAsset.text);
		
		Debug.Log(xml);
		
		XElement root = xml.Root;
		
		Version = root.Element("version").Value;
		
		Version2 = root.Element("displayversion").Value;
		
		Debug.Log(root);
	}
	
	 public string GetVersion2 ()
    {
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaversion2"+Version2);
    	return Version2;
    }
	
	 public string GetVersion ()
    {
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaversion"+Version);
    	return Version;
    }
}
