// Stand-in for the NGUI plug-in: only the members that the scripts call. A click reaches an object
// as NGUI's OnClick message: a UIToggle flips itself, then UIEventListener calls onClick.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour, ISceneComponent
{
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour, ISceneComponent
{
	public float alpha = 1f;
	public Vector4 baseClipRegion;
}

public class UIButton : MonoBehaviour, ISceneComponent { }

public class UIToggle : MonoBehaviour, ISceneComponent
{
	public bool value;

	void OnClick() { value = !value; }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

/// <summary>Lays its children out in a column, in name order.</summary>
public class UIGrid : MonoBehaviour, ISceneComponent
{
	public float cellHeight = 200f;

	/// <summary>
	/// This stub always stacks the children downward in ordinal name order, while NGUI's UIGrid
	/// lays out horizontally by default and sorts only when told to.
	/// </summary>
	public void Reposition()
	{
		Transform[] rows = transform.Cast<Transform>().OrderBy(t => t.name, System.StringComparer.Ordinal).ToArray();
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].parent = null;
			rows[i].parent = transform;
			rows[i].localPosition = new Vector3(0, -i * cellHeight, 0);
		}
	}
}

public class UITable : MonoBehaviour, ISceneComponent
{
	public bool repositionNow;
}

/// <summary>Moves localPosition to the target over the duration.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration;
	float elapsed;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tp = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tp.from = go.transform.localPosition;
		tp.to = pos;
		tp.duration = duration;
		tp.elapsed = 0;
		tp.enabled = true;
		return tp;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : System.Math.Min(1f, elapsed / duration);
		transform.localPosition = Vector3.Lerp(from, to, t);
		if (t >= 1)
			enabled = false;
	}
}

public static class NGUITools
{
	/// <summary>
	/// NGUI's AddChild also gives the new object its parent's layer, but this stub sets only the
	/// parent, position, rotation and scale.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
