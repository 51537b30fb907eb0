// Stand-in for Unity's WWW and WWWForm: a real HTTP request through HttpClient, which honours the
// standard http_proxy setting. A coroutine that yields a WWW resumes when the request has finished.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		readonly Task request;
		public string error { get; private set; }
		public string text { get; private set; }

		public WWW(string url) : this(url, null) { }

		/// <summary>With a form, an url-encoded POST; without, a GET.</summary>
		public WWW(string url, WWWForm form)
		{
			request = Task.Run(async () =>
			{
				try
				{
					using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
					{
						HttpResponseMessage reply = form == null ? await client.GetAsync(url)
							: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
						text = await reply.Content.ReadAsStringAsync();
						if (!reply.IsSuccessStatusCode)
							error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
					text = "";
				}
			});
		}

		internal void Wait() { request.Wait(); }
	}
}
