/*
 * Boots a fresh game and walks from the opening wheel to the start screen and then a running
 * round, reading each screen through the show command.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void OpensOnTheWheelThenTheStartScreenThenARound()
	{
		Play.Fresh();
		Assert.True(Play.Shown("UIMgr/Camera/luckDraw/Panel"));
		// show returns lines of a shown path with its label text as "path: text", which the
		// Contains checks match.
		string start = Play.Do("click UIMgr/Camera/luckDraw/Panel/Butt_cancl", "show");
		Assert.Contains("UIMgr/Camera/start/Panel/heard5", start);
		Assert.Contains("UIMgr/Camera/start/Panel/lifePanel/Label_Time: MAX", start);
		Assert.Contains("UIMgr/Camera/start/Panel/Sp_diamondsB/Lbl_diamondsL: 0", start);

		string round = Play.Do("click UIMgr/Camera/start/Panel/Button_start", "wait 4", "show");
		Assert.Equal(49, round.Split('\n').Count(l => l.StartsWith("fruit ")));
		Assert.Contains("UIMgr/Camera/Bottom/Panel/Lbl_TimeCount: 59", round);
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
	}
}
