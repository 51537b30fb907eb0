/*
 * Handles the server's answer to a statistics upload. When the id is "21001", it removes the
 * newest PlayerPrefs snapshot in the 20001-based run Req20002 writes, by finding the first free
 * key and deleting the one before it.
 */
using System.Xml.Linq;
using UnityEngine;

public class Resp20002 : IResp
{
	
	
	public string Create(string content)
	{
		XElement ele = XElement.Parse(content);
		
		XElement head = ele.Element("head");
		XElement id = head.Element("id");
		
		string id20002 = id.Value;
		Debug.Log("<Resp20002><Create><id>" + id20002);
		
		if (id20002 == "21001")
		{
			int itemKey = 20001;

			while(PlayerPrefs.HasKey("" + itemKey))
			{
				itemKey++;
			}
			
			PlayerPrefs.DeleteKey("" + (itemKey - 1));

		}
		return id20002;
	}
	
	
}
