// Stand-in for the Unity engine's object model (plain replacement, not Unity): objects, components,
// transforms and behaviours, with the lifecycle, messages, Find, Instantiate and Destroy that the
// scripts call. The frame loop and scene loading are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { if (o) Host.DestroyLater(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			var go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.transform.root.gameObject.persistent = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Host.AllActive())
				foreach (var c in go.components)
					if (c is T t) return t;
			return null;
		}
		public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Host.Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = Host.Clone(original, null);
			((copy as GameObject) ?? (copy as Component).gameObject).transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, persistent, prefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Every new object gets a RectTransform here, unlike Unity, which gives a plain
			// Transform to objects made in code.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Host.AddRoot(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && activeInHierarchy) Host.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Host.AwakeTree(this);
			return c;
		}
		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
				if (child.gameObject.activeInHierarchy) { var found = child.gameObject.GetComponentInChildren<T>(); if (found != null) return found; }
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour) Host.Call(c, methodName, value);
		}

		public static GameObject Find(string path)
		{
			foreach (var go in Host.AllActive())
				if (go.name == path || path.Contains("/") && ("/" + Host.PathOf(go)).EndsWith("/" + path)) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return Host.AllActive().FirstOrDefault(go => go.tag == tag); }
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain field holding a world value: moving a parent does not move its children, unlike
		/// Unity, where children follow their parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent { get; private set; }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (var part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (current == null) return null;
			}
			return current;
		}

		/// <summary>
		/// worldPositionStays is ignored, so the world position always stays; Unity with false
		/// keeps the local position, which moves the object.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (parent != null) parent.children.Remove(this); else Host.RemoveRoot(gameObject);
			parent = newParent;
			if (parent != null) parent.children.Add(this); else Host.AddRoot(gameObject);
			if (gameObject.activeInHierarchy) Host.AwakeTree(gameObject);
		}
		public void SetAsLastSibling()
		{
			if (parent == null) return;
			parent.children.Remove(this);
			parent.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool allowSceneActivation = true;
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
