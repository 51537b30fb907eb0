// Stand-in for the iTween plug-in: only the members that the scripts call. A tween is a component of
// its target that runs over game time, ends on the exact target value and then sends onComplete.
// Keys are read case-insensitively; int and double values are taken as float.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCirc, easeInBack, easeOutBack, easeOutExpo }

	public enum LoopType { none, loop, pingPong }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float elapsed, time;
	EaseType ease;
	bool running, stopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", Hash("position", position, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, "shake", Hash("amount", amount, "time", time)); }

	/// <summary>Sets the scale at once and tweens back to the one the object had.</summary>
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Vector3 old = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, "scale", Hash("scale", old, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.Finish();
	}

	/// <summary>A new tween replaces a running one of the same kind on the object, as iTween's conflict check does.</summary>
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.kind == kind)
				t.Finish();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Number("time", 1f, args);
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	static float Number(string key, float fallback, Hashtable args)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Finish()
	{
		stopped = true;
		Destroy(this);
	}

	/// <summary>The start value is read on the first frame the tween runs, so one on a hidden object waits for it.</summary>
	void Begin()
	{
		running = true;
		switch (kind)
		{
			case "scale":
				from = transform.localScale;
				to = (Vector3)args["scale"];
				break;
			case "move":
			case "shake":
				from = transform.position;
				to = kind == "move" ? (Vector3)args["position"] : (Vector3)args["amount"];
				break;
			case "rotate":
				from = transform.eulerAngles;
				to = new Vector3(Number("x", from.x, args), Number("y", from.y, args), Number("z", from.z, args));
				break;
			case "fade":
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				from = new Vector3(sr == null ? 1f : sr.color.a, 0, 0);
				to = new Vector3(Number("amount", 0f, args), 0, 0);
				break;
		}
	}

	void Update()
	{
		if (stopped)
			return;
		if (!running)
			Begin();
		elapsed += Time.deltaTime;
		float t = time <= 0 ? 1f : Math.Min(1f, elapsed / time);
		Apply(t);
		if (t < 1f)
			return;
		if (args.ContainsKey("looptype") && (LoopType)args["looptype"] != LoopType.none)
		{
			if ((LoopType)args["looptype"] == LoopType.pingPong)
			{
				Vector3 swap = from;
				from = to;
				to = swap;
			}
			elapsed = 0;
			return;
		}
		Finish();
		if (args.ContainsKey("oncomplete"))
		{
			GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	void Apply(float t)
	{
		float e = t >= 1f ? 1f : Ease(t);
		Vector3 v = t >= 1f ? to : from + (to - from) * e;
		switch (kind)
		{
			case "scale":
				transform.localScale = v;
				break;
			case "move":
				transform.position = v;
				break;
			case "rotate":
				transform.eulerAngles = v;
				break;
			case "shake":
				transform.position = t >= 1f ? from : from + new Vector3(Shake(to.x), Shake(to.y), Shake(to.z)) * (1f - t);
				break;
			case "fade":
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if (sr != null)
					sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, v.x);
				break;
		}
	}

	static float Shake(float amount) { return UnityEngine.Random.Range(-amount, amount); }

	float Ease(float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			default: return 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
