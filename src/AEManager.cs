/*
 * Drives a draggable on-screen button that opens a web view and credits a server-reported coin
 * amount to the player. Start computes the screen scale, snaps the button to an edge and takes the
 * scene's UniWebView. A press first requests a first-open idmax baseline if none is recorded, then
 * freezes play, pauses the timer and loads AE_URL with appid and clientid query parameters;
 * CloseButton reverses this. GetAEInfo posts the stored idmax to AE_INFO, adds the returned sum to
 * PlayerPrefs "player_xu", stores the new idmax and shows a popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Text;

public class AEManager : MonoBehaviour {

	public GameObject panel_webview;
	public Text textHeader;
	public Canvas canvas;

    /// <summary>
    /// Button size captured in Start; OnDrop offsets by half of it so the whole button stays on
    /// screen after snapping.
    /// </summary>
    Vector2 sizeDelta;

    /// <summary>
    /// Position left by the last snap or press; AEButton compares against it to decide whether a
    /// press should open the panel.
    /// </summary>
    Vector2 currentPos;

	/// <summary>
	/// True while the help header is shown and the web view hidden, so CloseButton goes back to the
	/// web view instead of closing the panel.
	/// </summary>
	bool isHelp;

	UniWebView _webview;

	void Start()
	{
        // Scale is the shorter screen side over the 800 reference; e.g. 1280x720 landscape gives
        // 720 / 800 = 0.9.
        if (Screen.width > Screen.height) {
			AEGlobals.SCREEN_RATE = Screen.height / AEGlobals.REF_RES_Y;
		} else {
			AEGlobals.SCREEN_RATE = Screen.width / AEGlobals.REF_RES_X;
		}
        
        // Must be read before OnDrop below, which uses it for the snap offset.
        sizeDelta = transform.GetComponent<RectTransform>().sizeDelta;

        OnDrop();

		// Uses the first UniWebView found in the scene, with a spinner while pages load and its
		// back-button handling turned off.
		_webview = FindObjectOfType<UniWebView>();
		_webview.SetShowSpinnerWhenLoading(true);
		_webview.backButtonEnable = false;
    }

    void SetTextHeader()
    {
        // Shows the persisted coin total followed by the " xu" suffix.
        textHeader.text = PlayerPrefs.GetInt("player_xu", 0) + " xu";
    }

    public void AEButton()
    {
        // Runs on every press but only sends a request while the first_open flag for this client
        // id is still unset.
        CheckFirstOpen();

        // When the button is not where the last snap or press left it, this press only records the
        // new position and opens nothing.
        if(currentPos.x != transform.position.x || currentPos.y != transform.position.y)
        {
            currentPos = transform.position;
            return;
        }

        // Both flags stay set until CloseButton clears them.
        PlaySceneController.Freeze = true;
        PlaySceneController.IsShowLayer = true;

		TimeController timerController = FindObjectOfType<TimeController> ();
		if (timerController) {
			timerController.PauseTimer ();
		}
      
        // Loads nothing while AE_URL is still empty; the freeze above still applies until
        // CloseButton.
        GetAEUrl();

        SetTextHeader();
    }

    void SetActiveAE(bool active)
    {
    }

    public void CheckAEButton()
    {
        // The reward itself is applied later, when WaitForGetAEInfo receives the reply.
        string clientId = getClientId();
        GetAEInfo(clientId);
		
    }


#region Event Button
    public void OnDrag()
    {
        // Places the button at the pointer; OnDrop later snaps it to an edge.
        transform.position = Input.mousePosition;
    }
    public void OnDrop()
    {
        Vector3 v3 = transform.position;
        // Snaps to the nearest edge: pick the quadrant, then compare distances to its two edges.
        // On an 800x600 screen, (100, 200) is bottom-left and 100 < 200, so it moves to
        // (sizeDelta.x / 2, 200); on equal distances the bottom or top edge wins in the left half.
        if (v3.x < Screen.width / 2)
        {
            // left side
            if (v3.y < Screen.height / 2)
            {
                // bottom side
                if (v3.x < v3.y)
                {
                    // left direction
                    transform.position = new Vector2(sizeDelta.x/2, v3.y);
                }
                else
                {
                    // bottom direction
                    transform.position = new Vector2(v3.x, sizeDelta.y / 2);
                }
            }
            else
            {
                // top side
                if (v3.x < Screen.height - v3.y)
                {
                    // left direction
                    transform.position = new Vector2(sizeDelta.x / 2, v3.y);
                }
                else
                {
                    // top direction
                    transform.position = new Vector2(v3.x, Screen.height - sizeDelta.y / 2);
                }
            }
        }
        else {
            // right side
            if (v3.y < Screen.height / 2)
            {
                // bottom side
                if (v3.y < Screen.width - v3.x)
                {
                    // bottom direction
                    transform.position = new Vector2(v3.x, sizeDelta.y / 2);
                }
                else
                {
                    // right direction
                    transform.position = new Vector2(Screen.width - sizeDelta.x / 2, v3.y);
                }
            }else
            {
                // top side
                if (Screen.width - v3.x < Screen.height - v3.y)
                {
                    // right direction
                    transform.position = new Vector2(Screen.width - sizeDelta.x / 2, v3.y);
                }
                else
                {
                    // top direction
                    transform.position = new Vector2(v3.x, Screen.height - sizeDelta.y / 2);
                }
            }
        }
        // Recording the snapped position lets the next AEButton call treat the button as unmoved.
        currentPos = transform.position;
    }
#endregion

#region AE 

    public void GetAEUrl()
    {
        if (!string.IsNullOrEmpty(AEGlobals.AE_URL))
        {
            // getURL adds the appid and clientid parameters; the panel is shown only when there is
            // a URL to load.
            _webview.Load(getURL(AEGlobals.AE_URL));
            panel_webview.SetActive(true);
        }
    }

    void GetAEInfoFirst(string uid)
    {
        // Same request as GetAEInfo, but the reply only seeds the stored idmax and no coins are
        // added.
        if (!string.IsNullOrEmpty(AEGlobals.AE_INFO))
        {
            var request = BuildRequest(getURL(AEGlobals.AE_INFO), JsonString(uid));
            StartCoroutine(WaitForGetAEInfoFirst(request, uid));
        }
    }

    IEnumerator WaitForGetAEInfoFirst(WWW request, string uid)
    {
        yield return request;
        // first_open is set only on a successful non-empty reply, so a failed attempt is repeated
        // on the next press.
        if (request.error == null && !string.IsNullOrEmpty(request.text))
        {
            PlayerPrefs.SetInt("first_open" + uid, 1);
            var result = JSON.Parse(request.text);

            int idmax = int.Parse(result["idmax"]);

            // The idmax stored under the client id key is the value JsonString sends in later
            // requests.
            PlayerPrefs.SetInt(uid, idmax);
        }
    }

    void CheckFirstOpen()
    {
        string clientId = getClientId();

        if (PlayerPrefs.GetInt("first_open" + clientId, 0) == 0)
        {
            GetAEInfoFirst(clientId);
        }
    }

    //Get balance AE and give to player
    public void GetAEInfo(string uid)
    {
        if (!string.IsNullOrEmpty(AEGlobals.AE_INFO))
        {
            var request = BuildRequest(getURL(AEGlobals.AE_INFO), JsonString(uid));
            StartCoroutine(WaitForGetAEInfo(request, uid));
        }
    }

    IEnumerator WaitForGetAEInfo(WWW request, string uid)
    {
        yield return request;
        // The reply carries sum, the coins to grant, and a new idmax that replaces the stored one.
        if ( request.error == null )
        {
            if (!string.IsNullOrEmpty(request.text))
            {
                var result = JSON.Parse(request.text);

                int sum = int.Parse(result["sum"]);
                int idmax = int.Parse(result["idmax"]);

                PlayerPrefs.SetInt(uid, idmax);

                if (AEGlobals.AE_TEST)
                {
                    // Test mode from server config replaces the amount with a fixed 2000.
                    sum = 2000;
                }

                string content = "Bạn được cộng " + sum + " xu vào tài khoản.\nChúc bạn chơi game vui vẻ.";

                // Adds to the persisted total; e.g. 500 stored and a sum of 120 gives 620.
                PlayerPrefs.SetInt("player_xu", PlayerPrefs.GetInt("player_xu") + sum);

                PlayerXuController xuController = FindObjectOfType<PlayerXuController>();

                if (xuController)
                {
                    // Refreshes the in-scene coin label held by the first child's TextMesh of the
                    // PlayerXuController, when one exists.
                    xuController.transform.GetChild(0).GetComponent<TextMesh>().text = PlayerPrefs.GetInt("player_xu") + " xu";
                }

                SetTextHeader();

                MNPopup popup = new MNPopup("Thông báo", content);
                popup.AddAction("Ok", () => {});

                popup.AddDismissListener(() =>
                {
                    Debug.Log("dismiss listener");
                });

                popup.Show();
            }
            else
            {
                // Empty reply: an error popup is shown and nothing is credited.
                MNPopup popup = new MNPopup("Thông báo", "Có lỗi xảy ra. Xin vui lòng thử lại");
                popup.AddAction("Ok", () => { });

                popup.AddDismissListener(() =>
                {
                    Debug.Log("dismiss listener");
                });

                popup.Show();
            }

        }else
        {
            // Network error: nothing is credited and the stored idmax is unchanged.
            Debug.Log ( "WaitForGetAEInfo FAILUE" );
            MNPopup popup = new MNPopup("Thông báo", "Có lỗi xảy ra. Xin vui lòng thử lại");
            popup.AddAction("Ok", () => {});

            popup.AddDismissListener(() =>
            {
                Debug.Log("dismiss listener");
            });

            popup.Show();
        }
    }

    WWW BuildRequest ( string url, string jsonsString )
    {
        UTF8Encoding encoding = new UTF8Encoding ();

        Dictionary <string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add ( "Content-Type", "application/json" );

        // Passing body bytes makes WWW send a POST with the JSON body.
        return new WWW ( url, encoding.GetBytes( jsonsString ), postHeader );
    }

    string JsonString ( string uid )
    {
        int idmax = PlayerPrefs.GetInt ( uid, 0);
        // Body is {"idmax":"N"}, where N is the idmax last stored for this uid or 0 if none; the
        // number is sent as a string.
        return new JSONClass () { { "idmax", idmax.ToString () } }.ToString ();
    }

    string GetFBID()
    {
        return PlayerPrefs.GetString( "FacebookID", string.Empty );
    }

    string getClientId()
    {
        // The Facebook id is preferred and the device id is used when none is stored; the result
        // is appID plus "_eco_" plus that id.
        string uid = GetFBID();

        if (string.IsNullOrEmpty(uid))
        {
            uid = SystemInfo.deviceUniqueIdentifier;
        }

        return AEGlobals.appID + "_eco_" + uid;
    }

    public string getURL(string url)
    {
        // Appends appid and clientid as query parameters to the given address.
        return url + "?appid=" + AEGlobals.appID + "&clientid=" + getClientId();
    }

    public void HelpButton()
    {
        // Hides the web view but keeps the panel open, switching the header to help text.
        _webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        textHeader.text = AEGlobals.TEXT_HELP;
        isHelp = true;
    }

    public void CloseButton()
    {
        // After help, the first close returns to the web view; otherwise play is unfrozen, the
        // timer resumed, loading stopped and the panel closed.
        if (isHelp) {
            _webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            textHeader.text = AEGlobals.TEXT_AE;
            isHelp = false;
        } else {
			PlaySceneController.Freeze = false;
            PlaySceneController.IsShowLayer = false;

			TimeController timerController = FindObjectOfType<TimeController> ();
			if (timerController) {
				timerController.ResumeTimer ();
			}

            _webview.Stop();

			_webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
            panel_webview.SetActive(false);
        }
    }

#endregion
}
