/*
 * Drives each purchase through the menus with Play.Do clicks against the server field inherited
 * from WithServer, then checks the trade record that reached it, the game state and the stored
 * counters. Unpaid holds the trade checks the unpaid runs share.
 */
using System;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>Each purchase reaches the activity stand-in, comes back unpaid, grants nothing and posts its trade record.</summary>
public class BillingTests : WithServer
{
	/// <summary>
	/// Path prefixes of the start screen and wheel panels, joined to button names to build the
	/// click commands.
	/// </summary>
	const string Start = "UIMgr/Camera/start/Panel/";
	const string Wheel = "UIMgr/Camera/luckDraw/Panel/";

	void Unpaid(string billingNo, string money)
	{
		// Advances 0.2 seconds before reading, so the newest record is the one this purchase
		// posted; if no trade has arrived, Last throws and the test fails.
		Play.Do("wait 0.2");
		Microsoft.AspNetCore.Http.IFormCollection trade = server.Trades.Last();
		Assert.Equal(billingNo, (string)trade["BillingNo"]);
		Assert.Equal(money, (string)trade["TradeMoney"]);
		Assert.Equal("0", (string)trade["TradeState"]);
		Assert.Equal("UNPAID", (string)trade["TradeResult"]);
	}

	[Fact]
	public void BuyingLivesReturnsToTheStartScreen()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		Play.Do("click " + Start + "lifePanel/Button_heardBy", "click UIMgr/Camera/buyLife/Panel/Button_ok");
		Unpaid("PAYCODE_05", "8");
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
		Assert.True(Play.Shown(Start + "Button_start"));
		Assert.Equal(5, DataManager.Instance.myLife);

