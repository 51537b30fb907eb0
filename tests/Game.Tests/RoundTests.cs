using System;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>A round on the player: links, fever, bombs, hint, reshuffle, pause, tools, last chance and game over.</summary>
public class RoundTests
{
	const string Start = "UIMgr/Camera/start/Panel/";

	[Fact]
	public void ALinkOfThreeOrMoreClearsScoresAndRefills()
	{
		Play.Round();
		int linked = Play.Link();
		Assert.True(linked >= 3);
		Assert.Equal(linked * 40 * 5, Game.Instance.Score);
		Assert.Equal("1", Play.Label("UIMgr/Camera/Upper/Panel/Combo/ComboNum"));
		Assert.True(Play.Shown("UIMgr/Camera/Upper/Panel/Combo"));
		Play.Do("wait 1.5");
		Assert.Equal(49, Play.ShownFruits());
		Assert.False(Play.Shown("UIMgr/Camera/Upper/Panel/Combo"));
		Assert.Equal((linked * 200).ToString(), Play.Label("UIMgr/Camera/Upper/Panel/Lbl_Score"));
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
		Play.Set(Game.Instance, "m_feverEnergy", 0.5f);
		Fruit lone = Enumerable.Range(0, 49).Select(i => FruitMgr.Instance.GetFruits(i / 7, i % 7)).First(f => Play.Group(f).Count < 3);
		Play.Do(FormattableString.Invariant($"press {lone.transform.position.x} {lone.transform.position.y}"));
		Assert.True(Play.Sound("error").isPlaying);
		Assert.StartsWith("gray_", lone.GetComponent<SpriteRenderer>().sprite.name);
		Play.Do("release");
		Assert.Equal(0.45f, Game.Instance.FeverEnergy, 4);
		Assert.Equal(0, Game.Instance.Score);
		Assert.StartsWith("Unselected_", lone.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void FeverDoublesScoresForItsTimeWithItsMusic()
	{
		Play.Round();
		Play.Set(Game.Instance, "m_feverEnergy", 0.95f);
		int first = Play.Link();
		Assert.True(Play.Get<bool>(Game.Instance, "m_onFeverMode"));
		Assert.True(Play.Sound("Bgm_Fever").isPlaying);
		Assert.False(Play.Sound("Bgm_Game").isPlaying);
		Assert.True(Play.Shown("Game/Particle System_01"));
		Play.Do("wait 1.5");
		int before = Game.Instance.Score;
		int second = Play.Link();
		Assert.Equal(before + (int)(second * 40 * 2 * 5 * Math.Pow(1.05, 1)), Game.Instance.Score);
		Play.Do("wait 31");
		Assert.False(Play.Get<bool>(Game.Instance, "m_onFeverMode"));
		Assert.True(Play.Sound("Bgm_Game").isPlaying);
		Assert.False(Play.Shown("Game/Particle System_01"));
	}

	[Fact]
	public void AComboPutsABombOnANewFruitAndClearingItShakesTheCamera()
	{
		Play.Round("packageNum1", 1);
		DataManager.Instance.toolsBomm = 1;
		DataManager.Instance.Carom = 4;
		Play.Link();
		Play.Do("wait 1.5");
		Plus bomb = FruitMgr.Instance.GetComponentsInChildren<Plus>().Single(p => p.gameObject.activeInHierarchy);
		Assert.Equal(PlusType.BigBomb, bomb.m_plusType);
		Assert.Equal(0, DataManager.Instance.toolsBomm);

		Fruit carrier = bomb.transform.parent.GetComponent<Fruit>();
		foreach (Fruit n in FruitMgr.Instance.GetAdjacentFruits(carrier))
			n.Type = carrier.Type;
		Transform camera = GameObject.Find("Game").transform.Find("Camera");
		Vector3 still = camera.position;
		int linked = Play.Group(carrier).Count, before = Game.Instance.Score;
		Play.Do(FormattableString.Invariant($"press {carrier.transform.position.x} {carrier.transform.position.y}"), "release", "wait 0.5");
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
		Fruit hint = FruitMgr.Instance.CanTouchFruit;
		Assert.NotNull(hint);
		Assert.True(Play.Shown("UIMgr/Camera/Bottom/Panel/red"));
		Assert.NotNull(hint.transform.Find("light"));
		Assert.All(Play.Group(hint), f => Assert.NotNull(f.transform.Find("light")));
		Play.Link();
		Play.Do("wait 1");
		Assert.False(Play.Shown("UIMgr/Camera/Bottom/Panel/red"));
	}

	[Fact]
	public void ABoardWithNoMoveIsClearedAndRefilled()
	{
		Play.Round();
		Play.DeadBoard();
		Play.Do("wait 3");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
		Assert.Equal(49, Play.ShownFruits());
		Assert.True(Play.Link() >= 3);
	}
}
