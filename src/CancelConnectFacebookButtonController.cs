/*
 * Skipping the connect prompt fetches rankings with the "-1" ID.
 */
using UnityEngine;

public class CancelConnectFacebookButtonController : MonoBehaviour {

	void OnMouseUpAsButton ()
	{
		FindObjectOfType<LeaderboardService> ().GetUserRanking ("-1");
	}
}
