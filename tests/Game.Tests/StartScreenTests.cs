/*
 * Checks the start screen after a reset with chosen PlayerPrefs. Lives refill from stored times,
 * the settings and exit dialogs open and close, and the weekly best clears once a week has passed.
 * Time-based PlayerPrefs are written in the current culture's default date text, relative to the
 * device's clock. Play.Do advances the game between assertions.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>The start screen: lives and their refill, settings, the exit dialog and the weekly best.</summary>
public class StartScreenTests
{
	const string Start = "UIMgr/Camera/start/Panel/";

	static string SecondsAgo(int seconds) { return DateTime.Now.AddSeconds(-seconds).ToString(); }

	[Fact]
	public void LivesRefillWhileAwayAndTheClockCountsDownWithTheCarriedSeconds()
	{
		Play.Fresh(Play.DrawnToday("myLifeTime", 1, "StartTime", SecondsAgo(660), "Second", 40, "myLifeBuy", 12, "Diamonds", 345, "packageNum3", 2));
		Play.Do("wait 0.1");
		// 660 s away and 40 carried: two lives, and 100 s towards the next.
		Assert.Equal(3, DataManager.Instance.myLifeTime);
		// The device's clock may tick a second on while the test runs.
		Assert.InRange(PlayerPrefs.GetInt("Second"), 100, 101);
		Assert.Matches("^3:(20|19)$", Play.Label(Start + "lifePanel/Label_Time"));
		Assert.True(Play.Shown(Start + "heard3"));
		Assert.False(Play.Shown(Start + "heard4"));
		// The package2 button shows the packageNum3 stock; a pack with no stock hides its count.
		Assert.True(Play.Shown(Start + "package2/number"));
		Assert.Equal("2", Play.Label(Start + "package2/number/Lbl_heart"));
		Assert.False(Play.Shown(Start + "package0/number"));
		// The diamond label counts up from below 345 and reaches it within 2 s.
		Assert.True(int.Parse(Play.Label(Start + "Sp_diamondsB/Lbl_diamondsL")) < 345);
		Play.Do("wait 2");
		Assert.Equal("345", Play.Label(Start + "Sp_diamondsB/Lbl_diamondsL"));
		Assert.Equal("12", Play.Label(Start + "lifePanel/Lbl_heart"));
		// The refill runs on the device's clock.
		PlayerPrefs.SetString("StartTime", SecondsAgo(195));
		Play.Do("wait 0.1");
		Assert.Matches("^0:0[54]$", Play.Label(Start + "lifePanel/Label_Time"));
		PlayerPrefs.SetString("StartTime", SecondsAgo(200));
		Play.Do("wait 0.1");
		Assert.Equal(4, DataManager.Instance.myLifeTime);
		Assert.True(Play.Shown(Start + "heard4"));
	}

	[Fact]
	public void FullLivesShowMaxAndCapTheRefill()
	{
		// 3000 s away would refill far more, but lives stop at 5. The timer then reads MAX and the
		// bought-life count is hidden.
		Play.Fresh(Play.DrawnToday("myLifeTime", 4, "StartTime", SecondsAgo(3000)));
		Play.Do("wait 0.1");
		Assert.Equal(5, DataManager.Instance.myLifeTime);
		Assert.Equal("MAX", Play.Label(Start + "lifePanel/Label_Time"));
		Assert.False(Play.Shown(Start + "lifePanel/Lbl_heart"));
	}

	[Fact]
	public void SettingsOpenFromTheIdleStartScreenShowTheVersionAndKeepTheToggles()
	{
		Play.Fresh(Play.DrawnToday());
		Play.Do("click " + Start + "btn_Set");
		Assert.Equal(GameState.Set, Game.Instance.GameNowState);
		Assert.Equal("1.0", Play.Label(Start + "Panel_Set/Label_Version"));
		Assert.True(Play.Sound("Bgm_Game").isPlaying);
		// Each toggle writes 0 to its PlayerPrefs key; turning music off stops the game music at
		// once.
		Play.Do("click " + Start + "Panel_Set/btn_Music", "click " + Start + "Panel_Set/btn_Effect");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Effect"));
		Assert.False(Play.Sound("Bgm_Game").isPlaying);
		Play.Do("click " + Start + "Panel_Set/btn_Close");
		Assert.False(Play.Shown(Start + "Panel_Set"));
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);

		// No game music in a round with the music off, and none again until it is turned on.
		Play.Do("click " + Start + "Button_start", "wait 4");
		// A round started with music off plays no game music. Turning music back on later writes 1
		// and starts it.
		Assert.False(Play.Sound("Bgm_Game").isPlaying);
		Play.Do("click UIMgr/Camera/Bottom/Panel/Button", "click UIMgr/Camera/PauseScene/Panel/B_back", "click " + Start + "btn_Set", "click " + Start + "Panel_Set/btn_Music");
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.True(Play.Sound("Bgm_Game").isPlaying);

		// Escape opens the exit dialog, and settings do not open from there, only from the idle
		// start screen.
		Play.Do("click " + Start + "Panel_Set/btn_Close", "key escape", "click " + Start + "btn_Set");
		Assert.False(Play.Shown(Start + "Panel_Set"));
	}

	[Fact]
	public void EscapeOpensTheExitDialogNoReturnsAndYesEndsThePlayer()
	{
		Play.Fresh(Play.DrawnToday());
		Play.Do("key escape");
		Assert.True(Play.Shown("UIMgr/Camera/Exit/Panel"));
		Assert.Equal(GameState.exit, Game.Instance.GameNowState);
		Play.Do("click UIMgr/Camera/Exit/Panel/btn_No");
		Assert.False(Play.Shown("UIMgr/Camera/Exit/Panel"));
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
		// Yes does not close the process; it only sets Engine.QuitRequested.
		Play.Do("key escape", "click UIMgr/Camera/Exit/Panel/btn_Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheWeeklyBestClearsOnceTheWeekHasRolledOver()
	{
		DateTime today = DateTime.Today;
		// Days since Monday, with Sunday as 6: on a Wednesday (3), (3 + 6) % 7 = 2 days back.
		DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
		// LoginTime, and whether the best is kept.
		(DateTime login, bool kept)[] cases =
		{
			(DateTime.Now, true),
			(monday.AddSeconds(1), true),
			(monday.AddHours(-12), false),
			(today.AddDays(-8), false),
		};
		// Each case resets the game, so the best of 900 is kept only if LoginTime falls on or
		// after this Monday.
		foreach (var c in cases)
		{
			Play.Fresh(Play.DrawnToday("LoginTime", c.login.ToString(), "HighestScore", 900));
			Assert.Equal(c.kept ? 900 : 0, Game.Instance.HighestScore);
			Assert.Equal(c.kept ? "900" : "0", Play.Label(Start + "WeekRank_Num"));
		}
	}
}
