/*
 * Handles the fifty-fifty help button, with the same flow as the change-question button. Once its
 * guards pass, it sets the layer flag and makes the free call UseFiftyHelp(false). With
 * AEGlobals.AE_ENABLE set, the button stays enabled and repeat taps call UseBuyHelp(2). Index 2 is
 * the case ConfirmBuyHelpButton maps to UseFiftyHelp(true). Otherwise the button is disabled after
 * one use.
 */
using UnityEngine;

public class FiftyButtonController : ButtonController {

	public Sprite DisableSprite;

	protected override bool OnButtonClicked ()
	{
		// The same four guards as the other help buttons.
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
				GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseBuyHelp (2);
			}
			else
			{
				IsUsed = true;
				GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseFiftyHelp(false);
			}
			
		}
		else
		{
			IsEnable = false;
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().UseFiftyHelp(false);
			ButtonRenderer.sprite = DisableSprite;
		}

		return true;
	}

	protected override bool OnButtonDown ()
	{
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (255 / 255f, 255 / 255f, 255 / 255f);
		return true;
	}

}
