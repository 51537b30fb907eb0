// Stand-in for the game's server, not a rebuild of it: the address, ranking, user-data and trade
// endpoints that the game posts to, answering in the XML that Resp11, Resp19001, Resp19002 and
// Resp20002 read. The ranking is kept for real, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public class GameServer
{
	public class Entry
	{
		public string Key, Name;
		public int Score;
	}

	/// <summary>Each key's best score with the name last sent with it, best first; equal scores keep the order they came in.</summary>
	public readonly List<Entry> Ranking = new List<Entry>();
	public readonly List<IFormCollection> Contexts = new List<IFormCollection>();
	public readonly List<IFormCollection> Trades = new List<IFormCollection>();
	public string Url { get; private set; }
	WebApplication app;

	public static void Main(string[] args)
	{
		GameServer server = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:10180");
		Console.WriteLine("game server stand-in on " + server.Url);
		server.app.WaitForShutdown();
	}

	public static GameServer Start(string url)
	{
		GameServer server = new GameServer();
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.WebHost.UseUrls(url);
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.MapPost("/AddressManager/Adhoc", () => Reply("11", new XElement("address", server.Url)));
		app.MapPost("/Ranking", (Func<HttpRequest, IResult>)server.Rank);
		app.MapPost("/Conduct", (HttpRequest request) => server.Keep(server.Contexts, request, "21001"));
		app.MapPost("/Trade", (HttpRequest request) => server.Keep(server.Trades, request, "20001"));
		app.Start();
		server.app = app;
		server.Url = app.Urls.First();
		return server;
	}

	public void Stop() { app.StopAsync().Wait(); }

	static IResult Reply(string id, params XElement[] body)
	{
		XElement response = new XElement("response", new XElement("head", new XElement("id", id)), new XElement("body", body));
		return Results.Text(response.ToString(SaveOptions.DisableFormatting), "text/xml");
	}

	static XElement Row(Entry e, int place)
	{
		return new XElement("ranking", new XElement("name", e.Name), new XElement("place", place), new XElement("score", e.Score));
	}

	/// <summary>submit keeps the key's best score with the name last sent and answers its place; top answers the best ten.</summary>
	IResult Rank(HttpRequest request)
	{
		IFormCollection form = request.ReadFormAsync().Result;
		Console.WriteLine("Ranking: " + string.Join(" ", form.Select(f => f.Key + "=" + f.Value)));
		lock (Ranking)
		{
			if (form["command"] == "top")
				return Reply("19002", Ranking.Take(10).Select((e, i) => Row(e, i + 1)).ToArray());
			int score;
			if (form["command"] != "submit" || string.IsNullOrEmpty(form["key"]) || !int.TryParse(form["score"], out score))
				return Results.BadRequest();
			Entry entry = Ranking.FirstOrDefault(e => e.Key == form["key"]);
			if (entry == null || score >= entry.Score)
			{
				Ranking.Remove(entry);
				entry = new Entry { Key = form["key"], Name = form["name"], Score = score };
				Ranking.Insert(Ranking.Count(e => e.Score >= score), entry);
			}
			else
				entry.Name = form["name"];
			return Reply("19001", Row(entry, Ranking.IndexOf(entry) + 1));
		}
	}

	IResult Keep(List<IFormCollection> records, HttpRequest request, string id)
	{
		IFormCollection form = request.ReadFormAsync().Result;
		Console.WriteLine(request.Path.Value.TrimStart('/') + ": " + string.Join(" ", form.Select(f => f.Key + "=" + f.Value)));
		lock (records)
			records.Add(form);
		return Reply(id);
	}
}