		Play.Do("click " + Start + "lifePanel/Button_heardBy", "click UIMgr/Camera/buyLife/Panel/Button_cancl");
		Assert.False(Play.Shown("UIMgr/Camera/buyLife/Panel"));
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
	}

	[Fact]
	public void BuyingDiamondsReturnsToTheScreenItCameFrom()
	{
		// Unlike the tests that pass Play.DrawnToday(), this one starts on the wheel, whose
		// buttons the first clicks use.
		Play.Fresh(null, server.Url);
		Play.Do("click " + Wheel + "Sp_diamondsB/Butt_diamondsl", "click UIMgr/Camera/buyDiamonds/Panel/Button_1");
		Assert.True(Play.Shown("UIMgr/Camera/BuyConfirm/Panel/diamond1"));
		Play.Do("click UIMgr/Camera/BuyConfirm/Panel/btn_Yes");
		Unpaid("PAYCODE_09", "7");
		Assert.Equal(GameState.LuckDraw, Game.Instance.GameNowState);
		Assert.True(Play.Shown(Wheel + "butten_draw"));

		// Butt_cancl leaves the wheel for the start screen, where the store is opened a second
		// time to check that the return follows the screen the purchase began on.
		Play.Do("click " + Wheel + "Butt_cancl", "click " + Start + "Sp_diamondsB/Butt_diamondsl", "click UIMgr/Camera/buyDiamonds/Panel/Button_3",
			"click UIMgr/Camera/BuyConfirm/Panel/btn_Yes");
		Unpaid("PAYCODE_11", "28");
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
		Assert.Equal(0, DataManager.Instance.Diamonds);

		Play.Do("click " + Start + "Sp_diamondsB/Butt_diamondsl", "click UIMgr/Camera/buyDiamonds/Panel/Button_2", "click UIMgr/Camera/BuyConfirm/Panel/btn_No");
		Assert.False(Play.Shown("UIMgr/Camera/BuyConfirm/Panel"));
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
		// Two trades, from the wheel purchase and the start purchase; the btn_No refusal posted
		// none.
		Assert.Equal(2, server.Trades.Count);
	}

	[Fact]
	public void TheCheapPackGoesBackToTheWheel()
	{
		Play.Fresh(null, server.Url);
		Play.Do("click " + Wheel + "Button", "click " + Wheel + "Panel_Cheap/btn_Close");
		Assert.False(Play.Shown(Wheel + "Panel_Cheap"));
		Assert.Equal(GameState.LuckDraw, Game.Instance.GameNowState);
		Play.Do("click " + Wheel + "Button", "click " + Wheel + "Panel_Cheap/btn_Buy", "click UIMgr/Camera/BuyConfirm/Panel/btn_Yes");
		Unpaid("<PAY_CODE_01>", "0.01");
		Assert.Equal(GameState.LuckDraw, Game.Instance.GameNowState);
		Assert.False(Play.Shown(Wheel + "Panel_Cheap"));
		Assert.Equal(0, DataManager.Instance.Diamonds);
	}

	[Fact]
	public void APackAtStartWithNoneInStockStartsTheCountdownWithoutTools()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		// package2 is picked first, so pressing start asks to buy it before the round; the unpaid
		// answer still moves on to NotReady without the tool.
		Play.Do("click " + Start + "package2", "click " + Start + "Button_start", "click UIMgr/Camera/BuyConfirm/Panel/btn_Yes");
		Unpaid("BILLING_CODE_3", "20");
		Assert.Equal(GameState.NotReady, Game.Instance.GameNowState);
		Assert.Equal(0, DataManager.Instance.toolsScoreUp);
		Assert.Equal(1, DataManager.Instance.AllFai);
	}

	[Fact]
	public void APackFromTheToolMenuGoesBackToTheRound()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		// The 4 second wait lets the round start, as BootTests checks, before the Upper panel's
		// button opens the tool menu.
		Play.Do("click " + Start + "Button_start", "wait 4", "click UIMgr/Camera/Upper/Panel/Button");
		Assert.Equal(GameState.BuyTool, Game.Instance.GameNowState);
		Play.Do("click UIMgr/Camera/Tool/Panel/btn_PkgTime", "click UIMgr/Camera/Tool/Panel/btn_Start", "click UIMgr/Camera/BuyConfirm/Panel/btn_Yes");
		Unpaid("BILLING_CODE_2", "9");
		Assert.Equal(GameState.BackGame, Game.Instance.GameNowState);
		// Another 4 seconds take the BackGame state on to Gameing.
		Play.Do("wait 4");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.Equal(60f, GlobalVars.TIME_LIMIT);
	}

	[Fact]
	public void ALastChanceContinueEndsTheRound()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		// 61 seconds outlast the 60 of GlobalVars.TIME_LIMIT asserted in the test above, so the
		// round has run out when the Window panel is checked.
		Play.Do("click " + Start + "Button_start", "wait 4", "wait 61");
		Assert.True(Play.Shown("UIMgr/Camera/Window/Panel"));
		Play.Do("click UIMgr/Camera/Window/Panel/Button");
		Unpaid("<PAY_CODE_02>", "3");
		Assert.Equal(GameState.GameOver, Game.Instance.GameNowState);
		Assert.True(Play.Shown("UIMgr/Camera/ShowScore/Panel"));
	}

	[Fact]
	public void APaidPurchaseGrantsItsItem()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		// Set before the clicks, so the purchase they make is answered as paid with order-1, the
		// OrderNo the trade record must then carry.
		AndroidJavaObject.AnswerNextPurchasePaid("order-1");
		Play.Do("click " + Start + "Sp_diamondsB/Butt_diamondsl", "click UIMgr/Camera/buyDiamonds/Panel/Button_1", "click UIMgr/Camera/BuyConfirm/Panel/btn_Yes", "wait 0.2");
		// Unlike the unpaid runs, which leave Diamonds at 0, this one grants 399.
		Assert.Equal(399, DataManager.Instance.Diamonds);
		Assert.Equal("order-1", (string)server.Trades.Last()["OrderNo"]);

		AndroidJavaObject.AnswerNextPurchasePaid("order-2");
		Play.Do("click " + Start + "lifePanel/Button_heardBy", "click UIMgr/Camera/buyLife/Panel/Button_ok", "wait 0.2");
		Assert.Equal(15, DataManager.Instance.myLifeBuy);
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
	}

	[Fact]
	public void ShareAsksTheActivity()
	{
		Play.Fresh(Play.DrawnToday(), server.Url);
		StringWriter log = new StringWriter();
		// Redirects console output into the writer, so the line logged for the share request can
		// be searched.
		Console.SetOut(log);
		CallJavaInterface.Instance.Share();
		Assert.Contains("activity: share", log.ToString());
	}
}
