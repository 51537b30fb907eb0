/*
 * Exercises the daily lucky-draw wheel through the Play helpers, which start a fresh game, run
 * scripted clicks and waits, and report whether a UI path is shown and what a label reads. The
 * wheel's current stop is read and set by reflection on the luck object UIMgr holds. Holdings
 * snapshots six player counters so a test can compare them before and after a prize. Tests either
 * spin through the UI and wait for the popup, or set the stop directly and call rundComplete to
 * grant it at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>The daily lucky-draw wheel, its respin and its prizes.</summary>
public class WheelTests
{
	const string Wheel = "UIMgr/Camera/luckDraw/Panel/";
	const string Award = "UIMgr/Camera/Award/Panel/";

	static object Luck { get { return Play.Get<object>(UIMgr.Instance, "m_uiLuck"); } }

	static int LuckId
	{
		get { return (int)Luck.GetType().GetProperty("luckId").GetValue(Luck); }
		set { Luck.GetType().GetProperty("luckId").SetValue(Luck, value); }
	}

	/// <summary>
	/// The order is fixed as diamonds, free lives, bought lives, then packs 1 to 3, and the prize
	/// table below relies on it.
	/// </summary>
	static int[] Holdings()
	{
		DataManager d = DataManager.Instance;
		return new[] { d.Diamonds, d.myLifeTime, d.myLifeBuy, d.packageNum1, d.packageNum2, d.packageNum3 };
	}

	[Fact]
	public void TheDailyFreeSpinGrantsAPrizeShowsItAndTurnsIntoTheRespin()
	{
		Play.Fresh();
		Assert.True(Play.Shown(Wheel + "butten_draw"));
		Transform pointer = Engine.Lookup(Wheel + "Sp_Pointer").transform;
		int[] before = Holdings();
		Play.Do("click " + Wheel + "butten_draw", "wait 4");
		// Four seconds in, the pointer has turned but the popup is not shown yet; it appears once
		// 8.1 seconds have passed in total.
		Assert.NotEqual(0f, pointer.eulerAngles.z);
		Assert.False(Play.Shown(Award + "Button"));
		Play.Do("wait 4.1");
		Assert.True(Play.Shown(Award + "Button"));
		Assert.NotEqual(before, Holdings());
		Assert.Equal(LuckId, DataManager.Instance.AwardID);
		Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("Day"));
		Assert.False(Play.Shown(Wheel + "butten_draw"));
		Assert.True(Play.Shown(Wheel + "butten_drawR"));

		Play.Do("click " + Award + "Button");
		Assert.False(Play.Shown(Award + "Button"));
		Assert.Equal(GameState.LuckDraw, Game.Instance.GameNowState);
		Play.Do("wait 1");
		Assert.Equal(DataManager.Instance.Diamonds.ToString(), Play.Label(Wheel + "Sp_diamondsB/Lbl_diamondsL"));
	}

	[Fact]
	public void TheRespinCostsTwentyDiamondsOrOpensTheShop()
	{
		Play.Fresh(Play.DrawnToday("Diamonds", 19));
		Play.Do("click UIMgr/Camera/start/Panel/luckDraw", "click " + Wheel + "butten_drawR");
		// With 19 diamonds, one short of the 20 the respin costs, nothing is spent and the
		// buy-diamonds panel opens instead.
		Assert.Equal(19, DataManager.Instance.Diamonds);
		Assert.True(Play.Shown("UIMgr/Camera/buyDiamonds/Panel"));
		Play.Do("click UIMgr/Camera/buyDiamonds/Panel/Button_cancl");
		Assert.Equal(GameState.LuckDraw, Game.Instance.GameNowState);

		DataManager.Instance.Diamonds = 25;
		Play.Do("click " + Wheel + "butten_drawR");
		// 25 minus the 20-diamond cost leaves 5, and the prize lands only after the spin finishes.
		Assert.Equal(5, DataManager.Instance.Diamonds);
		int[] before = Holdings();
		Play.Do("wait 8.2");
		Assert.True(Play.Shown(Award + "Button"));
		Assert.NotEqual(before, Holdings());
	}

	[Fact]
	public void EachStopOfTheWheelGrantsWhatItsPopupShows()
	{
		Play.Fresh(Play.DrawnToday());
		for (int i = 0; i < 300; i++)
		{
			float angle = UIMgr.Instance.rundAngle();
			Assert.InRange(LuckId, 1, 8);
			// Each stop owns a 45-degree sector and the pointer lands 5 to 40 degrees into it. For
			// example, luckId 3 gives an angle between 95 and 130.
			Assert.InRange(angle - (LuckId - 1) * 45f, 5f, 40f);
		}
		// luckId: the icon and count the popup shows, and what it grants (diamonds, free and bought lives, packs 1 to 3).
		var prizes = new Dictionary<int, (string icon, string count, int[] grant)>
		{
			{ 1, ("Package1", "*1", new[] { 0, 0, 0, 1, 0, 0 }) },
			{ 2, ("Energy", "*1", new[] { 0, 1, 0, 0, 0, 0 }) },
			{ 3, ("Diamond", "*10", new[] { 10, 0, 0, 0, 0, 0 }) },
			{ 4, ("Package3", "*1", new[] { 0, 0, 0, 0, 0, 1 }) },
			{ 5, ("Diamond", "*3", new[] { 3, 0, 0, 0, 0, 0 }) },
			{ 6, ("Package2", "*1", new[] { 0, 0, 0, 0, 1, 0 }) },
			{ 7, ("Energy", "*2", new[] { 0, 2, 0, 0, 0, 0 }) },
			{ 8, ("Diamond", "*50", new[] { 50, 0, 0, 0, 0, 0 }) },
		};
		foreach (var prize in prizes)
		{
			// Resetting to 3 keeps even the two-life prize within the five free lives, so it shows
			// as a plain +2.
			DataManager.Instance.myLifeTime = 3;
			int[] before = Holdings();
			LuckId = prize.Key;
			UIMgr.Instance.rundComplete();
			// Subtracting the earlier snapshot element by element leaves exactly what this stop
			// granted.
			Assert.Equal(prize.Value.grant, Holdings().Zip(before, (a, b) => a - b));
			Assert.True(Play.Shown(Award + prize.Value.icon));
			Assert.Equal(prize.Value.count, Play.Label(Award + "Label_Count"));
			Play.Do("click " + Award + "Button");
			Assert.False(Play.Shown(Award + prize.Value.icon));
		}
		// Lives beyond the five free ones are kept as bought ones.
		DataManager.Instance.myLifeTime = 4;
		// Starting from 4, two lives fill the free ones to 5 and put 1 in bought. At 5, the next
		// life goes entirely to bought.
		LuckId = 7;
		UIMgr.Instance.rundComplete();
		Assert.Equal(new[] { 5, 1 }, new[] { DataManager.Instance.myLifeTime, DataManager.Instance.myLifeBuy });
		LuckId = 2;
		UIMgr.Instance.rundComplete();
		Assert.Equal(new[] { 5, 2 }, new[] { DataManager.Instance.myLifeTime, DataManager.Instance.myLifeBuy });
	}
}
