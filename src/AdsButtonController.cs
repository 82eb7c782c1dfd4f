/*
 * Shows one promoted app (name and icon), chosen by weighted random, and opens its store page when
 * clicked. Awake first restores the app list saved in PlayerPrefs, then posts a config request. A
 * successful response rebuilds the list from the apps that are not installed, saves it for the
 * next start, and may replace the shared policy URL. SetInfo picks the shown index and starts the
 * icon download; each click opens the current app and picks again. listApp, totalPercent and index
 * are shared by all these steps.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class AdsButtonController : MonoBehaviour
{
	    /// <summary>
	    /// Sum of Percent over listApp and the exclusive upper bound of the roll in GetAppIndex, so
	    /// it must be reset whenever the list is rebuilt.
	    /// </summary>
	    private int totalPercent = 0;
		/// <summary>
		/// Shared by every instance; OnClickPolicyButton opens it, and a non-empty policyUrl in the
		/// server config overwrites it.
		/// </summary>
		public static string policyUrl = "http://publisher.example/policy/policy.html";
	    public Text AppNameText;
	    public Image AppIconImage;
	    /// <summary>
	    /// Position in listApp of the app on screen, replaced on each SetInfo and read again by the
	    /// click handlers and DownloadAvatar.
	    /// </summary>
	    int index = 0;
	   
	    string _appID = "incentive_config";
	

	    private List<AppInfo> listApp = new List<AppInfo>();
	    private Sprite _avatar;

	    void Awake()
	    {
			LoadIncentiveData();
			GetConfigServer();
	    }

	    void LoadIncentiveData()
	    {
	        // The saved value is a JSON object whose keys are positions in the server array, such
	        // as {"0":{...},"2":{...}}; data[i] reads its entries in order.
	        string incentiveStr = PlayerPrefs.GetString("IncentiveAds",string.Empty);
	        if (!string.IsNullOrEmpty(incentiveStr))
	        {
	            JSONNode data = JSON.Parse(incentiveStr);
	            int len = data.Count;
	            for (int i = 0; i < len; i++)
	            {
	                AppInfo app = new AppInfo(data[i]);
	                listApp.Add(app);
	                totalPercent += app.Percent;
	            }
	        }
	    }

	    void SetInfo()
	    {
	        // With an empty list GetAppIndex returns 0, which fails the check below, so the name
	        // and icon stay as they were.
	        index = GetAppIndex();

	        if (index < listApp.Count)
	        {
	            AppNameText.text = listApp[index].Name;
	            // The download finishes later, and DownloadAvatar reads index at that point, not
	            // the value picked here.
	            StartCoroutine(DownloadAvatar(listApp[index].IconUrl));
	        }

	    }

	

	    public void OnlineButtonClick()
	    {
			// Logs a click for the current app, opens its store page, then picks another app. With an
			// empty list there is nothing to open.
			if (index < listApp.Count)
			{
				FindObjectOfType<AECanvas>().AnalyticsClicksEvent(listApp[index].UrlScheme,"R");
				Application.OpenURL(listApp[index].StoreUrl);
			}
	        SetInfo();
	    }

	   

	    void GetConfigServer()
	    {
	        // Request
	        JSONClass paramsJsonClass = new JSONClass();
	        paramsJsonClass.Add("appid", _appID);
	        paramsJsonClass.Add("did", SystemInfo.deviceUniqueIdentifier);
	        paramsJsonClass["os"] = "android";
	        // BuildRequest sends the parameters as a JSON body to the address built from General.
	        WWW request = BuildRequest(General.BaseURL + General.getServiceConfig(), paramsJsonClass.ToString());
	        StartCoroutine(WaitForGetConfig(request));
	    }

	    IEnumerator WaitForGetConfig(WWW request)
	    {
	        // wait until the download is done
	        yield return request;

	        // check for errors
	        if (request.error == null)
	        {
	            JSONNode response = JSON.Parse(request.text);
	            JSONArray jarray = new JSONArray();
	            // Only a successful response rebuilds the list; after an error the list cached in
	            // Awake stays in use.
	            listApp = new List<AppInfo>();
	            totalPercent = 0;
	            // The saved string is built by hand, keyed by position in the server array. For
	            // example, if apps 0 and 2 are not installed it becomes {"0":{...},"2":{...}}. The
	            // comma goes before every kept entry after the first, which is detected by
	            // listApp.Count.
	            string incentiveStr = "{";
	            int len = response["config"]["IncentiveAdvertising"]["Android"].Count;
	            for (int i = 0; i < len; i++)
	            {
	                AppInfo app = new AppInfo(response["config"]["IncentiveAdvertising"]["Android"][i]);
	                // UrlScheme is passed as the package name to check, so apps already on the
	                // device are never offered.
	                if (!StaticInterop.CheckInstalled(app.UrlScheme))
	                {
	                    if (listApp.Count > 0)
	                    {
	                        incentiveStr += ",";
	                    }
	                    incentiveStr += "\"" + i + "\":" + response["config"]["IncentiveAdvertising"]["Android"][i].ToString();
	                    listApp.Add(app);
	                    totalPercent += app.Percent;
	                }
	            }
	            
	            incentiveStr += "}";
	            // If every app is installed, "{}" is saved, and the next LoadIncentiveData reads
	            // an empty list.
	            PlayerPrefs.SetString("IncentiveAds",incentiveStr);
				if(!string.IsNullOrEmpty(response["config"]["policyUrl"]))
				{
					policyUrl = response["config"]["policyUrl"];
				}

	        }
	        else
	        {
	            print(request.error);
	        }
	        // This runs after both success and failure, so a failed request still shows a pick
	        // from the cached list.
	        SetInfo();
	    }

	    IEnumerator DownloadAvatar(string url)
	    {
	        WWW request = new WWW(url);
	        yield return request;

	        if (request.error == null)
	        {
	            // LoadImageIntoTexture resizes this 1x1 texture to the downloaded image, so the
	            // sprite rect below covers the whole icon.
	            Texture2D avaTexture = new Texture2D(1, 1);
	            request.LoadImageIntoTexture(avaTexture);
	            Sprite playerAvatar = Sprite.Create(avaTexture, new Rect(0, 0, avaTexture.width, avaTexture.height),
	                new Vector2(0.5f, 0.5f));
	            // The last downloaded icon is freed as this one replaces it.
	            if (_avatar)
	            {
	                Destroy(_avatar.texture);
	                Destroy(_avatar);
	            }
	            _avatar = playerAvatar;
	            AppIconImage.sprite = playerAvatar;
				// An impression is logged only once an icon is actually shown.
				FindObjectOfType<AECanvas>().AnalyticsImpressionsEvent(listApp[index].UrlScheme,"R");
	        }
	        // The request is released whether the download succeeded or failed.
	        request.Dispose();
	    }

	    WWW BuildRequest(string url, string jsonsString)
	    {
	        UTF8Encoding encoding = new UTF8Encoding();
	        Dictionary<string, string> headers = new Dictionary<string, string>()
	        {
	            {"Content-Type", "application/json"},
	        };
	        // Passing a body makes WWW send a POST carrying the JSON content-type header.
	        return new WWW(url, encoding.GetBytes(jsonsString), headers);
	    }

	    int GetAppIndex()
	    {
	        // Weighted pick. With weights 30 and 70 the roll is 0 to 99: below 30 picks 0, 30 to
	        // 99 picks 1. With no weight at all it falls back to 0.
	        int dice_number = Random.Range(0, totalPercent);
	        int total = 0;
	        for (int i = 0; i < listApp.Count; i++)
	        {
	            total += listApp[i].Percent;
	            if (dice_number < total)
	            {
	                return i;
	            }
	        }

	        // This is also reached with an empty list.
	        return 0;
	    }

	    public void OnClick()
	    {
	        // Same as OnlineButtonClick but without the click analytics.
	        if (index < listApp.Count)
	        {
	            Application.OpenURL(listApp[index].StoreUrl);
	        }
	        SetInfo();
	    }

		public void OnClickPolicyButton()
		{
			Application.OpenURL(policyUrl);
		}

}
