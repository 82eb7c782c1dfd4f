/*
 * Drives the leaderboard scene. Awake finds the two panels and plays music if sound is on. Start
 * triggers GetTopUsers through SendMessage, logs analytics and shows a native ad. When
 * LeaderboardService gets the ranking reply, it calls DisplayUsers, which parses the JSON and
 * fills the panels with LeaderboardItem rows.
 */
using UnityEngine;
using System;

public class LeaderboardController : MonoBehaviour
{
	public GameObject LeaderboardItem;

	private GameObject _leftPanel;
	private GameObject _rightPanel;

	void Awake ()
	{
		_leftPanel = GameObject.Find ("LeftPanel");
		_rightPanel = GameObject.Find ("RightPanel");

		if (SettingManager.IsSoundOn) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	void Start ()
	{
		// SendMessage reaches any component on this GameObject with that method, including a
		// private one such as LeaderboardService.GetTopUsers.
		SendMessage ("GetTopUsers");
		FindObjectOfType<AECanvas> ().AnalyticsLeaderboard ();
		FindObjectOfType<UnitySytalinAd> ().ShowNativeAd ();
	}

	void DisplayUsers (string dataString)
	{
		SimpleJSON.JSONNode jsonContent = SimpleJSON.JSON.Parse (dataString);
		// Any exception while reading the users is swallowed, leaving whatever rows were already
		// added.
		try {
			SimpleJSON.JSONArray objectsArray = jsonContent ["users"].AsArray;

			// The first 20 users go to the left panel and the rest to the right. For example, 23
			// users give 20 left and 3 right, while 12 users give 12 left and none right.
			int length = 20;
			if (objectsArray.Count < 20) {
				length = objectsArray.Count;
			}
			for (int i=0; i<length; i++) {
				SimpleJSON.JSONNode userInfo = objectsArray [i];
				GameObject item = Instantiate (LeaderboardItem);
				item.GetComponent<LeaderboardItemController> ().SetInfo (userInfo ["rank"].AsInt, userInfo ["name"], userInfo ["score"].AsInt);
				item.transform.SetParent (_leftPanel.transform, false);
			}

			for (int i=length; i<objectsArray.Count; i++) {
				SimpleJSON.JSONNode userInfo = objectsArray [i];
				GameObject item = Instantiate (LeaderboardItem);
				item.GetComponent<LeaderboardItemController> ().SetInfo (userInfo ["rank"].AsInt, userInfo ["name"], userInfo ["score"].AsInt);
				item.transform.SetParent (_rightPanel.transform, false);
			}
		} catch (Exception) {
		
		}
	}


	public void CloseLeaderboard ()
	{
		FindObjectOfType<SceneManager>().LoadSceneWithName ("Menu");
	}

}
