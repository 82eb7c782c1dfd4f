using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>The game started as a player starts it, driven by typed commands; each command
/// returns what was printed up to the screen that follows it. Time is virtual.</summary>
public sealed class Game : IDisposable
{
	public static readonly string Root = FindRoot();
	public readonly string DataDir;
	readonly Process process;
	readonly BlockingCollection<string> lines = new BlockingCollection<string>();
	readonly StringBuilder log = new StringBuilder();
	public string LastScreen { get; private set; } = "";

	public Game(string dataDir = null, params string[] settings)
	{
		DataDir = dataDir ?? Directory.CreateTempSubdirectory("quiz-test-").FullName;
		var start = new ProcessStartInfo("dotnet", Built("Game"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8,
		};
		foreach (var key in start.Environment.Keys.Where(k => k.StartsWith("QUIZ_")).ToList()) start.Environment.Remove(key);
		start.Environment["QUIZ_DATA_DIR"] = DataDir;
		start.Environment["QUIZ_VIRTUAL_TIME"] = "1";
		foreach (var setting in settings)
			start.Environment[setting.Substring(0, setting.IndexOf('='))] = setting.Substring(setting.IndexOf('=') + 1);
		process = Process.Start(start);
		process.OutputDataReceived += (s, e) => { if (e.Data == null) lines.CompleteAdding(); else lines.Add(e.Data); };
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		process.StandardInput.AutoFlush = true;
	}

	public static string Built(string project)
	{
		var config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
		var dir = project == "Server" ? Path.Combine(Root, "stubs", "Server") : Path.Combine(Root, project);
		return Path.Combine(dir, "bin", config, "net10.0", project + ".dll");
	}

	static string FindRoot()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "Game", "Game.csproj"))) dir = dir.Parent;
		return dir.FullName;
	}

	public string Log { get { lock (log) return log.ToString(); } }

	/// <summary>Whether the log holds the text that many times, waiting a little for it, as the log
	/// arrives apart from the screen.</summary>
	public bool Logged(string text, int times = 1)
	{
		for (int i = 0; i < 50; i++, Thread.Sleep(100))
			if (Regex.Matches(Log, Regex.Escape(text)).Count >= times) return true;
		return false;
	}

	/// <summary>Types a command; returns the lines printed up to the end of the next screen.</summary>
	public string Send(string command)
	{
		process.StandardInput.WriteLine(command);
		var text = new StringBuilder();
		while (true)
		{
			if (!lines.TryTake(out var line, TimeSpan.FromSeconds(60)))
				throw new TimeoutException("no screen after '" + command + "':\n" + text);
			text.AppendLine(line);
			if (line.StartsWith("== ")) LastScreen = "";
			LastScreen += line + "\n";
			if (line == "==") return text.ToString();
		}
	}

	/// <summary>The letter of the answer that solves the question on the screen.</summary>
	public string RightLetter()
	{
		var q = Regex.Match(LastScreen, @"phép tính (\d+) ([-+x]) (\d+) là");
		long a = long.Parse(q.Groups[1].Value), b = long.Parse(q.Groups[3].Value);
		long result = q.Groups[2].Value == "+" ? a + b : q.Groups[2].Value == "-" ? a - b : a * b;
		return Regex.Match(LastScreen, @"Answer(\w)/Content: \w: " + result + "\n").Groups[1].Value;
	}

	public string WrongLetter() { return RightLetter() == "A" ? "B" : "A"; }

	/// <summary>Taps an answer, confirms it and waits for the next question or the end.</summary>
	public string Answer(string letter, bool confirm = true)
	{
		Send("tap Answer" + letter);
		if (confirm) Send("tap ConfirmAnswerYes");
		return Send("wait 3");
	}

	public string StartGame()
	{
		Send("tap StartButton");
		return Send("wait 3");
	}

	public void Dispose()
	{
		if (!process.HasExited) process.Kill(true);
		process.Dispose();
	}
}

/// <summary>The stand-in server on a free port, with the requests it has received.</summary>
public sealed class Server : IDisposable
{
	readonly Process process;
	readonly StringBuilder requests = new StringBuilder();
	public readonly string Url;

	public Server()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		var ready = new ManualResetEventSlim();
		process = Process.Start(new ProcessStartInfo("dotnet", Game.Built("Server") + " " + port) { RedirectStandardOutput = true });
		process.OutputDataReceived += (s, e) =>
		{
			if (e.Data == null) return;
			lock (requests) requests.AppendLine(e.Data);
			if (e.Data.StartsWith("stand-in server on")) ready.Set();
		};
		process.BeginOutputReadLine();
		if (!ready.Wait(30000)) throw new TimeoutException("the stand-in server did not start: " + Requests + (process.HasExited ? " exited " + process.ExitCode : ""));
	}

	public string Requests { get { lock (requests) return requests.ToString(); } }
	public string Setting { get { return "QUIZ_BASE_URL=" + Url; } }

	public void Dispose()
	{
		process.Kill(true);
		process.Dispose();
	}
}
