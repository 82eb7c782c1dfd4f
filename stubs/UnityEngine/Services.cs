// Stand-in for the Unity engine's platform services (plain replacement, not Unity): Application,
// PlayerPrefs kept in a file, WWW over real HTTP and files, SystemInfo, and the Android activity
// behind AndroidJavaClass/AndroidJavaObject. Settings are environment variables:
// QUIZ_DATA_DIR (persistentDataPath), QUIZ_OFFLINE=1 (no internet), QUIZ_INSTALLED (installed
// package ids, comma separated), QUIZ_FACEBOOK_USER (the user JSON that sign-in returns),
// QUIZ_BASE_URL (sets the PlayerPrefs key BaseURL: the server the game asks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, OSXWebPlayer, WindowsWebPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Starts at 40, unlike Unity, whose default is -1, the platform's own rate.
		/// </summary>
		public static int targetFrameRate = 40;
		public static string version = "1.0";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("QUIZ_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "quiz-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("QUIZ_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		/// <summary>
		/// Only sets the host's flag; Unity closes the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("[quit]"); Host.QuitRequested = true; }
		public static void LoadLevel(string name) { Host.LoadSceneAsync(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.LoadSceneAsync(name); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "device-" + Environment.MachineName.ToLowerInvariant();
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (var line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
						}
					var baseUrl = Environment.GetEnvironmentVariable("QUIZ_BASE_URL");
					if (!string.IsNullOrEmpty(baseUrl)) values["BaseURL"] = baseUrl;
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		/// <summary>
		/// Values are all kept as strings, so GetInt reads a number saved by SetString, unlike
		/// Unity, which gives the default when the key holds another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		/// <summary>
		/// Every set writes the whole file at once, unlike Unity, which writes to disk only on Save
		/// or on quitting.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
		}
	}

	/// <summary>A download: HTTP GET, or POST when a body is given; jar:file://...!/assets/NAME and
	/// file:// read local files.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (url.StartsWith("jar:file://") || url.StartsWith("file://"))
			{
				int assets = url.IndexOf("!/assets/");
				var path = assets >= 0 ? Path.Combine(Application.dataPath, "assets", url.Substring(assets + 9)) : url.Substring(7);
				try { bytes = File.ReadAllBytes(path); } catch (Exception e) { error = e.Message; bytes = new byte[0]; }
				task = Task.CompletedTask;
				return;
			}
			task = Task.Run(() => Fetch(url, postData, headers));
			lock (Host.downloads) Host.downloads.Add(this);
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					foreach (var h in headers ?? new Dictionary<string, string>())
						if (!request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
				var response = await client.SendAsync(request);
				bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.InnerException?.Message ?? e.Message;
			}
		}

		internal void Wait()
		{
			task.Wait(TimeSpan.FromSeconds(15));
			lock (Host.downloads) Host.downloads.Remove(this);
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }

		/// <summary>The image's size from its PNG header; anything else is not an image.</summary>
		public Texture2D texture
		{
			get
			{
				if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') throw new InvalidOperationException("not a PNG image");
				Func<int, int> be = i => bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
				return new Texture2D(be(16), be(20));
			}
		}

		public void Dispose() { }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			var image = texture;
			tex.width = image.width;
			tex.height = image.height;
		}
	}

	/// <summary>The Android activity as the scripts reach it through the Java bridge.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string kind;
		public AndroidJavaObject(string kind) { this.kind = kind; }

		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(field); }

		public void Call(string method, params object[] args)
		{
			Debug.Log("android " + kind + "." + method + "(" + string.Join(", ", args) + ")");
			if (method == "loginFacebook")
			{
				// Answers as Android's UnitySendMessage does: later, to the object named.
				var user = Environment.GetEnvironmentVariable("QUIZ_FACEBOOK_USER") ?? string.Empty;
				var target = (string)args[0];
				Host.Post(() => GameObject.Find(target)?.SendMessage("ReturnUserInfoFromNative", user));
			}
		}

		public T Call<T>(string method, params object[] args)
		{
			if (method == "getPackageManager") return (T)(object)new AndroidJavaObject("packageManager");
			if (method == "getLaunchIntentForPackage")
			{
				var installed = (Environment.GetEnvironmentVariable("QUIZ_INSTALLED") ?? string.Empty).Split(',');
				return installed.Contains((string)args[0]) ? (T)(object)new AndroidJavaObject("intent") : default(T);
			}
			return default(T);
		}

		/// <summary>
		/// Always gives the type's default, unlike Unity, which calls the Java static method.
		/// </summary>
		public T CallStatic<T>(string method, params object[] args) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
