/*
 * Plays rounds through Play's command player and reads the game's state, UI labels, sounds and
 * board. Play.Round resets the game and brings it into a running round. Play.Link then presses and
 * releases the first fruit whose same-type group is big enough, and returns that group's size.
 * Hidden fields are set or read by reflection with Play.Set and Play.Get. RoundScreensTests covers
 * starting, pausing, the tool menu, the last chance and game over on the same helpers.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>A round on the player: links, fever, bombs, hint, reshuffle, pause, tools, last chance and game over.</summary>
public class RoundTests
{
	const string Start = "UIMgr/Camera/start/Panel/";

	/// <summary>
	/// A link of three fruits scores 3 × 40 × 5 = 600. The score pop-up shows "+600" at once, but
	/// the score label shows the value only after the clear has settled.
	/// </summary>
	[Fact]
	public void ALinkOfThreeOrMoreClearsScoresAndRefills()
	{
		Play.Round();
		int linked = Play.Link();
		Assert.True(linked >= 3);
		Assert.Equal(linked * 40 * 5, Game.Instance.Score);
		Assert.Equal("+" + Game.Instance.Score, GameObject.Find("ShowNumber").GetComponent<GUIText>().text);
		Assert.Equal("1", Play.Label("UIMgr/Camera/Upper/Panel/Combo/ComboNum"));
		Assert.True(Play.Shown("UIMgr/Camera/Upper/Panel/Combo"));
		Play.Do("wait 1.5");
		// 49 is the full 7 × 7 board, so every cleared cell has been refilled.
		Assert.Equal(49, Play.ShownFruits());
		Assert.False(Play.Shown("UIMgr/Camera/Upper/Panel/Combo"));
		Assert.Equal((linked * 200).ToString(), Play.Label("UIMgr/Camera/Upper/Panel/Lbl_Score"));
		// After the refill, each cell holds an active fruit whose Coord matches its cell and whose
		// position is that cell's grid position.
		for (int r = 0; r < 7; r++)
			for (int c = 0; c < 7; c++)
			{
				Fruit f = FruitMgr.Instance.GetFruits(r, c);
				Assert.True(f.gameObject.activeSelf && f.Coord.Row == r && f.Coord.Column == c);
				Assert.Equal(GridPositions.GetGridPosition(r, c), f.transform.position);
			}
	}

	[Fact]
	public void ALinkOfFewerThanThreeSoundsAnErrorGreysAndLosesEnergy()
	{
		Play.Round();
		// The energy starts at 0.5 so the loss from a failed link can be seen: 0.5 − 0.05 = 0.45.
		Play.Set(Game.Instance, "m_feverEnergy", 0.5f);
		// A fruit whose group is smaller than three can never make a valid link.
		Fruit lone = Play.Board().First(f => Play.Group(f).Count < 3);
		Play.Do(FormattableString.Invariant($"press {lone.transform.position.x} {lone.transform.position.y}"));
		// While the press is held, the error sound plays and the fruit shows its grey sprite;
		// release restores the Unselected_ sprite.
		Assert.True(Play.Sound("error").isPlaying);
		Assert.StartsWith("gray_", lone.GetComponent<SpriteRenderer>().sprite.name);
		Play.Do("release");
		Assert.Equal(0.45f, Game.Instance.FeverEnergy, 4);
		Assert.Equal(0, Game.Instance.Score);
		Assert.StartsWith("Unselected_", lone.GetComponent<SpriteRenderer>().sprite.name);

		// In fever a failed link ends it and empties the bar.
		Play.Set(Game.Instance, "m_onFeverMode", true);
		// With fever on, the same failed link turns fever off and empties the energy bar to 0.
		Play.Do(FormattableString.Invariant($"press {lone.transform.position.x} {lone.transform.position.y}"), "release");
		Assert.False(Play.Get<bool>(Game.Instance, "m_onFeverMode"));
		Assert.Equal(0f, Game.Instance.FeverEnergy);
	}

	[Fact]
	public void FeverDoublesScoresForItsTimeWithItsMusic()
	{
		Play.Round();
		// At 0.95 energy, one link fills the bar and starts fever, which swaps the music and shows
		// the particle system.
		Play.Set(Game.Instance, "m_feverEnergy", 0.95f);
		int first = Play.Link();
		Assert.True(Play.Get<bool>(Game.Instance, "m_onFeverMode"));
		Assert.True(Play.Sound("Bgm_Fever").isPlaying);
		Assert.False(Play.Sound("Bgm_Game").isPlaying);
		Assert.True(Play.Shown("Game/Particle System_01"));
		Play.Do("wait 1.5");
		int before = Game.Instance.Score;
		int second = Play.Link();
		// The second link doubles the base and multiplies by 1.05 for the one combo so far. For
		// three fruits: 3 × 40 × 2 × 5 × 1.05 = 1260.
		Assert.Equal(before + (int)(second * 40 * 2 * 5 * Math.Pow(1.05, 1)), Game.Instance.Score);
		// 31 s outlasts the fever, after which the game music and the particles return to normal.
		Play.Do("wait 31");
		Assert.False(Play.Get<bool>(Game.Instance, "m_onFeverMode"));
		Assert.True(Play.Sound("Bgm_Game").isPlaying);
		Assert.False(Play.Shown("Game/Particle System_01"));
	}

	[Fact]
	public void AComboPutsABombOnANewFruitAndClearingItShakesTheCamera()
	{
		// The bomb tool is set to 1 and the combo count to 4, so the next link places a BigBomb on
		// a refilled fruit and spends the tool.
		Play.Round("packageNum1", 1);
		DataManager.Instance.toolsBomb = 1;
		DataManager.Instance.Carom = 4;
		Play.Link();
		Play.Do("wait 1.5");
		Plus bomb = FruitMgr.Instance.GetComponentsInChildren<Plus>().Single(p => p.gameObject.activeInHierarchy);
		Assert.Equal(PlusType.BigBomb, bomb.m_plusType);
		Assert.Equal(0, DataManager.Instance.toolsBomb);

		// The bomb sits under the fruit that carries it. Giving all of that fruit's neighbours its
		// type makes a link of at least three through the bomb.
		Fruit carrier = bomb.transform.parent.GetComponent<Fruit>();
		foreach (Fruit n in FruitMgr.Instance.GetAdjacentFruits(carrier))
			n.Type = carrier.Type;
		Transform camera = GameObject.Find("Game").transform.Find("Camera");
		Vector3 still = camera.position;
		int linked = Play.Group(carrier).Count, before = Game.Instance.Score;
		Play.Do(FormattableString.Invariant($"press {carrier.transform.position.x} {carrier.transform.position.y}"), "release", "wait 0.5");
		// The camera has moved 0.5 s after the blast and is back in place after the clear has
		// settled.
		Assert.NotEqual(still, camera.position);
		// The blast's own clear scores on top of the link's.
		Assert.True(Game.Instance.Score > before + (int)(linked * 200 * Math.Pow(1.05, 5)));
		Play.Do("wait 1.5");
		Assert.Equal(still, camera.position);
		Assert.Equal(49, Play.ShownFruits());
		Assert.False(bomb.gameObject.activeSelf);
	}

	[Fact]
	public void ThreeSecondsWithoutALinkLightTheHintAndTheTimeBarTurnsRed()
	{
		Play.Round();
		Play.Do("wait 3");
		// After 3 s with no link the game sets CanTouchFruit. It marks that fruit and every fruit
		// in its group with a light child, and shows the red time bar.
		Fruit hint = FruitMgr.Instance.CanTouchFruit;
		Assert.NotNull(hint);
		Assert.True(Play.Shown("UIMgr/Camera/Bottom/Panel/red"));
		Assert.NotNull(hint.transform.Find("light"));
		Assert.All(Play.Group(hint), f => Assert.NotNull(f.transform.Find("light")));
		Play.Link();
		Play.Do("wait 1");
		// Once a link is made, the red bar is gone.
		Assert.False(Play.Shown("UIMgr/Camera/Bottom/Panel/red"));
	}

	[Fact]
	public void ABoardWithNoMoveIsClearedAndRefilled()
	{
		Play.Round();
		// After DeadBoard no fruit has a neighbour of its own type. Within 3 s the game clears and
		// refills the board, keeps the round running, and leaves at least one valid link.
		Play.DeadBoard();
		Play.Do("wait 3");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.Equal(49, Play.ShownFruits());
		Assert.True(Play.Link() >= 3);
	}
}

/// <summary>
/// Starting, pausing, restarting, the tool menu, the last chance and game over, each driven from a
/// fresh reset.
/// </summary>
public class RoundScreensTests
{
	const string Start = "UIMgr/Camera/start/Panel/";
	const string Pause = "UIMgr/Camera/PauseScene/Panel/";
	const string Tool = "UIMgr/Camera/Tool/Panel/";

	[Fact]
	public void StartingSpendsABoughtLifeFirstThenAFreeOne()
	{
		// With one bought life, starting spends that life and leaves the five free lives
		// untouched.
		Play.Fresh(Play.DrawnToday("myLifeBuy", 1));
		Play.Do("click " + Start + "Button_start");
		Assert.Equal(0, DataManager.Instance.myLifeBuy);
		Assert.Equal(5, DataManager.Instance.myLifeTime);
		Play.Do("wait 0.1");
		// The countdown shows 3, then 2. About 4 s after start the round runs with a clock between
		// 58.5 and 60.
		Assert.Equal("3", Play.Label("UIMgr/Camera/Countdown/Panel/Time"));
		Play.Do("wait 1");
		Assert.Equal("2", Play.Label("UIMgr/Camera/Countdown/Panel/Time"));
		Play.Do("wait 2.9");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.InRange(Game.Instance.CountDown, 58.5f, 60f);

		// Going back to the start screen and starting again, with no bought life left, spends a
		// free life (5 to 4) and resets the refill seconds to 0.
		Play.Do("click UIMgr/Camera/Bottom/Panel/Button", "click " + Pause + "B_back", "click " + Start + "Button_start");
		Assert.Equal(4, DataManager.Instance.myLifeTime);
		Assert.Equal(0, PlayerPrefs.GetInt("Second"));
		Assert.True(Play.Shown("UIMgr/Camera/Countdown/Panel"));
	}

	[Fact]
	public void StartingWithAPackInStockSpendsItAndGrantsItsTools()
	{
		// The package1 button shows and spends the packageNum2 stock; clicking it selects the pack
		// and drops the shown count from 2 to 1.
		Play.Fresh(Play.DrawnToday("packageNum2", 2));
		Assert.Equal("2", Play.Label(Start + "package1/number/Lbl_heart"));
		Play.Do("click " + Start + "package1");
		Assert.Equal("1", Play.Label(Start + "package1/number/Lbl_heart"));
		Play.Do("click " + Start + "Button_start", "wait 4");
		Assert.Equal(1, DataManager.Instance.packageNum2);
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		// The pack grants one bomb and one three-type tool and sets the time limit to 70. While
		// the three-type tool runs, every fruit's type is below 3.
		Assert.Equal(new[] { 1, 0, 1 }, new[] { DataManager.Instance.toolsBomb, DataManager.Instance.toolsCrossBomb, DataManager.Instance.toolsThreeType });
		Assert.Equal(70f, GlobalVars.TIME_LIMIT);
		Assert.True(Game.Instance.CountDown > 68);
		Assert.All(FruitMgr.Instance.GetComponentsInChildren<Fruit>(), f => Assert.True((int)f.Type < 3));
		// After 10.5 s of play the three-type tool has run out.
		Play.Do("wait 10.5");
		Assert.Equal(0, DataManager.Instance.toolsThreeType);
	}

	[Fact]
	public void PauseStopsTheClockAndContinueGoesOnWithTheTimeLeft()
	{
		Play.Round();
		Play.Do("click UIMgr/Camera/Bottom/Panel/Button");
		// The clock is read once the game is paused; 10 s spent in the pause menu must not reduce
		// it.
		float left = Game.Instance.CountDown;
		Assert.True(Play.Shown(Pause + "B_GoOn"));
		Play.Do("wait 10", "click " + Pause + "B_GoOn");
		// Continue goes through BackGame and the countdown panel first. After 3.1 s play resumes
		// with the clock within 0.2 s of its paused value.
		Assert.Equal(GameState.BackGame, Game.Instance.GameNowState);
		Assert.True(Play.Shown("UIMgr/Camera/Countdown/Panel"));
		Play.Do("wait 3.1");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.InRange(Game.Instance.CountDown, left - 0.2f, left);
	}

	[Fact]
	public void RestartFromPauseSpendsALifeOrWithNoneGoesBack()
	{
		// The round spends the only free life, so restarting from pause with no life left returns
		// to the start screen.
		Play.Round("myLifeTime", 1);
		Play.Do("click UIMgr/Camera/Bottom/Panel/Button", "click " + Pause + "B_RStart");
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
		Assert.True(Play.Shown(Start + "Button_start"));

		// A bought life is set before each start, because the start itself spends the first one.
		// Restarting spends the second and goes to NotReady, then to a new round with a full
		// clock.
		DataManager.Instance.myLifeBuy = 1;
		Play.Do("click " + Start + "Button_start", "wait 4", "wait 5", "click UIMgr/Camera/Bottom/Panel/Button");
		DataManager.Instance.myLifeBuy = 1;
		Play.Do("click " + Pause + "B_RStart");
		Assert.Equal(0, DataManager.Instance.myLifeBuy);
		Assert.Equal(GameState.NotReady, Game.Instance.GameNowState);
		Play.Do("wait 4");
		Assert.InRange(Game.Instance.CountDown, 58.5f, 60f);
	}

	[Fact]
	public void APackFromTheToolMenuGrantsItsToolsAndPlayGoesOn()
	{
		// With a packageNum2 pack in stock, the tool menu's time pack is offered mid-round.
		Play.Round("packageNum2", 1);
		Play.Do("wait 5");
		Assert.True(Play.Link() >= 3);
		Play.Do("wait 1");
		int score = Game.Instance.Score;
		float left = Game.Instance.CountDown;
		Play.Do("click UIMgr/Camera/Upper/Panel/Button");
		Assert.True(Play.Shown(Tool + "btn_PkgTime"));
		Play.Do("click " + Tool + "btn_PkgTime", "click " + Tool + "btn_Start", "wait 4");
		Assert.Equal(0, DataManager.Instance.packageNum2);
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.Equal(score, Game.Instance.Score);
		Assert.Equal(1, DataManager.Instance.toolsBomb);
		// The pack keeps the score, adds a bomb, and moves the clock up by about ten seconds. The
		// lower bound allows for time that runs while the menu closes.
		Assert.InRange(Game.Instance.CountDown, left + 8.5f, left + 10);
		// The three-type tool refills the board with three types.
		Assert.All(FruitMgr.Instance.GetComponentsInChildren<Fruit>(), f => Assert.True((int)f.Type < 3));
	}

	[Fact]
	public void TheToolMenuWithNoneChosenGoesOn()
	{
		Play.Round();
		// Closing the tool menu with nothing chosen leaves the clock within 0.2 s of where it was.
		float left = Game.Instance.CountDown;
		Play.Do("click UIMgr/Camera/Upper/Panel/Button", "wait 2", "click " + Tool + "btn_Start", "wait 3.1");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.InRange(Game.Instance.CountDown, left - 0.2f, left);
	}

	[Fact]
	public void TheLastChanceLastsTenSecondsThenTheRoundEnds()
	{
		Play.Round();
		// The wait ends 4 s before time runs out, when the time-lack sound is already playing.
		Play.Do(Play.Wait(Game.Instance.CountDown - 4));
		Assert.True(Play.Sound("timelack").isPlaying);
		Play.Do("wait 4.1");
		// When time runs out, the last-chance window opens in GameLastStraw. It is still open
		// after 9.5 s and closed, with the game over, by 10.1 s.
		Assert.Equal(GameState.GameLastStraw, Game.Instance.GameNowState);
		Assert.True(Play.Shown("UIMgr/Camera/Window/Panel/times1"));
		Play.Do("wait 9.5");
		Assert.Equal(GameState.GameLastStraw, Game.Instance.GameNowState);
		Play.Do("wait 0.6");
		Assert.Equal(GameState.GameOver, Game.Instance.GameNowState);
		Assert.False(Play.Shown("UIMgr/Camera/Window/Panel"));
	}

	[Fact]
	public void ExitOnTheLastChanceEndsTheRound()
	{
		Play.Round();
		// 60 s after the 4 s start the round is in its last chance, where Exit ends it at once.
		Play.Do("wait 60", "click UIMgr/Camera/Window/Panel/Button_Exit");
		Assert.Equal(GameState.GameOver, Game.Instance.GameNowState);
	}

	[Fact]
	public void GameOverCountsUpScoreAndBestMarksARecordAndResetsTools()
	{
		// With one score-up tool, a link of three scores 3 × 40 × 6 / 5 × 5 = 720. The integer
		// steps run 120, 720, 144, 720, so the fifth added divides evenly.
		Play.Round("packageNum1", 1, "HighestScore", 100);
		DataManager.Instance.toolsScoreUp = 1;
		int linked = Play.Link();
		Assert.Equal(linked * 40 * 6 / 5 * 5, Game.Instance.Score);
		// The wait covers the clock left, the ten-second last chance and a small margin, so the
		// score screen has only just opened.
		Play.Do(Play.Wait(Game.Instance.CountDown + 10.2f));
		string early = Play.Label("UIMgr/Camera/ShowScore/Panel/Lbl_Score");
		// The score label counts up: it is below the score at first and equal to it 3 s later.
		Assert.True(int.Parse(early) < Game.Instance.Score);
		Play.Do("wait 3");
		Assert.Equal(Game.Instance.Score.ToString(), Play.Label("UIMgr/Camera/ShowScore/Panel/Lbl_Score"));
		Assert.Equal(Game.Instance.Score.ToString(), Play.Label("UIMgr/Camera/ShowScore/Panel/Lbl_ScoreMax"));
		// Beating the stored best of 100 makes the score the new best, shows the New mark, and
		// resets the score-up tool.
		Assert.Equal(Game.Instance.Score, Game.Instance.HighestScore);
		Assert.True(Play.Shown("UIMgr/Camera/ShowScore/Panel/New"));
		Assert.Equal(0, DataManager.Instance.toolsScoreUp);
		// With no server reachable, the round's record stays stored under "20001".
		Assert.True(PlayerPrefs.HasKey("20001"));
		Play.Do("click UIMgr/Camera/ShowScore/Panel/Button");
		Assert.Equal(GameState.GameStart, Game.Instance.GameNowState);
		Assert.True(Play.Shown(Start + "Button_start"));
	}
}
