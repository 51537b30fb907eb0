/*
 * Parses the XML top-list reply. On id "19002" it rebuilds DataManager.RankList from each
 * body/ranking element, copying name and score and storing place as index.
 */
using System.Xml.Linq;
using UnityEngine;

public class Resp19002
{
	
	
	public string Create(string content)
	{
		XElement ele = XElement.Parse(content);
		
		XElement head = ele.Element("head");
		XElement id = head.Element("id");
		
		string id19002 = id.Value;
		Debug.Log("<Resp19002><Create><id>" + id19002);
		
		if (id19002 == "19002")
		{
			
			XElement body = ele.Element("body");
			// The list is cleared before it is filled, so a repeated reply replaces the entries
			// instead of appending duplicates.
			DataManager.Instance.RankList.Clear();
			foreach (XElement ranking in body.Elements("ranking"))
			{
				DataManager.RankItem item = new DataManager.RankItem();
				item.name = ranking.Element("name").Value;
				item.score = int.Parse(ranking.Element("score").Value);
				item.index = int.Parse(ranking.Element("place").Value);

				DataManager.Instance.RankList.Add(item);
			}
		}
		return id19002;
	}
	
	
}
