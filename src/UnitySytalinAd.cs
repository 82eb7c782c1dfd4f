/*
 * Picks one ad source per cycle and shows it on request: an Audience Network native ad or
 * interstitial (idx_ads 0), a Google Mobile Ads interstitial (1), or an in-house promotion popup
 * (2) whose image is downloaded for the app chosen by General.GetIndexGM. CreateNextAds starts
 * each cycle from a weighted random pick. Load failures move idx_ads along a fallback chain,
 * Audience Network to Google to popup, so ShowNativeAd reads whatever source the requests last
 * settled on. Closing the native panel, the popup or a Google interstitial starts the next cycle.
 * OnGUI copies the native ad's downloaded images into the UI as they arrive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using AudienceNetwork;
using GoogleMobileAds.Api;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]

public class UnitySytalinAd : MonoBehaviour
{
    //ixredor
    [Header("Native ixredor:")]
    public GameObject native_ixredor;

    //fb ad
    [Header("Native FB:")]
    public GameObject native_fb;
    public GameObject panel_fb;
    /// <summary>
    /// Sprite of the current popup image, kept so its sprite and texture can be destroyed when the
    /// next image replaces it.
    /// </summary>
    private Sprite image;
    private Image _nativeAdIcon;
    private Image _nativeAdCover;
    private Sprite _iconCache;
    private Sprite _coverCache;

    private bool _loadCoverImage;
    private bool _loadIconImage;
    private bool _load5playImage;

    private NativeAd nativeAd;
    private InterstitialAd interstitial;
    private AudienceNetwork.InterstitialAd interstitialAd;
    /// <summary>
    /// Source ShowNativeAd uses: 0 Audience Network, 1 Google, 2 popup; set by CreateNextAds and
    /// rewritten by the failure callbacks and GetPopupAd.
    /// </summary>
    private int idx_ads;
    /// <summary>
    /// True only between an Audience Network interstitial loading and being shown; each new request
    /// clears it.
    /// </summary>
    private bool isLoaded = false;

    private GameObject callToActionButton;
    private GameObject callToAction;
    private GameObject titleLabel;
    private GameObject socialContext;
    private GameObject coverImage;
    private GameObject iconImage;

    [Header("Ad Choices:")]
    [SerializeField]
    private AdChoices adChoices;
    /// <summary>
    /// Index into General.listApp of the promoted app; the impression event reads it, and the click
    /// handler captures the app at it.
    /// </summary>
    private int indexGM = 0;

    /// <summary>
    /// Child objects are found by name once here, so the hierarchy must contain these names or Find
    /// returns null and the .gameObject access throws. The first cycle starts only after this
    /// wiring, because CreateNativeAd registers these buttons.
    /// </summary>
    void Start()
    {
        if (native_ixredor != null)
        {
            // The child named Button closes the popup, which also starts the next ad cycle.
            native_ixredor.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => { ClosePopup5play(); });
          
        }
        if (native_fb != null)
        {
            callToActionButton = native_fb.transform.Find("CallToActionButton").gameObject;
            callToAction = callToActionButton.transform.Find("CallToAction").gameObject;
            titleLabel = native_fb.transform.Find("TitleLabel").gameObject;
            socialContext = native_fb.transform.Find("SocialContextLabel").gameObject;
            native_fb.transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(() => { CloseNativeAd(); });

            coverImage = native_fb.transform.Find("CoverImage").gameObject;
            iconImage = native_fb.transform.Find("IconImage").gameObject;
        }

        CreateNextAds();
    }

    public void CreateNextAds()
    {
        // A result of 2 makes no network ad request here and relies on GetPopupAd below.
        idx_ads = General.RandomWeighted();
        if (idx_ads == 0)
        {
            CreateNativeAd();
        }
        else if (idx_ads == 1)
        {
            RequestInterstitialGG();
        }

        // The popup image is fetched every cycle, whatever was picked, so the popup can stand in
        // when a Google interstitial is not ready.
        if (native_ixredor != null)
        {
            GetPopupAd();
        }
    }
         
    void OnDestroy()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
            nativeAd = null;
        }

        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        if (interstitialAd)
        {
            interstitialAd.Dispose();
        }

        Debug.Log("NativeAdTest was destroyed!");
    }

    /// <summary>
    /// OnGUI can run several times per frame, so these assignments repeat; the null checks skip
    /// images the coroutines started in NativeAdDidLoad have not filled yet.
    /// </summary>
    void OnGUI()
    {
        if (nativeAd != null && nativeAd.CoverImage != null)
        {
            coverImage.GetComponent<Image>().sprite = nativeAd.CoverImage;
        }

        if (nativeAd != null && nativeAd.IconImage != null)
        {
            iconImage.GetComponent<Image>().sprite = nativeAd.IconImage;
        }

        if (nativeAd != null && nativeAd.AdChoicesImage != null)
        {
            adChoices.SetNativeAd(nativeAd);
        }
    }

    /// <summary>
    /// Example: after a native failure and then a Google failure idx_ads is 2, so the popup shows
    /// if its image loaded and General.show_popup is set; otherwise ShowInterstitialGG runs, which
    /// starts a new cycle when nothing is ready.
    /// </summary>
    public void ShowNativeAd()
    {
        switch (idx_ads)
        {
            //show GG
            case 1:
                ShowInterstitialGG();
                break;

            //show FB
            case 0:
                // With the native preference on, the panel is shown and stays until CloseNativeAd;
                // otherwise the Audience Network interstitial is used.
                if (isShowNative())
                {
                    panel_fb.SetActive(true);
                }
                else
                {
                    ShowInterstitialFB();
                }
                break;

            //show ixredor
            case 2:
                if (_load5playImage && General.show_popup)
                {
                    ShowPopup5play();
                }
                else
                {
                    ShowInterstitialGG();
                }
                break;
        }
    }

    bool isShowNative()
    {
        // A missing key reads as "0", so native ads are the default; any other stored value
        // switches to the interstitial.
        return PlayerPrefs.GetString("altp_show_native", "0") == "0";
    }

    void ShowInterstitialFB()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            // Cleared on show so the same interstitial is not shown twice.
            isLoaded = false;
        }
    }

    /// <summary>
    /// isFirst is passed on from CreateNativeAd: as there, a failure after Google has failed settles
    /// on the popup (2).
    /// </summary>
    void RequestInterstitialFB(bool isFirst = true)
    {
        isLoaded = false;
        if (!string.IsNullOrEmpty(General.FB_popup))
        {
            // The previous interstitial is disposed before replacement, so only one is held at a
            // time.
            if (interstitialAd)
            {
                interstitialAd.Dispose();
            }
            interstitialAd = new AudienceNetwork.InterstitialAd(General.FB_popup);

            interstitialAd.Register(gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            interstitialAd.InterstitialAdDidLoad = delegate ()
            {
                Debug.Log("Interstitial ad loaded.");
                isLoaded = true;
            };

            interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
            {
                Debug.Log("Interstitial ad failed to load with error: " + error);
                if (isFirst)
                {
                    idx_ads = 1;
                    RequestInterstitialGG();
                }
                else
                {
                    idx_ads = 2;
                }
            };

            interstitialAd.InterstitialAdWillLogImpression = delegate ()
            {
                Debug.Log("Interstitial ad logged impression.");
            };

            interstitialAd.InterstitialAdDidClick = delegate ()
            {
                Debug.Log("Interstitial ad clicked.");
            };

            // Initiate load
            interstitialAd.LoadAd();
        }
        else
        {
            if (isFirst)
            {
                idx_ads = 1;
                RequestInterstitialGG();
            }
            else
            {
                idx_ads = 2;
            }
        }
    }

    /// <summary>
    /// Cuts text to length characters, then back to the last space inside the cut so no word is
    /// split, and appends "..."; e.g. "Hello wonderful world" with length 10 cuts to "Hello wond",
    /// trims to "Hello" and returns "Hello...". With no space after index 0 the hard cut is kept;
    /// text no longer than length is returned unchanged.
    /// </summary>
    string TextEllipsis(string text, int length)
    {
        if (text.Length > length)
        {
            text = text.Substring(0, length);
            int lastSpace = text.LastIndexOf(' ');
            if (lastSpace > 0)
            {
                text = text.Substring(0, lastSpace);
            }
            text = text + "...";
        }

        return text;
    }

    void CreateNativeAd(bool isFirst = true)
    {
        // When the native preference is off, the interstitial takes this path with the same
        // isFirst, so the fallback chain stays the same.
        if (!isShowNative())
        {
            RequestInterstitialFB(isFirst);
            return;
        }

        if (!string.IsNullOrEmpty(General.FB_native))
        {
            // A native ad already held is kept rather than replaced; only CloseNativeAd and the
            // failure callback clear it.
            if (!nativeAd)
            {
                nativeAd = new NativeAd(General.FB_native);

                // Taps on these five buttons count as ad clicks, so all of them must have been
                // found in Start.
                nativeAd.RegisterGameObjectForImpression(
                    gameObject,
                    new Button[] { callToActionButton.GetComponent<Button>(),
                        coverImage.GetComponent<Button>(), iconImage.GetComponent<Button>(), titleLabel.GetComponent<Button>(),
                        socialContext.GetComponent<Button>() });

                nativeAd.NativeAdDidLoad = delegate ()
                {
                    // Images download asynchronously; OnGUI moves them into the Image components
                    // once they are set.
                    StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
                    StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
                    StartCoroutine(nativeAd.LoadAdChoicesImage(nativeAd.AdChoicesImageURL));

                    string text = nativeAd.Title;
                    // Titles over 28 characters are trimmed at a word break to fit the label.
                    text = TextEllipsis(text, 28);
                    titleLabel.GetComponent<Text>().text = text;

                    socialContext.GetComponent<Text>().text = nativeAd.Body;

                    callToAction.GetComponent<Text>().text = nativeAd.CallToAction;
                };

                nativeAd.NativeAdDidFailWithError = delegate (string error)
                {
                    Debug.Log("Native ad failed to load with error: " + error);
                    // A first failure moves to Google; a failure reached after Google has failed
                    // (isFirst false) ends on the popup.
                    if (isFirst)
                    {
                        idx_ads = 1;
                        RequestInterstitialGG();
                    }
                    else
                    {
                        idx_ads = 2;
                    }
                    // Released and cleared so the next CreateNativeAd builds a fresh ad.
                    nativeAd.Dispose();
                    Destroy(gameObject.GetComponent<NativeAdHandler>());
                    nativeAd = null;
                };

                nativeAd.NativeAdWillLogImpression = delegate ()
                {
                    Debug.Log("Native ad logged impression.");
                };

                nativeAd.NativeAdDidClick = delegate ()
                {
                    Debug.Log("Native ad clicked.");
                    // A click closes the panel and starts the next cycle.
                    CloseNativeAd();
                };

                // Initiate load
                nativeAd.LoadAd();
            }
        }
        else
        {
            // A missing native placement id counts as a failure and follows the same fallback.
            if (isFirst)
            {
                idx_ads = 1;
                RequestInterstitialGG();
            }
            else
            {
                idx_ads = 2;
            }
        }
    }

    /// <summary>
    /// Removes the ad and its handler component, then starts a new cycle one frame later.
    /// </summary>
    void CloseNativeAd()
    {
        panel_fb.SetActive(false);
        if (nativeAd)
        {
            nativeAd.Dispose();
            nativeAd = null;
        }

        Destroy(gameObject.GetComponent<NativeAdHandler>());
        StartCoroutine(CreateNewNativeAd());
    }

    /************ixredor************************/
    IEnumerator CreateNewNativeAd()
    {
        // Object.Destroy is deferred to the end of the frame, so waiting lets the old handler
        // component go before a new native ad registers this object.
        yield return new WaitForEndOfFrame();

        CreateNextAds();
    }

    void GetPopupAd()
    {
        indexGM = General.GetIndexGM();
        // If the index is out of range there is no app to promote, so a popup pick (2) falls back
        // to the native ad; a pick of 0 or 1 keeps the request already made for it.
        if (indexGM < General.listApp.Count)
        {
            AppData app = General.listApp[indexGM];
            if (native_ixredor)
            {
                // Listeners are cleared first because this runs every cycle; without it, one click
                // would open stores and log clicks once per earlier cycle.
                native_ixredor.GetComponent<Button>().onClick.RemoveAllListeners();
                //click popup
                native_ixredor.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // app is captured when the listener is added, so a click opens the store page
                    // of the app chosen in that cycle.
                    Application.OpenURL(app.store_url);
                    FindObjectOfType<AECanvas>().AnalyticsClicksEvent(app.install_id, "P1");
                });
                native_ixredor.GetComponent<Button>().onClick.AddListener(() => { ClosePopup5play(); });
            }

            // Landscape screens get the horizontal image; equal width and height count as
            // portrait.
            if (Screen.width > Screen.height)
            {
                WWW imageRequest = new WWW(General.listApp[indexGM].popup_horizontal);
                StartCoroutine(WaitForGetImage(imageRequest));
            }
            else
            {
                WWW imageRequest = new WWW(General.listApp[indexGM].popup_vertical);
                StartCoroutine(WaitForGetImage(imageRequest));
            }
        }
        else if (idx_ads == 2)
        {
            idx_ads = 0;
            CreateNativeAd();
        }
    }

    /// <summary>
    /// Passing a body makes WWW send a POST with these headers and the JSON text encoded as UTF-8.
    /// </summary>
    WWW BuildRequest(string url, string jsonsString)
    {
        UTF8Encoding encoding = new UTF8Encoding();

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");

        return new WWW(url, encoding.GetBytes(jsonsString), headers);
    }

    IEnumerator WaitForGetImage(WWW www)
    {
        // Cleared before the download so callers don't offer the popup while a new image is
        // loading.
        _load5playImage = false;
        yield return www;
        // A failed download keeps the flag false, so the popup is not offered this cycle.
        if (www.error == null)
        {
            try
            {
                // Any exception while building the sprite leaves the flag false. Each read of
                // www.texture makes a new texture, so it is read once; the last image is freed.
                Texture2D texture = www.texture;
                if (image)
                {
                    Destroy(image.texture);
                    Destroy(image);
                }
                image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                native_ixredor.GetComponent<Image>().sprite = image;
                _load5playImage = true;
            }
            catch (Exception)
            {

            }
        }
        // Disposed on every path, success or not, after the texture has been read.
        www.Dispose();
    }

    void ClosePopup5play()
    {
        // Hiding the popup also starts the next cycle, which fetches a new image.
        native_ixredor.SetActive(false);
        CreateNextAds();
    }

    public void ShowPopup5play()
    {
        native_ixredor.SetActive(true);
        FindObjectOfType<AECanvas>().AnalyticsImpressionsEvent(General.listApp[indexGM].install_id, "P1");
    }

    /**********GG Ad***************/
    void ShowInterstitialGG()
    {
        // A ready Google interstitial comes first; the popup is the fallback when its image loaded
        // and General.show_popup allows it.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            return;
        }
        else
        {
            if (_load5playImage && General.show_popup)
            {
                ShowPopup5play();
                return;
            }
        }

        // Runs when nothing was shown. A shown ad prepares the next when it closes, so the next
        // request does not replace the one on screen.
        CreateNextAds();
    }

    void RequestInterstitialGG()
    {
        // Without a Google id, the native path is tried with isFirst false, so its failure ends on
        // the popup.
        if (!string.IsNullOrEmpty(General.GG_popup))
        {
            if (interstitial != null)
            {
                interstitial.Destroy();
            }

            interstitial = new InterstitialAd(General.GG_popup);
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
        else
        {
            idx_ads = 0;
            CreateNativeAd(false);
        }
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // Audience Network is tried once more, and its failure sets idx_ads to 2. Example: pick 1,
        // Google fails, native fails, and ShowNativeAd then takes case 2.
        idx_ads = 0;
        CreateNativeAd(false);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
        // Starts the next cycle once the user dismisses the interstitial.
        CreateNextAds();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }    
}
