// Plain stand-in for the web view plug-in: no page is drawn; Load fetches the page with a real GET
// and each call prints a line.
using System;
using System.Net.Http;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
	static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	public bool backButtonEnable = true;

	public void SetShowSpinnerWhenLoading(bool show) { }

	/// <summary>Loads on a later frame, as the page loads after the call returns.</summary>
	public void Load(string url)
	{
		Console.WriteLine("[webview] load " + url);
		Host.Post(() => Fetch(url));
	}

	void Fetch(string url)
	{
		try
		{
			var response = client.GetAsync(url).Result;
			Console.WriteLine("[webview] " + (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result.Replace("\n", " "));
		}
		catch (Exception e) { Console.WriteLine("[webview] error " + (e.InnerException?.Message ?? e.Message)); }
	}

	public bool Show(bool fade, UniWebViewTransitionEdge edge, float duration, Action completionHandler)
	{
		Console.WriteLine("[webview] show");
		return true;
	}

	public bool Hide(bool fade, UniWebViewTransitionEdge edge, float duration, Action completionHandler)
	{
		Console.WriteLine("[webview] hide");
		return true;
	}

	public void Stop() { Console.WriteLine("[webview] stop"); }
}
