// Plain stand-in for the Firebase analytics SDK: each logged event prints a line.
using System;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public class AppOptions { public string DatabaseUrl { get; set; } }

	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
		public AppOptions Options { get; } = new AppOptions();
		/// <summary>
		/// This stub returns Available at once; the real SDK first checks, and may update, Google
		/// Play services on Android.
		/// </summary>
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventAppOpen = "app_open";
		public static void SetAnalyticsCollectionEnabled(bool enabled) { }
		public static void SetMinimumSessionDuration(TimeSpan duration) { }
		public static void SetSessionTimeoutDuration(TimeSpan duration) { }
		public static void LogEvent(string name) { Console.WriteLine("[analytics] " + name); }
		public static void LogEvent(string name, string parameterName, int parameterValue)
		{
			Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
		}
	}
}

namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(FirebaseApp app, string url) { app.Options.DatabaseUrl = url; }
	}
}
