// Plain stand-in for the social network's ad SDK (AudienceNetwork): no ad service is reached here,
// so every load answers "no fill" on a later frame.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
	public delegate void FBAdViewBridgeCallback();
	public delegate void FBAdViewBridgeErrorCallback(string error);

	public enum AdSize { BANNER_HEIGHT_50, BANNER_HEIGHT_90, RECTANGLE_HEIGHT_250 }
	public enum AdPosition { TOP, BOTTOM }

	public abstract class AdBase : IDisposable
	{
		protected readonly string placementId;
		protected AdBase(string placementId) { this.placementId = placementId; }
		public static implicit operator bool(AdBase ad) { return ad != null; }
		public void Register(GameObject gameObject) { }
		public void Dispose() { }

		protected void NoFill(FBAdViewBridgeErrorCallback fail)
		{
			Debug.Log("ad " + GetType().Name + " " + placementId + ": no fill");
			Host.Post(() => { if (fail != null) fail("No fill"); });
		}
	}

	public class AdView : AdBase
	{
		/// <summary>
		/// Every load fails in this stub, so the load, impression and click callbacks are never
		/// called, unlike the SDK, which calls them for a served ad.
		/// </summary>
		public FBAdViewBridgeCallback AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
		public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
		public AdView(string placementId, AdSize size) : base(placementId) { }
		public void LoadAd() { NoFill(AdViewDidFailWithError); }
		public bool Show(AdPosition position) { return false; }
	}

	public class InterstitialAd : AdBase
	{
		public FBAdViewBridgeCallback InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
		public FBAdViewBridgeErrorCallback InterstitialAdDidFailWithError;
		public InterstitialAd(string placementId) : base(placementId) { }
		public void LoadAd() { NoFill(InterstitialAdDidFailWithError); }
		public bool Show() { return false; }
	}

	public class NativeAd : AdBase
	{
		public FBAdViewBridgeCallback NativeAdDidLoad, NativeAdWillLogImpression, NativeAdDidClick;
		public FBAdViewBridgeErrorCallback NativeAdDidFailWithError;
		public string Title, Body, CallToAction, IconImageURL, CoverImageURL, AdChoicesImageURL;
		public Sprite CoverImage, IconImage, AdChoicesImage;
		public NativeAd(string placementId) : base(placementId) { }
		public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons) { }
		public void LoadAd() { NoFill(NativeAdDidFailWithError); }
		public IEnumerator LoadIconImage(string url) { yield break; }
		public IEnumerator LoadCoverImage(string url) { yield break; }
		public IEnumerator LoadAdChoicesImage(string url) { yield break; }
	}

	public class NativeAdHandler : MonoBehaviour { }

	public class AdChoices : MonoBehaviour
	{
		public void SetNativeAd(NativeAd nativeAd) { }
	}
}

namespace AudienceNetwork.Utility
{
	public static class AdUtility
	{
		public static double convert(double deviceSize) { return deviceSize; }
	}
}
