/*
 * Builds the form fields for the address request Logo sends at startup: the command "11" and this
 * build's version string. Resp11 reads the reply.
 */
using System.Collections.Generic;
using UnityEngine;

public class Req11 : IReq
{
	public Dictionary<string, string> Create()
	{
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaCreate");
		VersionConfig vc = new VersionConfig();
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaanew VersionConfig");
		// init runs before GetVersion is read.
		vc.init();
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaainit");
		string str = vc.GetVersion();
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaagetversion");
		Dictionary<string, string> dic = new Dictionary<string, string>();
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaanewdic");
		dic.Add("cmd", "11");
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaadic.Add1");
		dic.Add("version", str);
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaadic.Add2");
		return dic;
	}
}
