// The player: does the Unity player's part and no more. It loads the scene's root objects with their
// scripts, runs frames, takes typed input (one command a line) and shows the text screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using AssemblyCSharp;
using UnityEngine;

public static class Player
{
	/// <summary>The windows that the scripts show themselves start hidden, as in the scene.</summary>
	static readonly string[] Hidden =
	{
		"UIMgr/Camera/start/Panel", "UIMgr/Camera/luckDraw/Panel", "UIMgr/Camera/Exit/Panel", "UIMgr/Camera/Award/Panel",
		"UIMgr/Camera/BuyConfirm/Panel", "UIMgr/Camera/Tool/Panel", "UIMgr/Camera/buyDiamonds/Panel", "UIMgr/Camera/buyLife/Panel",
		"UIMgr/Camera/Countdown/Panel", "UIMgr/Camera/ShowScore/Panel", "UIMgr/Camera/Window/Panel", "UIMgr/Camera/Page_Ranking/Panel",
		"UIMgr/Camera/Page_SetName/Panel", "UIMgr/Camera/PauseScene", "UIMgr/Camera/start/Panel/Panel_Set",
		"UIMgr/Camera/luckDraw/Panel/Panel_Cheap", "UIMgr/Camera/Award/Panel/Package1", "UIMgr/Camera/Award/Panel/Package2",
		"UIMgr/Camera/Award/Panel/Package3", "UIMgr/Camera/Award/Panel/Energy", "UIMgr/Camera/Award/Panel/Diamond",
		"UIMgr/Camera/ShowScore/Panel/New", "UIMgr/Camera/Upper/Panel/Combo", "UIMgr/Camera/Bottom/Panel/red",
		"UIMgr/Camera/Page_Ranking/Panel/Temp/Scroll_View/Player1", "UIMgr/Camera/Page_Ranking/Panel/Temp/my",
		"UIMgr/Camera/Page_SetName/Panel/tishi", "Game/Particle System_01", "Game/Particle System_02",
	};

	/// <summary>
	/// Makes the scene's root objects with their scripts, in an order that lets every Start find
	/// what it reads, hides the windows, and runs the first frame.
	/// </summary>
	public static void LoadScene()
	{
		Engine.Reset();
		Engine.SceneRoot("SpriteMgr").AddComponent<SpriteMgr>();
		Engine.SceneRoot("EffectMgr").AddComponent<EffectMgr>();
		Engine.SceneRoot("SoundMgr").AddComponent<SoundMgr>();
		Engine.SceneRoot("FruitMgr").AddComponent<FruitMgr>();
		Engine.SceneRoot("CallJavaInterface").AddComponent<CallJavaInterface>();
		Engine.SceneRoot("ShowNumber").AddComponent<GUIText>();
		Engine.SceneRoot("ShowNumber_big").AddComponent<GUIText>();
		GameObject ui = Engine.SceneRoot("UIMgr");
		ui.AddComponent<UIMgr>();
		ui.transform.Find("Camera/BackGround").gameObject.AddComponent<BackGround>();
		GameObject game = Engine.SceneRoot("Game");
		game.AddComponent<Game>();
		game.transform.Find("Camera").gameObject.AddComponent<CameraScripts>();
		Engine.SceneRoot("Logo").AddComponent<Logo>();
		foreach (string path in Hidden)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject.Find(parts[0]).transform.Find(parts[1]).gameObject.SetActive(false);
		}
		Engine.Step();
	}

	/// <summary>Runs one typed command and gives what it prints; each runs at least one frame.</summary>
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string output = "";
		switch (words.Length == 0 ? "" : words[0])
		{
			case "click":
			case "type":
				GameObject target = words.Length > 1 ? Engine.Lookup(words[1]) : null;
				if (target == null || !target.activeInHierarchy)
					output = "can't " + words[0] + " " + (words.Length > 1 ? words[1] : "nothing") + ": not shown\n";
				else if (words[0] == "click")
					target.SendMessage("OnClick");
				else
					target.GetComponent<UILabel>().text = words.Length > 2 ? words[2] : "";
				break;
			case "press":
				GameObject hit = Engine.Press(new Vector3(Number(words, 1), Number(words, 2), 0));
				return hit == null ? "nothing there\n" : "pressed " + Engine.PathOf(hit.transform) + "\n";
			case "release":
				Engine.Release();
				return "";
			case "key":
				if (words.Length > 1 && words[1] == "escape")
				{
					Engine.HoldKey(KeyCode.Escape);
					return "";
				}
				output = "keys: escape\n";
				break;
			case "wait":
				Engine.Run(Number(words, 1));
				return "";
			case "show":
				output = Show();
				break;
			case "quit":
				Application.Quit();
				return "";
			default:
				output = "commands: click PATH, type PATH TEXT, press X Y, release, key escape, wait SECONDS, show, quit\n";
				break;
		}
		Engine.Step();
		return output;
	}

	static float Number(string[] words, int i)
	{
		float f;
		return words.Length > i && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
	}

	/// <summary>
	/// The text screen: each shown label with its text, each shown item of the interface, and each
	/// shown fruit with its world position.
	/// </summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Engine.Hierarchy().Where(o => o.activeInHierarchy))
		{
			string path = Engine.PathOf(go.transform);
			UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
			GUIText guiText = go.GetComponents<GUIText>().FirstOrDefault();
			string text = label != null ? label.text : guiText != null ? guiText.text : "";
			if (go.GetComponents<Fruit>().Any())
				screen.AppendFormat(CultureInfo.InvariantCulture, "fruit {0} at {1:F2} {2:F2}\n", go.name, go.transform.position.x, go.transform.position.y);
			else if (text.Length > 0)
				screen.Append(path + ": " + text + "\n");
			else if (path.StartsWith("UIMgr/") && go.transform.childCount == 0)
				screen.Append(path + "\n");
		}
		return screen.ToString();
	}

	public static void Main()
	{
		LoadScene();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Console.Write(Do(line));
	}
}
