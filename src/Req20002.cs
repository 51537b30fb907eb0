/*
 * Builds a statistics upload: a JSON string under "context" and the player's GUID under "key".
 * PlayerPrefs keys "20001", "20002" and so on act as a queue of stored snapshots. Resp20002
 * deletes the newest entry once the server confirms it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class Req20002 
{
	public Dictionary<string, string> Create()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("context", json());
		dic.Add("key", DataManager.Instance.GUID);
		
		return dic;
	}
	private string json()
	{
		int itemKey = 20001;
		// Finds the first unused key in the consecutive run from 20001. For example, with 20001
		// and 20002 stored, itemKey becomes 20003.
		while (PlayerPrefs.HasKey("" + itemKey))
		{
			itemKey++;
		}
		if (DataManager.Instance.IfAddUserData)
		{
			VersionConfig vc = new VersionConfig();
			vc.init();


			JsonObject jsonStatistics = new JsonObject();
			jsonStatistics.Add("Version", vc.GetVersion());
			
			jsonStatistics.Add("BombSuc", DataManager.Instance.BombSuc);
			// Each "All" field is successes plus failures, which together count the attempts for
			// that item.
			jsonStatistics.Add("BombAll", DataManager.Instance.BombSuc + DataManager.Instance.BombFai);
			jsonStatistics.Add("TimeSuc", DataManager.Instance.TimeSuc);
			jsonStatistics.Add("TimeAll", DataManager.Instance.TimeSuc + DataManager.Instance.TimeFai);
			jsonStatistics.Add("AllSuc", DataManager.Instance.AllSuc);
			jsonStatistics.Add("AllAll", DataManager.Instance.AllSuc + DataManager.Instance.AllFai);
			jsonStatistics.Add("FirstSuc", DataManager.Instance.FirstSuc);
			jsonStatistics.Add("FirstAll", DataManager.Instance.FirstSuc + DataManager.Instance.FirstFai);
			
			jsonStatistics.Add("SecondSuc", DataManager.Instance.SecondSuc);
			jsonStatistics.Add("SecondAll", DataManager.Instance.SecondSuc + DataManager.Instance.SecondFai);
			jsonStatistics.Add("ThirdSuc", DataManager.Instance.ThirdSuc);
			jsonStatistics.Add("ThirdAll", DataManager.Instance.ThirdSuc + DataManager.Instance.ThirdFai);
			
			string statistics = jsonStatistics.ToString();
			// The snapshot is stored before sending, so it survives a failed upload.
			PlayerPrefs.SetString("" + itemKey, statistics);
			return statistics;
		}
		
		// Without new data, it resends the newest stored snapshot. When none exists, the key is
		// 20000 and PlayerPrefs' default string is returned.
		return PlayerPrefs.GetString("" + (itemKey - 1));
	}
}
