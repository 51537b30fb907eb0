/*
 * Runs HTTP requests with Unity's WWW class as coroutines, so callers must start them with
 * StartCoroutine. POST sends a dictionary as form fields and passes the response text to a
 * callback. GET only logs the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

public class HttpUnit : MonoBehaviour
{
	public IEnumerator POST(string url, Dictionary<string, string> dic, Action<string> callBack)
	{
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaPOSTStart");
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in dic)
		{
			string key = post_arg.Key;
			string value = post_arg.Value;
			Debug.Log(key);
			// Null values are sent as empty fields so a dictionary built from empty arguments can
			// still be posted.
			if (value == null)
			{
				value = string.Empty;
			}
			form.AddField(key, value);
		}
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaPOSTStart2");
		WWW www = new WWW(url, form);
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaPOSTStart3");
		// Suspends the coroutine until the request finishes; the frame loop keeps running
		// meanwhile.
		yield return www;
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaPOSTStart4");
		if (www.error != null)
		{
			Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaPOSTError");
			Debug.Log("error is :" + www.error);
			// Any failed POST, whatever its purpose, switches the UI to its no-network ranking
			// view.
			UIMgr.Instance.NoNetSetRank();
		}
		else
		{
			Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaPOSTRight");
			if (callBack != null)
			{
				Debug.Log("<www>" + www.text);
			}
			// Invoked with the raw response body only when the request succeeded.
			callBack(www.text);
		}
	}

	public IEnumerator GET(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("error is :" + www.error);
		}
		else
		{
			Debug.Log("request ok : " + www.text);
		}
	}
}
