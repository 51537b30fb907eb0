using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scene as the player does, on fresh PlayerPrefs and fresh script statics.</summary>
static class Play
{
	/// <summary>A loopback port where nothing listens: the game runs without its server.</summary>
	public const string NoServer = "http://127.0.0.1:9";

	/// <summary>PlayerPrefs of a player who has had today's free draw: the game opens on the start screen.</summary>
	public static Dictionary<string, object> DrawnToday(params object[] more)
	{
		Dictionary<string, object> prefs = new Dictionary<string, object>
		{
			{ "Year", DateTime.Now.Year }, { "Month", DateTime.Now.Month }, { "Day", DateTime.Now.Day },
		};
		for (int i = 0; i + 1 < more.Length; i += 2)
			prefs[(string)more[i]] = more[i + 1];
		return prefs;
	}

	public static unsafe void Fresh(Dictionary<string, object> prefs = null, string proxy = NoServer)
	{
		Console.SetOut(Environment.GetEnvironmentVariable("TEST_LOG") == null ? TextWriter.Null : new StreamWriter(Environment.GetEnvironmentVariable("TEST_LOG"), true) { AutoFlush = true });
		HttpClient.DefaultProxy = new WebProxy(proxy);
		foreach (Type t in typeof(Game).Assembly.GetTypes().Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")))
		{
			FieldInfo[] statics = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(f => !f.IsLiteral).ToArray();
			if (statics.Length == 0 || statics.Any(f => f.IsInitOnly))
				continue;
			foreach (FieldInfo f in statics)
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// Runs the static initializers again, as a new run of the game would.
			if (t.TypeInitializer != null)
				((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
		if (Engine.PrefsFile.Contains("game-tests-"))
			File.Delete(Engine.PrefsFile);
		Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
		File.WriteAllText(Engine.PrefsFile, System.Text.Json.JsonSerializer.Serialize(prefs ?? new Dictionary<string, object>()));
		Player.LoadScene();
	}

	/// <summary>From the start screen into a running round.</summary>
	public static void Round(params object[] prefs)
	{
		Fresh(DrawnToday(prefs));
		Do("click UIMgr/Camera/start/Panel/Button_start", "wait 4");
		Assert.Equal(GameState.Gameing, Game.Instance.GameNowState);
	}

	/// <summary>A wait command for that many seconds.</summary>
	public static string Wait(float seconds)
	{
		return "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public static string Do(params string[] commands)
	{
		return string.Concat(commands.Select(Player.Do));
	}

	/// <summary>Presses a fruit whose joined group of one type has at least the given size, and releases it.</summary>
	public static int Link(int atLeast = 3)
	{
		foreach (Fruit f in Board())
		{
			int size = Group(f).Count;
			if (size < atLeast)
				continue;
			Vector3 p = f.transform.position;
			Do(FormattableString.Invariant($"press {p.x} {p.y}"), "release");
			return size;
		}
		return 0;
	}

	/// <summary>The fruits in the board's cells, row by row.</summary>
	public static IEnumerable<Fruit> Board()
	{
		for (int r = 0; r < GridPositions.MAX_COORD.Row; r++)
			for (int c = 0; c < GridPositions.MAX_COORD.Column; c++)
				yield return FruitMgr.Instance.GetFruits(r, c);
	}

	/// <summary>The fruits joined to this one through neighbours of its type.</summary>
	public static HashSet<Fruit> Group(Fruit start)
	{
		HashSet<Fruit> group = new HashSet<Fruit> { start };
		Stack<Fruit> todo = new Stack<Fruit>(group);
		while (todo.Count > 0)
			foreach (Fruit n in FruitMgr.Instance.GetAdjacentFruits(todo.Pop()))
				if (n.Type == start.Type && group.Add(n))
					todo.Push(n);
		return group;
	}

	/// <summary>Gives the board fruit types with no two neighbours alike: no move is left.</summary>
	public static void DeadBoard()
	{
		foreach (Fruit f in Board())
			f.Type = (FruitType)(-1);
		foreach (Fruit f in Board())
		{
			List<FruitType> near = FruitMgr.Instance.GetAdjacentFruits(f).Select(n => n.Type).ToList();
			f.Type = Enumerable.Range(0, 5).Select(t => (FruitType)t).First(t => !near.Contains(t));
		}
	}

	public static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public static AudioSource Sound(string name)
	{
		return GameObject.Find("SoundMgr").GetComponentsInChildren<AudioSource>().First(a => a.clip.name == name);
	}

	public static int ShownFruits()
	{
		return FruitMgr.Instance.GetComponentsInChildren<Fruit>().Count(f => f.gameObject.activeInHierarchy);
	}

	public static string Label(string path) { return Engine.Lookup(path).GetComponent<UILabel>().text; }

	public static bool Shown(string path)
	{
		GameObject go = Engine.Lookup(path);
		return go != null && go.activeInHierarchy;
	}
}

/// <summary>A test with the game server stand-in of its own on loopback.</summary>
public abstract class WithServer : IDisposable
{
	protected readonly GameServer server = GameServer.Start("http://127.0.0.1:0");

	public void Dispose() { server.Stop(); }
}
