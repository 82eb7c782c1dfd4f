/*
 * Confirms buying a help for 1000 coins kept in PlayerPrefs under "player_xu". With too few coins
 * the prompt stays open and its text changes. Otherwise the prompt is destroyed, the coins are
 * deducted and any coin display is refreshed. AEGlobals.HELP_INDEX then chooses which help to run.
 */
using UnityEngine;

public class ConfirmBuyHelpButton : ButtonController {

	public TextMesh content;

	protected override bool OnButtonClicked ()
	{
		int coins = PlayerPrefs.GetInt ("player_xu", 0);

		// For example, 999 coins keeps the prompt open, while 1000 coins proceeds and leaves 0.
		if (coins < 1000) {
			content.text = "Bạn không đủ xu để mua lượt trợ giúp.\n Hãy mua thêm xu.";
			return true;
		}

		Destroy (transform.root.gameObject);
		PlayerPrefs.SetInt ("player_xu", coins - 1000);
		PlayerXuController playerXuController = FindObjectOfType<PlayerXuController> ();
		if (playerXuController) {
			// The coin text is expected on the first child of the PlayerXuController object.
			playerXuController.transform.GetChild(0).GetComponent<TextMesh>().text = PlayerPrefs.GetInt("player_xu") + " xu";
		}

		// Cases 1 to 4 run audience, fifty-fifty (passing true where the free use passes false),
		// call and change-question. Any other value spends the coins without running a help.
		switch (AEGlobals.HELP_INDEX) {
		case 1:
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseAudienceHelp ();
			break;
		case 2:
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseFiftyHelp (true);
			break;
		case 3:
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseCallHelp ();
			break;
		case 4:
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseChangeQuestionHelp ();
			break;
		default:
			break;
		}

		return true;
	}
}
