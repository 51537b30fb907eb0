// Stand-in for Unity's built-in components and assets (Camera, renderers, sprites, audio, particles,
// colliders, GUIText) and for Resources, which loads from the Resources folder beside the build.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour, ISceneComponent
	{
		public float orthographicSize = 5f;

		/// <summary>An orthographic camera: the view spans 2 * orthographicSize in height.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((d.x / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
				(d.y / orthographicSize + 1f) / 2f * Screen.height, d.z);
		}
	}

	public class Material
	{
		readonly System.Collections.Generic.Dictionary<string, Vector2> scales = new System.Collections.Generic.Dictionary<string, Vector2>();
		readonly System.Collections.Generic.Dictionary<string, Vector2> offsets = new System.Collections.Generic.Dictionary<string, Vector2>();
		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : new Vector2(1, 1); }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : new Vector2(0, 0); }
	}

	public class Renderer : Component, ISceneComponent
	{
		Material m_material;
		public Material material { get { return m_material ?? (m_material = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture == null ? "" : texture.name };
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Plays nothing; keeps the play state that the scripts read.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	/// <summary>Plays on awake, and is alive for duration seconds after each Play.</summary>
	public class ParticleSystem : Component, ISceneComponent
	{
		public float duration = 1f;
		public bool enableEmission = true;
		float playedAt = float.NegativeInfinity;

		void Awake() { Play(false); }

		public void Play(bool withChildren)
		{
			playedAt = Time.time;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
					ps.playedAt = Time.time;
		}

		public bool IsAlive(bool withChildren)
		{
			if (withChildren)
				return GetComponentsInChildren<ParticleSystem>().Any(ps => ps.IsAlive(false));
			return gameObject.activeInHierarchy && Time.time - playedAt < duration;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;
	}

	public class GUIText : Behaviour, ISceneComponent
	{
		public string text = "";
	}

	public static class Resources
	{
		/// <summary>
		/// Finds Resources/name.* by its ending: .xml or .txt a TextAsset, .png a Texture2D, .wav an
		/// AudioClip, .prefab an empty GameObject; nothing there gives null, as in Unity.
		/// </summary>
		public static Object Load(string name)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
			switch (file == null ? "" : Path.GetExtension(file).ToLowerInvariant())
			{
				case ".xml":
				case ".txt":
					return new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".png":
					return new Texture2D { name = name };
				case ".wav":
					return new AudioClip { name = name };
				case ".prefab":
					return new GameObject(name, false);
				default:
					return null;
			}
		}
	}
}
