/*
 * Checks the score formula, what each bomb clears, and how packs in stock are spent or offered for
 * sale. Each test resets the game through Play.Round or Play.Fresh, then calls the game's own
 * methods or clicks its buttons.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>The rules the round rests on: the score formula, the bombs' clears and the packs' tools.</summary>
public class RuleTests
{
	[Fact]
	public void ScoreCountsComboFeverAndScoreUpTools()
	{
		Play.Round();
		DataManager.Instance.Carom = 2;
		DataManager.Instance.toolsScoreUp = 2;
		Play.Set(Game.Instance, "m_onFeverMode", true);
		int n = Play.Link();
		int fever = n * 40 * 2;
		// For three fruits: fever = 240. Two score-up tools add (int)(240 × 0.2 × 2) = 96, and
		// (240 + 96) × 5 × 1.05² = 1852.2 truncates to 1852.
		Assert.Equal((int)((fever + (int)(fever * 0.2 * 2)) * 5 * Math.Pow(1.05, 2)), Game.Instance.Score);
	}

	[Fact]
	public void TheBigBombClearsItsRadiusAndTheCrossBombTwoWholeTypes()
	{
		Play.Round();
		Fruit centre = FruitMgr.Instance.GetFruits(3, 3);
		// The count includes the centre fruit itself, at distance 0. Each fruit the big bomb
		// clears scores a plain 40.
		int near = FruitMgr.Instance.GetComponentsInChildren<Fruit>().Count(f => Vector3.Distance(f.transform.position, centre.transform.position) < 2.08f);
		FruitMgr.Instance.PlusBigBomb(centre);
		Assert.Equal(near * 40, Game.Instance.Score);
		Play.Do("wait 1.5");
		Assert.Equal(49, Play.ShownFruits());

		Play.Do("wait 1.5");
		Fruit any = FruitMgr.Instance.GetFruits(0, 0);
		int[] counts = Enumerable.Range(0, 5).Select(t => FruitMgr.Instance.GetComponentsInChildren<Fruit>().Count(f => (int)f.Type == t)).ToArray();
		int before = Game.Instance.Score;
		FruitMgr.Instance.BigPlusBombCross(any);
		int cleared = (Game.Instance.Score - before) / 40;
		// The fruits cleared are worked out from the score gain at 40 each. They must equal the
		// count of the carrier's type plus the count of exactly one other type.
		Assert.Contains(cleared, Enumerable.Range(0, 5).Where(t => t != (int)any.Type).Select(t => counts[(int)any.Type] + counts[t]));
		Play.Do("wait 1.5");
		Assert.Equal(49, Play.ShownFruits());
	}

	[Fact]
	public void PacksInStockAreSpentAndGrantTheirToolsElseTheyAreOfferedForSale()
	{
		const string Tool = "UIMgr/Camera/Tool/Panel/";
		Play.Fresh(Play.DrawnToday("packageNum2", 1, "packageNum3", 1));
		DataManager d = DataManager.Instance;
		d.startWithTools(new[] { true, true });
		// startWithTools alone leaves the stock unchanged; the pack is spent when the round
		// starts.
		Assert.Equal(1, d.packageNum3);
		Play.Do("click UIMgr/Camera/start/Panel/package2", "click UIMgr/Camera/start/Panel/Button_start", "wait 4");
		Assert.Equal(0, d.packageNum3);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { d.toolsBomb, d.toolsCrossBomb, d.toolsThreeType, d.toolsScoreUp });
		Assert.Equal(70f, GlobalVars.TIME_LIMIT);
		Assert.Equal(10f, d.ThreeTypeTime);

		Play.Do("click UIMgr/Camera/Upper/Panel/Button", "click " + Tool + "btn_PkgTime", "click " + Tool + "btn_Start");
		Assert.Equal(0, d.packageNum2);
		// The time pack adds a bomb and a three-type tool and raises the limit from 70 to 80.
		Assert.Equal(new[] { 2, 1, 2, 1 }, new[] { d.toolsBomb, d.toolsCrossBomb, d.toolsThreeType, d.toolsScoreUp });
		Assert.Equal(80f, GlobalVars.TIME_LIMIT);
		// A second three-type tool adds its ten seconds to the running one.
		Assert.Equal(20f, d.ThreeTypeTime);

		// With no packageNum1 in stock, the all pack is not granted; the game goes to BuyItem with
		// key "all" and tool id 2.
		Play.Do("wait 4", "click UIMgr/Camera/Upper/Panel/Button", "click " + Tool + "btn_PkgAll", "click " + Tool + "btn_Start");
		Assert.Equal(GameState.BuyItem, Game.Instance.GameNowState);
		Assert.Equal("all", d.ItemKey);
		Assert.Equal(2, d.ToolsID);
		Assert.True(Play.Shown("UIMgr/Camera/BuyConfirm/Panel/all"));
	}
}
