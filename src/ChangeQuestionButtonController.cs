/*
 * Handles the change-question help button. Once its guards pass, it sets the layer flag and asks
 * PlaySceneController to swap the question. With AEGlobals.AE_ENABLE set, the button stays
 * enabled: the first use is free and later taps call UseBuyHelp(4). Index 4 is the case
 * ConfirmBuyHelpButton maps to UseChangeQuestionHelp. Otherwise the button works once, then it is
 * disabled and gets DisableSprite.
 */
using UnityEngine;

public class ChangeQuestionButtonController : ButtonController {

	public Sprite DisableSprite;

	protected override bool OnButtonClicked ()
	{
		// The button is ignored while disabled, while play is frozen, while another layer shows,
		// or while touches are blocked.
		if (!IsEnable || PlaySceneController.Freeze || PlaySceneController.IsShowLayer || !SceneManager.CanTouch) {
			return false;
		}

		PlaySceneController.IsShowLayer = true;

		if (AEGlobals.AE_ENABLE)
		{
			IsEnable = true;
			ButtonRenderer.sprite = MouseDownSprite;

			if (IsUsed)
			{
				GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseBuyHelp (4);
			}
			else
			{
				IsUsed = true;
				GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseChangeQuestionHelp ();
			}
		}
		else
		{
			IsEnable = false;
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseChangeQuestionHelp ();
			ButtonRenderer.sprite = DisableSprite;
		}

		return true;
	}

	protected override bool OnButtonDown ()
	{
		// Resets the tint to full white on press.
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (255 / 255f, 255 / 255f, 255 / 255f);
		return true;
	}
	
}
