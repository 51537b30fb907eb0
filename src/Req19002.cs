/*
 * Builds the form fields asking the ranking service for its top list.
 */
using System.Collections.Generic;

public class Req19002
{
	public Dictionary<string, string> Create()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("command", "top");
		return dic;
	}
}
