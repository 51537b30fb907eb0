/*
 * Parses the XML reply to a score submission and returns head/id. On id "19001" it stores the
 * ranking's place and score as the player's rank and score in DataManager.
 */
using System.Xml.Linq;
using UnityEngine;

public class Resp19001 : IResp
{
	
	
	public string Create(string content)
	{
		XElement ele = XElement.Parse(content);
		
		XElement head = ele.Element("head");
		XElement id = head.Element("id");
		
		string id19001 = id.Value;
		Debug.Log("<Resp19001><Create><id>" + id19001);
		
		if (id19001 == "19001")
		{
			
			XElement body = ele.Element("body");
			XElement ranking = body.Element("ranking");
			string name = ranking.Element("name").Value;
			// int.Parse throws on missing or non-numeric text, so a malformed ranking aborts
			// before either DataManager field is set.
			int place = int.Parse(ranking.Element("place").Value);
			int score = int.Parse(ranking.Element("score").Value);



			
			DataManager.Instance.myRank = place;
			Debug.Log("<Resp19001><Create><myRank>" + DataManager.Instance.myRank);
			DataManager.Instance.myScore = score;
			Debug.Log("<Resp19001><Create><myScore>" + DataManager.Instance.myScore);
		}
		return id19001;
	}
	

}
