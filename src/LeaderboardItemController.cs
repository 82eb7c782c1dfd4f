/*
 * One leaderboard row, whose rank, name and score Texts are its first three children.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItemController : MonoBehaviour {
	
	private Text _rankText;
	private Text _nameText;
	private Text _scoreText;


	void Awake ()
	{
		_rankText = transform.GetChild (0).GetComponent<Text> ();
		_nameText = transform.GetChild (1).GetComponent<Text> ();
		_scoreText = transform.GetChild (2).GetComponent<Text> ();
	}

	public void SetInfo (int rank, string username, int score)
	{
		// The rank arrives zero-based, so 0 shows as 1; a score of 500 shows as "$500".
		_rankText.text = (rank + 1).ToString ();
		_nameText.text = username;
		_scoreText.text = string.Format ("${0}", score);
	}
}
