// Stand-in for the Unity engine's player loop (plain replacement, not Unity): scenes registered by
// the host program, frames, Awake/Start/Update/OnGUI, coroutines, end-of-frame Destroy, scene
// loading with DontDestroyOnLoad and OnLevelWasLoaded, and script exceptions logged while the
// frame goes on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<WWW> downloads = new List<WWW>();
		static AsyncOperation pendingLoad;
		static int suspendAwake;
		static int frameCount;

		/// <summary>Set by the host: time moves one frame per frame, without sleeping.</summary>
		public static bool VirtualTime;
		public static bool QuitRequested;
		public static string KeyUp;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void Post(Action action) { posted.Enqueue(action); }

		/// <summary>Builds an object tree that is not in the scene, as a prefab asset is.</summary>
		public static GameObject Prefab(GameObject go) { RemoveRoot(go); go.prefab = true; return go; }

		internal static void AddRoot(GameObject go) { if (!go.prefab && !roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		public static IEnumerable<GameObject> AllActive()
		{
			foreach (var root in roots.ToArray())
				foreach (var go in Tree(root))
					if (go.activeInHierarchy && !go.destroyed) yield return go;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToArray())
				foreach (var d in Tree(child.gameObject)) yield return d;
		}

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		// ---- messages ----
		internal static object Call(Component target, string method, object arg = null)
		{
			var type = target.GetType();
			MethodInfo info;
			lock (methods)
			{
				if (!methods.TryGetValue((type, method), out info))
				{
					for (var t = type; t != null && info == null; t = t.BaseType)
						info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
							.FirstOrDefault(m => m.Name == method);
					methods[(type, method)] = info;
				}
			}
			if (info == null) return null;
			var parameters = info.GetParameters();
			var args = parameters.Length == 0 ? null : new object[] { arg ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
			try
			{
				return info.Invoke(target, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		internal static void AwakeTree(GameObject go)
		{
			if (go.prefab || suspendAwake > 0) return;
			foreach (var g in Tree(go).ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour && !c.awoken && !c.destroyed) { c.awoken = true; Call(c, "Awake"); }
			}
		}

		// ---- Instantiate ----
		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			var source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			suspendAwake++;
			try
			{
				copy = CopyTree(source, map);
				foreach (var pair in map.Where(p => p.Key is Component).ToArray())
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.name = source.name + "(Clone)";
				copy.transform.SetParent(parent, false);
			}
			finally { suspendAwake--; }
			if (copy.activeInHierarchy) AwakeTree(copy);
			return original is GameObject ? (T)(Object)copy : (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			RemoveRoot(copy);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		/// <summary>Copies what Unity serializes: public fields and [SerializeField] ones, with
		/// references into the copied tree pointed at their copies.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly) continue;
					var value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
					else if (value is UI.Button.ButtonClickedEvent e) value = e.CopyFor(map);
					// Field values are assigned as they are, so a list or array is shared with the
					// original, and [NonSerialized] or unserializable fields are copied too; Unity
					// deep-copies serialized collections and leaves other fields to the new
					// object's initializers.
					f.SetValue(to, value);
				}
		}

		// ---- Destroy ----
		internal static void DestroyLater(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (var g in Tree(go).ToArray())
				{
					foreach (var c in g.components.ToArray())
					{
						if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
						c.destroyed = true;
					}
					g.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				RemoveRoot(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co, null);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		sealed class Waiter : IEnumerator
		{
			public object on; public float until; public int frame;
			public object Current { get { return null; } }
			public bool MoveNext() { return false; }
			public void Reset() { }
		}

		/// <summary>Runs the coroutine until it yields something that is not ready yet.</summary>
		static void Step(Coroutine co, string phase)
		{
			while (co.stack.Count > 0)
			{
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
				var top = co.stack.Peek();
				if (top is Waiter w)
				{
					bool ready = w.on is WaitForSeconds ? Time.time >= w.until
						: w.on is WaitForEndOfFrame ? phase == "end" || w.frame < frameCount
						: w.on is WWW www ? www.isDone
						: w.on is Coroutine inner ? inner.done
						: w.frame < frameCount;
					if (!ready) return;
					co.stack.Pop();
					continue;
				}
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.stack.Push(new Waiter { on = y, frame = frameCount, until = y is WaitForSeconds s ? Time.time + s.seconds : 0 });
			}
			co.done = true;
		}

		static void RunCoroutines(string phase)
		{
			foreach (var co in coroutines.ToArray())
				if (!co.done) Step(co, phase);
			coroutines.RemoveAll(c => c.done);
		}

		// ---- scenes ----
		public static void LoadScene(string name)
		{
			// The scene is swapped at once, in the middle of the caller's method, where Unity's
			// SceneManager.LoadScene takes effect on the next frame.
			foreach (var root in roots.ToArray())
				if (!root.persistent) DestroyNow(root);
			suspendAwake++;
			try { scenes[name](); }
			finally { suspendAwake--; }
			Application.loadedLevelName = name;
			foreach (var root in roots.ToArray()) AwakeTree(root);
			// The level number passed is the scene's position among the registered names, where
			// Unity passes its build index.
			foreach (var go in AllActive().ToArray())
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour) Call(c, "OnLevelWasLoaded", Array.IndexOf(scenes.Keys.ToArray(), name));
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingLoad = new AsyncOperation { sceneName = name };
			return pendingLoad;
		}

		// ---- the frame ----
		/// <summary>Runs one frame: posted callbacks, a pending scene load, Start, Update,
		/// coroutines, OnGUI, then the end of the frame with its Destroy calls.</summary>
		public static void Frame(float deltaTime)
		{
			if (VirtualTime)
			{
				WWW[] pending;
				lock (downloads) pending = downloads.ToArray();
				foreach (var www in pending) www.Wait();
			}
			Time.Advance(deltaTime);
			frameCount++;
			while (posted.TryDequeue(out var action))
			{
				try { action(); } catch (Exception e) { Debug.LogException(e); }
			}
			if (pendingLoad != null && pendingLoad.allowSceneActivation)
			{
				var op = pendingLoad;
				pendingLoad = null;
				LoadScene(op.sceneName);
			}
			var behaviours = AllActive().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
			foreach (var b in behaviours)
				if (!b.started && b.awoken && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
			// LateUpdate and FixedUpdate are never called here, unlike in Unity.
			foreach (var b in behaviours)
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
			KeyUp = null;
			RunCoroutines("update");
			// OnGUI runs once per frame here, where Unity calls it at least twice, for layout and
			// repaint, plus once for each input event.
			foreach (var b in behaviours)
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnGUI");
			RunCoroutines("end");
			foreach (var o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
		}
	}
}
