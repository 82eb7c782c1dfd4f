/*
 * Loads the Leaderboard scene through SceneManager.
 */
using UnityEngine;

public class LeaderboardButtonController : MonoBehaviour {
	
	void Awake () {
	
	}
	
	public void OnButtonClicked () {
		FindObjectOfType<SceneManager>().LoadSceneWithName("Leaderboard");
	}
}
