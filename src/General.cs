using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
using AudienceNetwork.Utility;
using GoogleMobileAds.Api;
using System;
using System.IO;
using System.Text;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class General : MonoBehaviour
{
	private static General instance = null;


	[HeaderAttribute("Banner ixredor:")]
	public GameObject banner;
	public int _banner_height;



	public GameObject noInternetPanel;

	[HeaderAttribute("Banner GG vs FB:")]
	public string _banner_pos = "bottom";




	private AdView adView;
	private AudienceNetwork.AdSize adSize;
	private double _height;
	private double banner_pos = 50;
	//admob
	BannerView bannerView;
	private GoogleMobileAds.Api.AdPosition adPos = GoogleMobileAds.Api.AdPosition.Bottom;
	private GoogleMobileAds.Api.AdSize adSizeGG = GoogleMobileAds.Api.AdSize.SmartBanner;

	[HeaderAttribute("ID SETTING:")]
	//release code
	public string _appid = "altp";
	public static string BaseURL = "http://ads-config.example:8888";
	public static int FB_pro = 0;
	public static int GG_pro = 0;
	public static int GM_pro = 0;

	public static bool show_popup = false;
	private float Timer;

	private string[] ws_urls = new string[5];

	public static List<AppData> listApp = new List<AppData>();

	private Sprite imageBanner;

	public static int idx_ad = 0;
	public static int weightTotal = 0;
	public static int fbe_value;
	public static int fbe_time;
	public static int totalPercent = 0;
	public static int[] weights = new int[3];


	public static string FB_banner;
	public static string FB_popup;
	public static string FB_native;
	public static string FB_video;
	public static string GG_banner;
	public static string GG_popup;
	public static string GG_video;
	public static string fbe_key;

	//catchError
	bool _bannerSuccess = false;

	//list service
	public static string[] s_config = new string[] { "/adsservice-0.0.1-SNAPSHOT/getads/config", "/eco/adscfg" };
	public static string[] s_moreall = new string[] { "/adsservice-0.0.1-SNAPSHOT/getads/ixredor", "/eco/morecfg" };
	public static string[] s_signin = new string[] { "/leader_board_record-1.0/v0.3/account/facebook/signin", "/eco/pushfb" };
	public static string[] s_record = new string[] { "/leader_board_record-1.0/v0.3/score", "/eco/pushrecord" };
	public static string[] s_form = new string[] { "/leader_board_form-1.0/v0.3/score", "/eco/pushscore" };
	public static string[] s_topscore = new string[] { "/leader_board_record-1.0/v0.3/score/topscore/v2", "/eco/pull" };



	public static string getServiceConfig()
	{
		if (General.BaseURL.Contains("ads-config.example"))
			return General.s_config[0];
		return General.s_config[1];
	}
	public static string getServiceMoreall()
	{
		if (General.BaseURL.Contains("ads-config.example"))
			return General.s_moreall[0];
		return General.s_moreall[1];
	}
	public static string getServiceSignin()
	{
		if (General.BaseURL.Contains("ads-config.example"))
			return General.s_signin[0];
		return General.s_signin[1];
	}
	public static string getServiceTopscore()
	{
		if (General.BaseURL.Contains("ads-config.example"))
			return General.s_topscore[0];
		return General.s_topscore[1];
	}
	public static string getServiceRecord()
	{
		if (General.BaseURL.Contains("ads-config.example"))
			return General.s_record[0];
		return General.s_record[1];
	}

	void GetWebSettingUrls()
	{
		ws_urls[0] = "https://cfg1.example/cfg/";
		ws_urls[1] = "https://cfg2.example/cfg/";
		ws_urls[2] = "https://cfg3.example/cfg/";
		ws_urls[3] = "https://cfg4.example/cfg/";
		ws_urls[4] = "https://raw.githubusercontent.com/example-user/cf/master/my";
		GetServerPort(0);
	}

	IEnumerator WaitForGetServerPort(WWW request, int i)
	{
		yield return request;
		if (request.error == null)
		{
			var json = JSON.Parse(request.text);
			if (!string.IsNullOrEmpty(json["s"]) && !string.IsNullOrEmpty(json["p"]))
			{
				PlayerPrefs.SetString("BaseURL", "http://" + json["s"] + ":" + json["p"]);
			}
		}
		else
		{
			//check backup
			GetServerPort(i + 1);
		}
	}

	void GetServerPort(int i)
	{
		if (i < ws_urls.Length)
		{
			StartCoroutine(WaitForGetServerPort(new WWW(ws_urls[i]), i));
		}
	}

	void SetWeighted()
	{
		weights = new int[3];
		weights[0] = FB_pro;
		weights[1] = GG_pro;
		weights[2] = GM_pro;
		weightTotal = 0;
		foreach (int i in weights)
		{
			weightTotal += i;
		}
	}
	public static int RandomWeighted()
	{
		int total = 0;
		int ran = UnityEngine.Random.Range(0, weightTotal);
		int idx = 0;
		for(idx=0; idx < weights.Length; idx++)
		{
			total += weights[idx];
			if (total > ran)
			{
				break;
			}
		}
		return idx;
	}

	void Awake()
	{
		LocalSettings();
	}

	void LocalSettings()
	{
		BaseURL = PlayerPrefs.GetString("BaseURL", "http://ads-config.example:8888");
		FB_banner = PlayerPrefs.GetString("FB_banner", string.Empty);
		FB_popup = PlayerPrefs.GetString("FB_popup", string.Empty);
		FB_native = PlayerPrefs.GetString("FB_native", string.Empty);
		FB_video = PlayerPrefs.GetString("FB_video", string.Empty);
		GG_banner = PlayerPrefs.GetString("GG_banner", string.Empty);
		GG_popup = PlayerPrefs.GetString("GG_popup", string.Empty);
		GG_video = PlayerPrefs.GetString("GG_video", string.Empty);

		FB_pro = PlayerPrefs.GetInt("FB_pro", 45);
		GG_pro = PlayerPrefs.GetInt("GG_pro", 45);
		GM_pro = PlayerPrefs.GetInt("GM_pro", 10);
	}

	void SaveSettings()
	{
		if(!string.IsNullOrEmpty(FB_banner))
			PlayerPrefs.SetString("FB_banner", FB_banner);
		if(!string.IsNullOrEmpty(FB_popup))
			PlayerPrefs.SetString("FB_popup", FB_popup);
		if (!string.IsNullOrEmpty(FB_native))
			PlayerPrefs.SetString("FB_native", FB_native);
		if (!string.IsNullOrEmpty(GG_banner))
			PlayerPrefs.SetString("GG_banner", GG_banner);
		if (!string.IsNullOrEmpty(GG_popup))
			PlayerPrefs.SetString("GG_popup", GG_popup);
		if (!string.IsNullOrEmpty(FB_video))
			PlayerPrefs.SetString("FB_video", FB_video);
		if (!string.IsNullOrEmpty(GG_video))
			PlayerPrefs.SetString("GG_video", GG_video);

		PlayerPrefs.SetInt("FB_pro", FB_pro);
		PlayerPrefs.SetInt("GG_pro", GG_pro);
		PlayerPrefs.SetInt("GM_pro", GM_pro);
	}

	void Start()
	{
		Timer = 30 * 60;//30 minute
		GetConfigServer();
		GetWebSettingUrls();
		GetMoreGames();
		InitBannerSetting();

		#if UNITY_ANDROID
		 
		string appId = "YOUR_ADMOB_APP_ID";
		#elif UNITY_IPHONE
		string appId = "ca-app-pub-3940256099942544~1458002511"; 
		#else
		  string appId = "unexpected_platform";
		#endif

		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(appId);

		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (pause == false)
		{
			var delta = Time.realtimeSinceStartup - Timer;
			if (delta > 0)
			{
				LocalSettings();
				GetConfigServer();
				GetMoreGames();
				Timer += (30 * 60);
			}
		}
	}

	void GetConfigServer()
	{
		var jsons = new JSONClass()
		{
			{ "appid", _appid },
			{ "did", SystemInfo.deviceUniqueIdentifier}
		};
		jsons["os"] = "android";
		WWW request = BuildRequest(BaseURL + getServiceConfig(),jsons.ToString());
		StartCoroutine(WaitForGetConfig(request));
	}

	WWW BuildRequest(string url, string jsonsString)
	{
		var encoding = new System.Text.UTF8Encoding();
		var headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		return new WWW(url, encoding.GetBytes(jsonsString), headers);
	}

	IEnumerator WaitForGetConfig(WWW request)
	{
		yield return request;
		if (request.error == null)
		{
			var json = JSON.Parse(request.text);
			if (!string.IsNullOrEmpty(json["config"]["fbe"]["key"]))
			{
				fbe_key = json["config"]["fbe"]["key"];
				fbe_value = json["config"]["fbe"]["value"].AsInt;
				fbe_time = json["config"]["fbe"]["time"].AsInt;
				if (!string.IsNullOrEmpty(fbe_key))
				{
					if (PlayerPrefs.GetString("fbe_key", string.Empty) != fbe_key)
					{
						PlayerPrefs.SetString("fbe_key", fbe_key);
						if (PlayerPrefs.GetInt("fbe_time", 0) != fbe_time)
						{
							GameObject.FindObjectOfType<AECanvas>().AnalyticsCustomEvent();
						}
					}
				}
			}
			//GG
			GG_banner = json["config"]["admodID_banner"];
			GG_popup = json["config"]["admodID_popup"];

			if (!string.IsNullOrEmpty(json["config"]["android_ads_enable"]["show_popup"]))
			{
				show_popup = (json["config"]["android_ads_enable"]["show_popup"].AsInt == 0) ? false : true;
				GameObject.FindObjectOfType<MenuController>().ShowMore(show_popup);
			}
			//force update attribute
			string forceUpdate = json["config"]["android_update"]["force_update"];
			//FB
			FB_banner = json["config"]["android_fb_id"]["banner"];
			FB_popup = json["config"]["android_fb_id"]["popup"];
			FB_native = json["config"]["android_fb_id"]["_native"];

			FB_video = json["config"]["reward"]["android"]["fb_video"];
			GG_video = json["config"]["reward"]["android"]["gg_video"];

			if (!string.IsNullOrEmpty(json["config"]["android_prob"]["android_fb_pro"]))
			{
				FB_pro = json["config"]["android_prob"]["android_fb_pro"].AsInt;
			}
			if (!string.IsNullOrEmpty(json["config"]["android_prob"]["android_gg_pro"]))
			{
				GG_pro = json["config"]["android_prob"]["android_gg_pro"].AsInt;
			}
			if (!string.IsNullOrEmpty(json["config"]["android_prob"]["android_gm_pro"]))
			{
				GM_pro = json["config"]["android_prob"]["android_gm_pro"].AsInt;
			}
			if (forceUpdate != "0")
			{
				string version = json["config"]["android_update"]["version"];
				string url = json["config"]["android_update"]["URL"];
				// Only a store page is offered as the update.
				if (Application.version != version && url != null && (url.StartsWith("market://details?id=") || url.StartsWith("https://play.google.com/store/apps/details?id=")))
				{
					OpenMessageUpdate(url);
				}
			}
			SaveSettings();
		}
		SetWeighted();

		GameObject.FindObjectOfType<UnitySytalinAd>().CreateNextAds();

		ShowBanner();
	}

	void OpenMessageUpdate(string url)
	{
		MNPopup popup = new MNPopup("Cập nhật", "Ứng dụng đã có phiên bản mới. Cập nhật ngay bây giờ.");
		popup.AddAction("Ok", () =>
		{
			Application.OpenURL(url);
		});
		popup.AddDismissListener(() =>
		{
			Debug.Log("dismiss listener");
		});
		popup.Show();
	}


	public void CheckInternet()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			noInternetPanel.SetActive(true);
		}
	}

    void OnDestroy()
    {
        if (this.adView)
        {
            this.adView.Dispose();
        }
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
        Debug.Log("AdViewTest was destroyed!");
    }

	void InitBannerSetting()
	{
		_height = AudienceNetwork.Utility.AdUtility.convert(Screen.height);
		if (_banner_height == 50)
		{
			adSizeGG = GoogleMobileAds.Api.AdSize.SmartBanner;
		}
		else if (_banner_height == 90)
		{
			adSize = AudienceNetwork.AdSize.BANNER_HEIGHT_90;
			adSizeGG = GoogleMobileAds.Api.AdSize.Leaderboard;
			banner_pos = 90;
		}
		else if (_banner_height == 250)
		{
			adSize = AudienceNetwork.AdSize.RECTANGLE_HEIGHT_250;
			adSizeGG = GoogleMobileAds.Api.AdSize.MediumRectangle;
			banner_pos = 250;
		}

		//Position
		if (_banner_pos == "top")
		{
			adPos = GoogleMobileAds.Api.AdPosition.Top;
			banner_pos = _height;
		}
		banner.transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(() =>
		{
			CloseBanner5play();
		});
	}

	void RequestBannerGG()
	{
		if (!string.IsNullOrEmpty(GG_banner))
		{
			CloseBanner();
			bannerView = new BannerView(GG_banner, adSizeGG, adPos);

			// Load a banner ad
			AdRequest request = new AdRequest.Builder()
				.Build();
			// Called when an ad request failed to load.

			this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;

			bannerView.LoadAd(request);
			bannerView.Show();
		}
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{

	}

	void DestroyBannerGG()
	{
		bannerView.Destroy();
	}

	void CloseBanner5play()
	{
		banner.SetActive(false);
		banner.GetComponent<Button>().onClick.RemoveAllListeners();
		GetBannerAd();
	}

	void ShowBannerFB()
	{
		if (!this.adView && !string.IsNullOrEmpty(FB_banner))
		{
			this.adView = new AdView(FB_banner, this.adSize);
			this.adView.Register(this.gameObject);
			this.adView.AdViewDidLoad = (delegate ()
			{
				Debug.Log("Ad view loaded.");
				_height = AudienceNetwork.Utility.AdUtility.convert(Screen.height);
				if (_banner_pos == "top")
				{
					this.adView.Show(AudienceNetwork.AdPosition.TOP);
				}
				else
				{
					this.adView.Show(AudienceNetwork.AdPosition.BOTTOM);
				}
			});
			this.adView.AdViewDidFailWithError = (delegate (string error)
			{
				Debug.Log("Ad view failed to load with error: " + error);
				RequestBannerGG();
			});
			this.adView.AdViewWillLogImpression = (delegate ()
			{
				Debug.Log("Ad view logged impression.");
			});
			this.adView.AdViewDidClick = (delegate ()
			{
				Debug.Log("Ad view clicked.");
			});
			this.adView.LoadAd();
		}
	}

	//--Function---
	public void CloseBanner()
	{
		if (bannerView != null)
		{
			DestroyBannerGG();
			bannerView = null;
		}
	}

	public static int GetIndexGM()
	{
		int per = UnityEngine.Random.Range(0, totalPercent);
		int all = 0;
		for (int i = 0; i < listApp.Count; i++)
		{
			all += listApp[i].percent;
			if (per < all)
			{
				return i;
			}
		}
		return 0;
	}
	
	void GetBannerAd()
	{
		var idx_gm = GetIndexGM();
		if (idx_gm < listApp.Count)
		{
			var app = listApp[idx_gm];
			if (banner)
			{
				banner.GetComponent<Button>().onClick.RemoveAllListeners();
				banner.GetComponent<Button>().onClick.AddListener(() =>
				{
					Application.OpenURL(app.store_url);
				});
			}

			WWW www = new WWW(listApp[idx_gm].banner);
			StartCoroutine(WaitForGetImageBanner(www));
		}
	}

	IEnumerator WaitForGetImageBanner(WWW www)
	{
		yield return www;
		_bannerSuccess = false;
		if (www.error == null)
		{
			try
			{
				// Each read of www.texture makes a new texture, so it is read once; the last banner is freed.
				Texture2D texture = www.texture;
				if (imageBanner)
				{
					Destroy(imageBanner.texture);
					Destroy(imageBanner);
				}
				imageBanner = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				banner.GetComponent<Image>().sprite = imageBanner;
				_bannerSuccess = true;
			}
			catch (Exception)
			{

			}
		}
	}

	public void ShowBanner()
	{
		RequestBannerGG();
	}

	public void GetMoreGames()
	{
		var jsons = new JSONClass()
		{
			{ "appid", _appid },
			{ "did", SystemInfo.deviceUniqueIdentifier},
			{ "event", "more_all"}
		};
		jsons["os"] = "android";
		WWW request = BuildRequest(BaseURL + getServiceMoreall(), jsons.ToString());
		StartCoroutine(WaitForGet5playMoreGames(request));
	}

	IEnumerator WaitForGet5playMoreGames(WWW request)
	{
		yield return request;
		if (request.error == null)
		{
			var dict = JSON.Parse(request.text);
			listApp = new List<AppData>();
			totalPercent = 0;
			for (int i = 0; i < dict.Count; i++)
			{
				string storeId = dict[i]["store_id"];
				if (!string.IsNullOrEmpty(storeId))
				{
					if (!StaticInterop.CheckInstalled(storeId))
					{
						AppData appData = new AppData(dict[i]);
						listApp.Add(appData);
						totalPercent += appData.percent;
						PostInstalls(storeId,false);
					}
					else
					{
						PostInstalls(storeId, true);
					}
				}
			}
		}
		else
		{
			print(request.error);
		}
	}

	public void PostInstalls(string app,bool isInstall)
	{
		var jsons = new JSONClass()
		{
			{ "appid", _appid },
			{ "did", SystemInfo.deviceUniqueIdentifier},
			{ "app", app}
		};
		jsons["install"].AsBool = isInstall;
		jsons["os"] = "android";
		WWW request = BuildRequest(BaseURL + "/eco/check", jsons.ToString());
		StartCoroutine(WaitForPostInstalls(request));
	}

	IEnumerator WaitForPostInstalls(WWW request)
	{
		yield return request;
		if (request.error == null)
		{
			print(request.text);
		}
		else
		{
			print(request.error);
		}
	}
}
