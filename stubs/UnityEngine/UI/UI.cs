// Stand-in for Unity's UI package (plain replacement, not Unity): Button with its click event,
// Text and Image.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Component { public string text = string.Empty; }
	public class Image : Component { public Sprite sprite; }

	public class Button : Component
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>Listeners added by scripts, and the scene's own (target and method), which
		/// RemoveAllListeners leaves in place as Unity does.</summary>
		public class ButtonClickedEvent
		{
			readonly List<UnityAction> listeners = new List<UnityAction>();
			readonly List<(Component target, string method, object arg)> persistent = new List<(Component, string, object)>();

			public void AddListener(UnityAction action) { listeners.Add(action); }
			public void RemoveAllListeners() { listeners.Clear(); }
			public void AddPersistentListener(Component target, string method, object arg = null) { persistent.Add((target, method, arg)); }

			public void Invoke()
			{
				foreach (var (target, method, arg) in persistent.ToArray()) Host.Call(target, method, arg);
				foreach (var action in listeners.ToArray())
				{
					try { action(); } catch (Exception e) { Debug.LogException(e); }
				}
			}

			internal ButtonClickedEvent CopyFor(Dictionary<Object, Object> map)
			{
				var copy = new ButtonClickedEvent();
				foreach (var (target, method, arg) in persistent)
					copy.persistent.Add((map.TryGetValue(target, out var t) ? (Component)t : target, method, arg));
				return copy;
			}
		}
	}
}
