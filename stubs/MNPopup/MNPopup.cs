// Plain stand-in for the native popup plug-in: Show prints the popup, and the host's "popup LABEL"
// command answers the one that is open.
using System;
using System.Collections.Generic;
using System.Linq;

public class MNPopup
{
	public static MNPopup Current;
	readonly string title, message;
	readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();
	Action dismiss;

	public MNPopup(string title, string message) { this.title = title; this.message = message; }
	public void AddAction(string label, Action action) { actions.Add(new KeyValuePair<string, Action>(label, action)); }
	public void AddDismissListener(Action listener) { dismiss = listener; }

	public void Show()
	{
		Current = this;
		Console.WriteLine("[popup] " + this);
	}

	/// <summary>Taps the button with this label; false when there is none.</summary>
	public bool Answer(string label)
	{
		var action = actions.FirstOrDefault(a => a.Key == label);
		if (action.Value == null) return false;
		Current = null;
		action.Value();
		if (dismiss != null) dismiss();
		return true;
	}

	public override string ToString()
	{
		return title + ": " + message.Replace("\n", " ") + " " + string.Join(" ", actions.Select(a => "[" + a.Key + "]"));
	}
}
