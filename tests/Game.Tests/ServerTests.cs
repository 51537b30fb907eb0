/*
 * Checks the game's requests against the loopback server from WithServer. Play.Fresh routes
 * traffic through server.Url, and the tests compare the server's ranking and context lists with
 * the start screen's labels. One test stops the server before boot to check the fallback to stored
 * values.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>The game's HTTP requests against the server stand-in on loopback.</summary>
public class ServerTests : WithServer
{

	[Fact]
	public void BootTakesTheAddressAndShowsThePlaceAndBestTheServerAnswered()
	{
		server.Ranking.Add(new GameServer.Entry { Key = "other", Name = "ann", Score = 900 });
		Play.Fresh(Play.DrawnToday("HighestScore", 300), server.Url);
		Play.Do("wait 0.2");
		// The game's GUID is 32 characters long, and the address it takes is the one the server
		// answered.
		Assert.Equal(32, DataManager.Instance.GUID.Length);
		Assert.Equal(server.Url, DataManager.Instance.gameserver);
		GameServer.Entry mine = server.Ranking.Single(e => e.Key == DataManager.Instance.GUID);
		Assert.Equal(300, mine.Score);
		// A rival at 900 is above the submitted 300, so the world place shown is 2.
		Assert.Equal("2", Play.Label("UIMgr/Camera/start/Panel/WorldRank_Num"));
		Assert.Equal("300", Play.Label("UIMgr/Camera/start/Panel/WeekRank_Num"));
	}

	[Fact]
	public void ANewBestAtGameOverIsSubmittedAndItsPlaceShown()
	{
		server.Ranking.Add(new GameServer.Entry { Key = "other", Name = "ann", Score = 100 });
		Play.Fresh(Play.DrawnToday(), server.Url);
		Play.Do("click UIMgr/Camera/start/Panel/Button_start", "wait 4");
		// One link is enough to score above the rival's 100. The 70 s wait covers the rest of the
		// round and the last chance.
		Assert.True(Play.Link() >= 3);
		Play.Do("wait 70");
		Assert.True(Play.Shown("UIMgr/Camera/ShowScore/Panel"));
		int score = Game.Instance.Score;
		Assert.True(score > 100);
		Assert.Equal(score, server.Ranking.Single(e => e.Key == DataManager.Instance.GUID).Score);
		Play.Do("click UIMgr/Camera/ShowScore/Panel/Button");
		// Once back on the start screen, the new best puts the player first.
		Assert.Equal("1", Play.Label("UIMgr/Camera/start/Panel/WorldRank_Num"));
		Assert.Equal(score.ToString(), Play.Label("UIMgr/Camera/start/Panel/WeekRank_Num"));
	}

	[Fact]
	public void TheRoundsStatisticsReachTheServerAndTheKeptCopyIsDropped()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		Play.Do("click UIMgr/Camera/start/Panel/Button_start", "wait 4", "wait 70", "wait 0.2");
		// The round's statistics arrive as one form post. Once sent, the copy kept under "20001"
		// is deleted.
		string context = server.Contexts.Single()["context"];
		Assert.Contains("\"Version\":\"1.0.0\"", context);
		Assert.False(PlayerPrefs.HasKey("20001"));
	}

	[Fact]
	public void WithoutTheServerTheStoredRankIsShown()
	{
		// The server is stopped before boot. The game stores no address and shows the stored
		// MyRank and HighestScore.
		server.Stop();
		Play.Fresh(Play.DrawnToday("MyRank", 7, "HighestScore", 1234), server.Url);
		Play.Do("wait 0.2");
		Assert.Equal("", DataManager.Instance.gameserver);
		Assert.Equal("7", Play.Label("UIMgr/Camera/start/Panel/WorldRank_Num"));
		Assert.Equal("1234", Play.Label("UIMgr/Camera/start/Panel/WeekRank_Num"));
	}
}
