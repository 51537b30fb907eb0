// Stand-in for the Unity player loop: frames, messages, coroutines, input, time, logging,
// PlayerPrefs (kept in a JSON file) and Application. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>What the player drives: one frame at a time, with typed input between frames.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<int, Action>> nextFrame = new List<KeyValuePair<int, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static GameObject pressed;

		static int frameCount;
		public static bool QuitRequested { get; internal set; }
		/// <summary>The file that PlayerPrefs are kept in.</summary>
		public static string PrefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

		/// <summary>Empties the scene and starts the clock again; PlayerPrefs are read anew from PrefsFile.</summary>
		public static void Reset()
		{
			objects.Clear();
			components.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			nextFrame.Clear();
			Input.held.Clear();
			pressed = null;
			Time.time = 0;
			frameCount = 0;
			QuitRequested = false;
			PlayerPrefs.Load();
		}

		/// <summary>A root object of the scene: the objects below it are made when a script looks them up.</summary>
		public static GameObject SceneRoot(string name)
		{
			return new GameObject(name) { isScene = true };
		}

		/// <summary>The object at a path from a root, if it is there; makes nothing.</summary>
		public static GameObject Lookup(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform t = Root(parts[0]);
			for (int i = 1; i < parts.Length && t != null; i++)
				t = t.children.FirstOrDefault(c => c.gameObject.name == parts[i] && !c.gameObject.destroyed);
			return t == null ? null : t.gameObject;
		}

		internal static Transform Root(string name)
		{
			return objects.Where(o => !o.destroyed && o.transform.parent == null && o.name == name).Select(o => o.transform).FirstOrDefault();
		}

		/// <summary>Every object, each root followed by its children, depth first.</summary>
		public static IEnumerable<GameObject> Hierarchy()
		{
			return objects.Where(o => !o.destroyed && o.transform.parent == null).ToArray().SelectMany(o => Below(o.transform));
		}

		static IEnumerable<GameObject> Below(Transform t)
		{
			return new[] { t.gameObject }.Concat(t.children.ToArray().SelectMany(Below));
		}

		/// <summary>One frame: Start, Update, coroutines and next-frame calls, then the destroys.</summary>
		public static void Step()
		{
			foreach (Component c in components.ToArray())
				if (!c.started && c.awoken && Runs(c))
				{
					c.started = true;
					Message(c, "Start");
				}
			foreach (Component c in components.ToArray())
				if (c.started && Runs(c))
					Message(c, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				Resume(co);
			foreach (KeyValuePair<int, Action> call in nextFrame.ToArray())
				if (call.Key < frameCount)
				{
					nextFrame.Remove(call);
					Guard(call.Value);
				}
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Kill(o);
			}
			frameCount++;
			Time.time += Time.deltaTime;
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !QuitRequested; i++)
				Step();
		}

		public static void HoldKey(KeyCode key)
		{
			Input.held.Add(key);
			Step();
			Input.held.Remove(key);
		}

		/// <summary>A touch at a world point: OnMouseDown to the active collider under it.</summary>
		public static GameObject Press(Vector3 world)
		{
			pressed = null;
			float best = float.MaxValue;
			foreach (CircleCollider2D c in components.OfType<CircleCollider2D>())
			{
				if (!Runs(c))
					continue;
				Vector3 scale = c.transform.lossyScale;
				float d = Vector2Distance(c.transform.TransformPoint(c.center), world);
				if (d <= c.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)) && d < best)
				{
					best = d;
					pressed = c.gameObject;
				}
			}
			if (pressed != null)
				pressed.SendMessage("OnMouseDown");
			Step();
			return pressed;
		}

		/// <summary>The touch's release goes to the object it pressed.</summary>
		public static void Release()
		{
			if (pressed != null)
				pressed.SendMessage("OnMouseUp");
			pressed = null;
			Step();
		}

		static float Vector2Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		/// <summary>The path of names from the root object.</summary>
		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
		}

		/// <summary>Sends a message to the named root object on the next frame, as UnitySendMessage does.</summary>
		internal static void SendNextFrame(string objectName, string method, string value)
		{
			int frame = frameCount;
			nextFrame.Add(new KeyValuePair<int, Action>(frame, () =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go != null)
					go.SendMessage(method, value);
			}));
		}

		internal static bool IsEnabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

		static bool Runs(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && IsEnabled(c); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static void Message(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m != null && m.GetParameters().Length == 0)
				Invoke(c, m, null);
		}

		/// <summary>An exception thrown by a script is logged and the frame goes on, as in Unity.</summary>
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (Advance(co))
				coroutines.Add(co);
			return co;
		}

		static bool Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			object current = co.routine.Current;
			co.frame = frameCount;
			co.www = current as WWW;
			co.resumeAt = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
			return true;
		}

		/// <summary>null waits a frame, WaitForSeconds game time, WWW its request; a coroutine stops with its object.</summary>
		static void Resume(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
			{
				coroutines.Remove(co);
				return;
			}
			if (co.frame >= frameCount || Time.time < co.resumeAt)
				return;
			if (co.www != null)
				co.www.Wait();
			if (!Advance(co))
				coroutines.Remove(co);
		}

		static void Kill(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			go.transform.parent = null;
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				components.Remove(c);
			}
			objects.Remove(go);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
		internal WWW www;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Game time, advanced by the frames the player runs, 30 a second.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return 1f / 30f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Application
	{
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		public static void LoadLevel(string name) { Debug.Log("Application.LoadLevel " + name); }
		public static void LoadLevelAdditive(string name) { Debug.Log("Application.LoadLevelAdditive " + name); }
	}

	/// <summary>Kept in Engine.PrefsFile, written at each change, so values outlast a run as on a phone.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

		internal static void Load()
		{
			values = File.Exists(Engine.PrefsFile)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Engine.PrefsFile))
				: new Dictionary<string, JsonElement>();
		}

		static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile)));
			File.WriteAllText(Engine.PrefsFile, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key)
		{
			JsonElement v;
			return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
		}

		public static string GetString(string key)
		{
			JsonElement v;
			return values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteKey(string key)
		{
			if (values.Remove(key))
				File.WriteAllText(Engine.PrefsFile, JsonSerializer.Serialize(values));
		}
	}
}
