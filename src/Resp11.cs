/*
 * Parses the XML address reply. It returns head/id, and when that id is "11" it stores
 * body/address as DataManager.gameserver, the base URL for trade reports.
 */
using System.Xml.Linq;
using UnityEngine;

public class Resp11 : IResp
{
	
	
	public string Create(string content)
	{
		XElement ele = XElement.Parse(content);
		
		XElement head = ele.Element("head");
		XElement id = head.Element("id");
		
		string id11 = id.Value;
		Debug.Log("<Resp11><Create><id>" + id11);
		
		if (id11 == "11")
		{
			
			XElement body = ele.Element("body");
			XElement add = body.Element("address");
			DataManager.Instance.gameserver = add.Value;
			

		}
		return id11;
	}

	
}
