/*
 * Runs at startup. It ensures a player id exists, then asks an address service for the game
 * server's address. Awake attaches the HttpUnit that Start relies on. The reply is parsed by
 * Resp11, which stores the server address in DataManager before the ranking UI is told to load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class Logo : MonoBehaviour
{
	HttpUnit utils;

	void Awake()
	{
		utils = gameObject.AddComponent<HttpUnit>();
	}
	void Start()
	{
		SetGUID();
		GetAddressFromHttp();
	}

	/// <summary>
	/// 设置唯一码
	/// </summary>
	void SetGUID()
	{
		// Generates nothing when PlayerPrefs already has a "GUID" key.
		if (PlayerPrefs.HasKey("GUID"))
		{
			return ;
		}
		
		string str = string.Empty;
		
		//		GUID 只会由0-9 a-z  A-Z 这些字符组成。
		
		RandomNumberGenerator rdm = RandomNumberGenerator.Create();
		// Builds 32 characters. Each one is a letter or a digit with equal odds, and a letter is
		// upper or lower case with equal odds.
		for (int i = 0; i < 32; ++i)
		{
			int temp = NextRandom(rdm, 2) % 2;
			if (temp == 0)
			{
				int a = NextRandom(rdm, 2) % 2 == 0 ? 65 : 97;
				//因为 在ask2码中   在a-z A-Z之间还有一些其他字符 a[65---122] A[65---90]
				//但是 0-9 的 ask吗是 [48--57]
				
				str += (char)(a + NextRandom(rdm, 26));
			}
			else if (temp == 1)
			{
				// The digit is appended as its decimal text, 0 to 9, so each step still adds
				// exactly one character.
				str += NextRandom(rdm, 10);
			}
		}


		DataManager.Instance.GUID = str;
		Debug.Log("GUID set");
	}

	/// <summary>
	/// Draws four random bytes as an unsigned 32-bit value and returns it modulo max, giving 0 to
	/// max−1. With max 26 and base 65, for example, the result is 'A' to 'Z'.
	/// </summary>
	static int NextRandom(RandomNumberGenerator rng, int max)
	{
		byte[] buffer = new byte[4];
		rng.GetBytes(buffer);
		return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
	}

	/// <summary>
	/// 从http获取服务器地址
	/// </summary>
	void GetAddressFromHttp()
	{
		Req11 req = new Req11();
		string url = "http://address.example:10180/AddressManager/Adhoc?";
		Dictionary<string, string> post_arg = req.Create();
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaGetAddressFromHttpCallBack" + url);

		StartCoroutine(utils.POST(url, post_arg, GetAddressFromHttpCallBack));
	}

	void GetAddressFromHttpCallBack(string content)
	{
		// The response object parses the XML and, for id "11", stores the server address in
		// DataManager.gameserver.
		IResp resp = NetManager.Instance.CreateResp11();
		string id = resp.Create(content);
		Debug.Log("<GetAddressFromHttpCallBack><id>" + id);
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaGetAddressFromHttpCallBack" + id);
		// Ranking is loaded only after the address is known, because later requests are built on
		// gameserver.
		if (id.Equals("11"))
		{
			AssemblyCSharp.UIMgr.Instance.SetRankFromHttp();
		}
	}



	void GetWorldRankFromHttp()
	{
	}
	
	void GetWorldRankFromHttpCallBack(string content)
	{
	}
}
