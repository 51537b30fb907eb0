// Stand-in for Unity's objects: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// It renders nothing; Engine.cs runs their messages frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Marks the engine's and NGUI's components that a scene object holds when a script asks for one.</summary>
	public interface ISceneComponent { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		internal bool destroyed;
		string m_name = "";
		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones a GameObject with its children and components, or an asset; null throws, as in Unity.</summary>
		public static Object Instantiate(Object original)
		{
			if (Dead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			// Unlike Unity, where instantiating a component clones its whole GameObject and
			// returns the copy's component, anything but a GameObject gets a shallow
			// MemberwiseClone here, which still points at the original's gameObject.
			if (go == null)
				return (Object)original.MemberwiseClone();
			GameObject clone = go.Clone(null);
			clone.name = go.name + "(Clone)";
			clone.transform.localPosition = go.transform.position;
			clone.transform.localRotation = go.transform.rotation;
			clone.WakeUp();
			return clone;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!Dead(obj))
				Engine.destroyQueue.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal int sceneComponents;
		internal bool m_active = true;
		/// <summary>Made by the scene (or cloned from it): lookups make what they don't find.</summary>
		internal bool isScene;

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			sceneComponents = 1;
			if (inScene)
				Engine.objects.Add(this);
		}

		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			// Deactivating only clears the flag, so no OnDisable is sent, unlike Unity.
			m_active = value;
			if (!was && activeInHierarchy)
				WakeUp();
		}

		/// <summary>Runs Awake (once) and OnEnable on every component that is now active.</summary>
		internal void WakeUp()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				c.Activate();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.WakeUp();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) { return AddComponent(type, false); }

		internal Component AddComponent(Type type, bool fromScene)
		{
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0, fromScene);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// A scene object's own components come ahead of those that scripts add.
			if (fromScene)
				components.Insert(sceneComponents++, c);
			else
				components.Add(c);
			Engine.components.Add(c);
			c.Activate();
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			// Unity returns null for a missing component; here a scene object instead makes any
			// concrete ISceneComponent type on demand and files it among its own components.
			if (isScene && typeof(ISceneComponent).IsAssignableFrom(type) && !type.IsAbstract)
				return AddComponent(type, true);
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.Where(c => c is T && !c.destroyed).Select(c => c as T).ToArray();
		}

		/// <summary>Those of this object and its children that are active, as in Unity.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			if (!activeInHierarchy)
				return found.ToArray();
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		/// <summary>Calls the named method, public or private, on every component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				// Unity by default logs an error when no component has the method; this stub skips
				// such components silently.
				if (m == null || c.destroyed)
					continue;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				Engine.Invoke(c, m, args);
			}
		}

		/// <summary>Finds an active object by name, or by a path from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				Transform root = Engine.Root(parts[0]);
				Transform t = root == null ? null : root.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject clone = new GameObject(name, true);
			clone.isScene = isScene;
			clone.m_active = m_active;
			clone.transform.CopyLocal(transform);
			clone.transform.parent = parent;
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = c.CloneFor(clone);
				clone.components.Add(copy);
				Engine.components.Add(copy);
			}
			clone.sceneComponents = sceneComponents;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

		internal Component CloneFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = copy.started = false;
			return copy;
		}

		/// <summary>Awake once and OnEnable, when the object is active.</summary>
		internal void Activate()
		{
			if (!gameObject.activeInHierarchy)
				return;
			if (!awoken)
			{
				awoken = true;
				Engine.Message(this, "Awake");
			}
			if (Engine.IsEnabled(this))
				Engine.Message(this, "OnEnable");
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it sends neither OnEnable nor OnDisable, as Unity's
		/// enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Keeps the local position, rotation and scale.</summary>
		public Transform parent
		{
			get { return m_parent; }
			// Unlike Unity, where assigning parent keeps the world position, rotation and scale,
			// this setter keeps the local values, so the object moves with its new parent.
			set
			{
				if (m_parent != null)
					m_parent.children.Remove(this);
				m_parent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.inverse * value; }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent == null ? v : parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (parent == null ? p : parent.InverseTransformPoint(p)) - localPosition;
			v = localRotation.inverse * v;
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>
		/// Finds a child by a path of names. Under a scene object a missing child is made, shown,
		/// as the scene would have held it.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed && !c.gameObject.destroyed);
				if (next == null)
				{
					// Unity returns null for any missing child; here only a non-scene object does.
					if (!t.gameObject.isScene)
						return null;
					GameObject made = new GameObject(part);
					made.isScene = true;
					made.transform.parent = t;
					next = made.transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
			{
				// Only the world position is restored; unlike Unity, which keeps world rotation
				// and scale too, each child's local rotation and scale become its world ones.
				Vector3 world = child.position;
				child.parent = null;
				child.localPosition = world;
			}
		}

		internal void CopyLocal(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}
	}
}
