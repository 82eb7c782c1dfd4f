// The console start of the game: it does the host's part (the scenes, the frames and the player's
// input) and no more. Commands, one a line: tap NAME, drag NAME X Y, key escape, popup LABEL,
// type TEXT, wait SECONDS, screen, quit. The screen is printed after each; logs go to standard error.
// QUIZ_VIRTUAL_TIME=1 runs frames without sleeping, and only for a command or a wait, each download
// finishing before the next frame.
// "--make-db SQL OUTPUT" makes the question database from its SQL (the build runs it).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>The object the last drag command moved; the next screen prints its position.</summary>
	static GameObject dragged;

	static int Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "--make-db")
		{
			MakeDatabase(args[1], args[2]);
			return 0;
		}
		Console.OutputEncoding = Encoding.UTF8;
		Host.VirtualTime = Environment.GetEnvironmentVariable("QUIZ_VIRTUAL_TIME") == "1";
		Scenes.Register();
		Host.LoadScene("Menu");
		Host.Frame(1f / Application.targetFrameRate);

		var commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		var clock = Stopwatch.StartNew();
		double nextFrame = 0;
		float waitUntil = -1;
		bool print = false;
		while (!Host.QuitRequested)
		{
			if (waitUntil < 0 && !print)
			{
				// In virtual time no frame runs while the next command is awaited.
				if (commands.TryTake(out var line, Host.VirtualTime ? Timeout.Infinite : 0)) print = Execute(line.Trim(), ref waitUntil);
				else if (commands.IsCompleted) break;
			}
			float delta = 1f / Application.targetFrameRate;
			Host.Frame(delta);
			if (print || waitUntil >= 0 && UnityEngine.Time.time >= waitUntil)
			{
				print = false;
				waitUntil = -1;
				PrintScreen();
			}
			if (!Host.VirtualTime)
			{
				nextFrame += delta * 1000;
				int sleep = (int)(nextFrame - clock.ElapsedMilliseconds);
				if (sleep > 0) Thread.Sleep(sleep);
			}
		}
		return 0;
	}

	/// <summary>Runs one command; true when the screen is to be printed after the next frame.</summary>
	static bool Execute(string line, ref float waitUntil)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "tap":
				var target = GameObject.Find(rest);
				if (target == null) Console.WriteLine("no such object on the screen: " + rest);
				else if (target.GetComponent<Button>() != null) target.GetComponent<Button>().onClick.Invoke();
				else
				{
					target.SendMessage("OnMouseDown");
					target.SendMessage("OnMouseUp");
					target.SendMessage("OnMouseUpAsButton");
				}
				return true;
			case "drag":
				// The pointer's part of the scene's event triggers: drag to (X, Y), then drop.
				var words = rest.Split(' ');
				target = words.Length < 3 ? null : GameObject.Find(string.Join(" ", words.Take(words.Length - 2)));
				float x, y;
				if (target == null) Console.WriteLine("no such object on the screen: " + rest);
				else if (Number(words[words.Length - 2], out x) && Number(words[words.Length - 1], out y))
				{
					Input.mousePosition = new Vector3(x, y, 0);
					target.SendMessage("OnDrag");
					target.SendMessage("OnDrop");
					dragged = target;
				}
				return true;
			case "key":
				Host.KeyUp = rest.ToLowerInvariant();
				return true;
			case "popup":
				if (MNPopup.Current == null || !MNPopup.Current.Answer(rest)) Console.WriteLine("no popup button: " + rest);
				return true;
			case "type":
				if (TouchScreenKeyboard.Last != null) TouchScreenKeyboard.Last.text = rest;
				return true;
			case "wait":
				float seconds;
				Number(rest, out seconds);
				waitUntil = UnityEngine.Time.time + seconds;
				return false;
			case "screen":
				return true;
			case "quit":
				Host.QuitRequested = true;
				return false;
			case "":
				return false;
			default:
				Console.WriteLine("commands: tap NAME, drag NAME X Y, key escape, popup LABEL, type TEXT, wait SECONDS, screen, quit");
				return false;
		}
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static void PrintScreen()
	{
		var sb = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach (var go in Host.AllActive())
		{
			var renderer = go.GetComponent<Renderer>();
			string text = go.GetComponent<TextMesh>()?.text ?? go.GetComponent<Text>()?.text;
			if (string.IsNullOrEmpty(text) || renderer != null && !renderer.enabled) continue;
			sb.Append(Host.PathOf(go)).Append(": ").Append(text.Replace("\n", " ")).Append('\n');
		}
		if (MNPopup.Current != null) sb.Append("[popup] ").Append(MNPopup.Current).Append('\n');
		if (dragged != null)
		{
			var position = dragged.transform.position;
			sb.Append(FormattableString.Invariant($"{Host.PathOf(dragged)} at ({position.x}, {position.y})\n"));
			dragged = null;
		}
		Console.Write(sb.Append("==\n"));
	}

	static void MakeDatabase(string sqlPath, string databasePath)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databasePath)));
		File.Delete(databasePath);
		using (var connection = new SqliteConnection("Data Source=" + databasePath + ";Pooling=False"))
		{
			connection.Open();
			var command = connection.CreateCommand();
			command.CommandText = File.ReadAllText(sqlPath);
			command.ExecuteNonQuery();
		}
	}
}
