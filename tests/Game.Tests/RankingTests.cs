/*
 * Walks the game through a finished round to the name page and the world ranking, and checks what
 * reaches a ranking server. Most tests use the loopback server that WithServer starts; one builds
 * its own minimal ASP.NET Core app that refuses every submit. Play.Fresh routes the game's HTTP
 * through the chosen URL as a proxy. ToNamePage must run after Fresh, because it starts from the
 * start screen. Assertions on the server's lists allow for the submit the game sends at boot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using UnityEngine;
using Xunit;

/// <summary>The name page and the world ranking, after a game over.</summary>
public class RankingTests : WithServer
{
	const string SetName = "UIMgr/Camera/Page_SetName/Panel/";
	const string Rank = "UIMgr/Camera/Page_Ranking/Panel/Temp/";

	/// <summary>
	/// Waits 75 s after start to cover the start countdown, the round's time and the ten-second
	/// last chance, so the score screen is up before the name button is clicked.
	/// </summary>
	void ToNamePage()
	{
		Play.Do("click UIMgr/Camera/start/Panel/Button_start", "wait 75", "click UIMgr/Camera/ShowScore/Panel/Button_SetName", "wait 1");
		Assert.True(Play.Shown(SetName + "Temp/Button_ok"));
	}

	/// <summary>A server that gives its own address and answers each ranking submit with an id other than 19001.</summary>
	static WebApplication Refusing(List<string> names)
	{
		// Port 0 lets the system choose a free port; the chosen address is read back from app.Urls
		// once Start has bound it.
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.WebHost.UseUrls("http://127.0.0.1:0");
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		// The handler reads app.Urls when a request arrives, after Start, so the game is told the
		// real bound address.
		app.MapPost("/AddressManager/Adhoc", () => Results.Text("<response><head><id>11</id></head><body><address>" + app.Urls.First() + "</address></body></response>"));
		app.MapPost("/Ranking", (HttpRequest request) =>
		{
			// Requests can be handled on different threads, so adding to the shared list is done
			// under its lock.
			lock (names)
				names.Add(request.ReadFormAsync().Result["name"]);
			// Any id here other than 19001 counts as a refusal, so every submit is refused and
			// retried.
			return Results.Text("<response><head><id>19000</id></head><body/></response>");
		});
		app.Start();
		return app;
	}

	[Fact]
	public void ARefusedSubmitIsSentAgainThreeTimesAtMost()
	{
		List<string> names = new List<string>();
		using WebApplication refusing = Refusing(names);
		Play.Fresh(Play.DrawnToday(), refusing.Urls.First());
		Play.Do("wait 1");
		// The boot submit of the stored best, under the name xxxx, is refused and sent again three
		// times, which makes four sends.
		Assert.Equal(4, names.Count(n => n == "xxxx"));
		ToNamePage();
		Play.Do("type " + SetName + "Temp/Input/NameLabel bob", "click " + SetName + "Temp/Button_ok", "wait 1");
		// Skip(4) drops the boot submits; the typed name is also sent four times.
		Assert.Equal(new[] { "bob", "bob", "bob", "bob" }, names.Skip(4));
	}

	[Fact]
	public void AnEmptyNameShowsTheHintAndSendsNothing()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		ToNamePage();
		int submits = server.Ranking.Count;
		Play.Do("click " + SetName + "Temp/Button_ok", "wait 1");
		// With no name typed, the hint shows, the state stays on SetName, and only the boot's xxxx
		// entry exists.
		Assert.True(Play.Shown(SetName + "tishi"));
		Assert.Equal(GameState.SetName, Game.Instance.GameNowState);
		Assert.DoesNotContain(server.Ranking, e => e.Name != "xxxx");

		Play.Do("click " + SetName + "Temp/Button_Cancel", "wait 1");
		Assert.False(Play.Shown(SetName));
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
	}

	[Fact]
	public void ANameGoesToTheServerAndTheRankingShowsTheBestList()
	{
		// Two rivals are seeded so that the player's entry has to land between them.
		server.Ranking.Add(new GameServer.Entry { Key = "a", Name = "ann", Score = 900 });
		server.Ranking.Add(new GameServer.Entry { Key = "b", Name = "ben", Score = 500 });
		// The week's best, submitted at boot as xxxx, stays above this round's score.
		Play.Fresh(Play.DrawnToday("HighestScore", 700), server.Url);
		// The wheel button fetches the list once already.
		Play.Do("wait 0.2", "click UIMgr/Camera/start/Panel/luckDraw", "wait 0.2", "click UIMgr/Camera/luckDraw/Panel/Butt_cancl");
		ToNamePage();
		Play.Do("type " + SetName + "Temp/Input/NameLabel bob", "click " + SetName + "Temp/Button_ok", "wait 1");
		Assert.False(Play.Shown(SetName));
		// Entries are keyed by the game's GUID, so the single matching entry is the player's own.
		Assert.Equal("bob", server.Ranking.Single(e => e.Key == DataManager.Instance.GUID).Name);

		string screen = Play.Do("show");
		string[] rows = screen.Split('\n').Where(l => l.StartsWith(Rank + "Scroll_View/Grid/") && l.Contains("/name: ")).ToArray();
		// Rows are ordered by score: ann 900, bob at the kept best of 700, then ben 500.
		Assert.Equal(new[] { "ann", "bob", "ben" }, rows.Select(l => l.Substring(l.IndexOf(": ") + 2)));
		Assert.Contains(Rank + "Scroll_View/Grid/2/Score: 700", screen);
		Assert.Contains(Rank + "my/name: bob", screen);
		Assert.Contains(Rank + "my/Number: 2", screen);
		Assert.Contains(Rank + "my/Score: 700", screen);

		Play.Do("click " + Rank + "Button", "wait 1");
		Assert.False(Play.Shown(Rank));
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
	}
}
