/*
 * Talks to the score server for the leaderboard. GetTopUsers checks for a stored Facebook ID:
 * without one it shows the connect prompt, and with one it posts any pending score and then
 * requests the ranking. Each request is a JSON POST built by BuildRequest and awaited in a
 * coroutine. The ranking reply goes to LeaderboardController.DisplayUsers through SendMessage.
 * Native login callbacks re-enter the same chain, and an empty ID falls back to a ranking request
 * with "-1".
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;
using System;

/// <summary>
/// Makes sure the LeaderboardController that receives DisplayUsers sits on the same object.
/// </summary>
[RequireComponent(typeof(LeaderboardController))]

public class LeaderboardService : MonoBehaviour
{

	/// <summary>
	/// Sent as appid in every request, while LeaderboardName is sent as boardname in ranking and
	/// score requests.
	/// </summary>
	private const string LeaderboardID = "ailatrieuphu";
	private const string LeaderboardName = "TopDaily";

	public GameObject LoadingIndicator;
	public GameObject FacebookPromptPopup;

	void GetTopUsers ()
	{
		// Runs before any request is started.
		CheckInternetConnection ();

		string facebookID = SettingManager.GetFacebookID ();
		if (string.IsNullOrEmpty (facebookID)) {
			FacebookPromptPopup.SetActive (true);
		} else {
			FacebookPromptPopup.SetActive (false);
			LoadingIndicator.SetActive (true);
			PostScoreAndGetUserRanking(facebookID);
		}
	}

	/// <summary>
	/// Also called directly with "-1" by the cancel-connect button and by the fallbacks below.
	/// </summary>
	public void GetUserRanking (string facebookID)
	{
		LoadingIndicator.SetActive (true);

		JSONClass requestJson = new JSONClass {
			{"appid",LeaderboardID},
			{"boardname",LeaderboardName},
			{"did",SystemInfo.deviceUniqueIdentifier},
			{"order","descending"},
			{"fid",facebookID}
		};
		requestJson ["maxtop"].AsInt = 19;
		requestJson ["radius"].AsInt = 2;
		requestJson ["os"] = "android";

		print ("get user ranking request: " + requestJson.ToString ());

		// The URL joins General.BaseURL with the topscore service path.
		WWW www = BuildRequest (General.BaseURL + General.getServiceTopscore (), requestJson.ToString ());

		StartCoroutine (WaitForGetUserRanking (www));
	}

	/// <summary>
	/// Sends the UTF-8 bytes of the JSON with a JSON content type; giving WWW a body makes it a
	/// POST.
	/// </summary>
	WWW BuildRequest (string url, string jsonsString)
	{
		UTF8Encoding encoding = new System.Text.UTF8Encoding ();
		Dictionary<string, string> postHeader = new Dictionary<string, string> ();
		postHeader.Add ("Content-Type", "application/json");
		return new WWW (url, encoding.GetBytes (jsonsString), postHeader);
	}

	IEnumerator WaitForGetUserRanking (WWW request)
	{
		yield return request;
		// Only a null error counts as success; the indicator is hidden either way, which ends
		// every request chain.
		if (request.error == null) {
			print ("get user ranking content: " + request.text);
			SendMessage ("DisplayUsers", request.text);
		} else {
			print ("get user ranking error: " + request.error);
		}
		LoadingIndicator.SetActive (false);
	}

	private void PostScore (int score, string facebookID)
	{
		JSONClass submitScoreJson = new JSONClass {
			{ "appid",LeaderboardID },
			{ "boardname",LeaderboardName },
			{ "did",SystemInfo.deviceUniqueIdentifier },
			{ "order","descending" },
			{ "fid",facebookID }
		};
		// 24 × 3600 × 1000 = 86,400,000, one day in milliseconds, which fits in an int.
		submitScoreJson ["expired"].AsInt = 24 * 3600 * 1000;
		submitScoreJson ["score"].AsInt = score;
		submitScoreJson ["os"] = "android";

		print ("post score object: " + submitScoreJson.ToString ());

		WWW www = BuildRequest (General.BaseURL + General.getServiceRecord (), submitScoreJson.ToString ());

		StartCoroutine (WaitForPostScore (www, facebookID));
	}

	private IEnumerator WaitForPostScore (WWW request, string facebookID)
	{
		yield return request;
		if (request.error == null) {
			print ("post score successfully : " + request.text);
			// The local score is deleted only after the server accepts it, so a failed post keeps
			// it for a later try.
			ScoreManager.DeleteScore ();
		} else {
			print ("post score error: " + request.error);
		}			  
		// The ranking is requested whether or not the post succeeded.
		GetUserRanking (facebookID);
	}

	void PostUserInfo (JSONNode data)
	{
		JSONClass userInfoJson = new JSONClass {
			{ "appid",LeaderboardID },
			{ "did",SystemInfo.deviceUniqueIdentifier },
			{ "fb_basic_info",data }
		};
		userInfoJson ["os"] = "android";

		print ("post user info object: " + userInfoJson.ToString ());

		WWW www = BuildRequest (General.BaseURL + General.getServiceSignin(), userInfoJson.ToString ());

		// The user's id from the info is carried along for the follow-up calls.
		StartCoroutine (WaitForPostUserInfo (www, data ["id"]));
	}

	IEnumerator WaitForPostUserInfo (WWW request, string facebookID)
	{
		yield return request;
		// On success, analytics is logged and any pending score is posted; on failure, the ranking
		// is still fetched.
		if (request.error == null) {
			FindObjectOfType<AECanvas> ().AnalyticsLoginFB ();
			print ("post user info successfully : " + request.text);
			PostScoreAndGetUserRanking (facebookID);
		} else {
			print ("post user info error: " + request.error);
			GetUserRanking(facebookID);
		}			  
	}

	void PostScoreAndGetUserRanking (string facebookID)
	{
		// An empty ID skips the score post and asks for the ranking with "-1".
		if (string.IsNullOrEmpty (facebookID)) {
			GetUserRanking ("-1");
			return;
		}
		int score = ScoreManager.GetScore ();
		// A stored score of 0 or less is not posted.
		if (score > 0) {
			PostScore (score, facebookID);
		} else {
			GetUserRanking (facebookID);
		}
	}

	public void ReturnFacebookIDFromNative (string facebookID)
	{
		LoadingIndicator.SetActive (true);
		print ("ReturnFacebookIDFromNative: " + facebookID);
		if (string.IsNullOrEmpty (facebookID)) {
			GetUserRanking ("-1");
			return;
		}
		// Saving the ID lets later GetTopUsers calls skip the connect prompt.
		SettingManager.SaveFacebookID (facebookID);
		PostScoreAndGetUserRanking (facebookID);
	}



	public void ReturnUserInfoFromNative (string userInfo)
	{
		LoadingIndicator.SetActive (true);
		print ("PostUserInfo: " + userInfo);
		if (string.IsNullOrEmpty (userInfo)) {
			GetUserRanking ("-1");
			return;
		}
		SimpleJSON.JSONNode userJSON = JSON.Parse (userInfo);
		// The ID is stored from the parsed info before that info is posted.
		SettingManager.SaveFacebookID (userJSON ["id"]);
		PostUserInfo (userJSON);
	}


	void CheckInternetConnection ()
	{
		FindObjectOfType<General> ().CheckInternet ();
	}
}
