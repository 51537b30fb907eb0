/*
 * Builds the form fields for submitting a score: the command "submit", the name, the score and the
 * player's GUID under "key".
 */
using System.Collections.Generic;

public class Req19001
{
	public Dictionary<string, string> Create(string cname, string cscore, string GUID)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("command", "submit");
		dic.Add("name", cname);
		dic.Add("score", cscore);
		dic.Add("key", GUID);
		return dic;
	}
}
