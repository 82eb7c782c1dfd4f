// Plain stand-in for the Google ad SDK (GoogleMobileAds.Api): no ad service is reached here, so
// every load answers "no fill" on a later frame.
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { Debug.Log("ads: initialize " + appId); }
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(), Leaderboard = new AdSize(), MediumRectangle = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

	public class BannerView
	{
		readonly string adUnitId;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request)
		{
			Debug.Log("ads: banner " + adUnitId + ": no fill");
			Host.Post(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }));
		}
		public void Show() { }
		public void Destroy() { Debug.Log("ads: banner " + adUnitId + " destroyed"); }
	}
}

// The scripts name Google's interstitial without its namespace beside the social network's, so it
// stands in the global namespace, which C# looks in first.
public class InterstitialAd
{
	readonly string adUnitId;
	public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
	public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
	public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
	public void LoadAd(AdRequest request)
	{
		Debug.Log("ads: interstitial " + adUnitId + ": no fill");
		Host.Post(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }));
	}
	public bool IsLoaded() { return false; }
	public void Show() { }
	public void Destroy() { }
}
