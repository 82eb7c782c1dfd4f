/*
 * Toggle button for the answer-confirmation setting; its sprite set is swapped each time the
 * setting flips so the images follow the state.
 */
using UnityEngine;

public class ConfirmSettingController : ButtonController {

	void Awake ()
	{
		// The sprites are set up for the on state, so when the setting starts off, the alternate
		// sprite is shown and the set is swapped to match.
		if (!SettingManager.IsConfirmAnswer) {
			transform.GetComponent<SpriteRenderer> ().sprite = MouseUpSprite;
			ShuffleSprite ();
		}
	}
	
	protected override bool OnButtonClicked ()
	{
		SettingManager.ToggleConfirmAnswerSetting ();
		ShuffleSprite ();
		return true;
	}

	protected override bool OnButtonDown ()
	{
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (255 / 255f, 255 / 255f, 255 / 255f);
		return true;
	}

	/// <summary>
	/// Exchanges NormalSprite and MouseUpSprite and also points MouseDownSprite at the old normal
	/// image.
	/// </summary>
	private void ShuffleSprite ()
	{
		Sprite tempSprite = NormalSprite;
		NormalSprite = MouseUpSprite;
		MouseUpSprite = tempSprite;
		MouseDownSprite = tempSprite;
	}

}
