using UnityEngine;

public class CallButtonController : ButtonController {
	/// <summary>
	/// The sprite of the object when the button function is unavaliable.
	/// </summary>
	public Sprite DisableSprite;

	/// <summary>
	/// Event after the button is clicked.
	/// </summary>
	protected override bool OnButtonClicked() {
		// Taps are ignored while the game is frozen, a layer is open, or scene touches are
		// blocked.
		if (!IsEnable || PlaySceneController.Freeze || PlaySceneController.IsShowLayer || !SceneManager.CanTouch) {
			return false;
		}
		// Set before the help runs, so a second tap is rejected while its layer is shown.
		PlaySceneController.IsShowLayer = true;
		// With AE_ENABLE the first tap uses the free call and later taps go through UseBuyHelp(3).
		// Otherwise the button is disabled after one use.
		if (AEGlobals.AE_ENABLE)
        { 
			IsEnable = true;
			ButtonRenderer.sprite = MouseDownSprite;
			if (IsUsed) {
				GameObject.FindGameObjectWithTag("GameController")
				.GetComponent<PlaySceneController>().UseBuyHelp(3);
			}
            else {
				IsUsed = true;
				GameObject.FindGameObjectWithTag("GameController")
				.GetComponent<PlaySceneController>().UseCallHelp();
			}
		}
		else
        {
			IsEnable = false;
			GameObject.FindGameObjectWithTag("GameController")
			.GetComponent<PlaySceneController>().UseCallHelp();
			ButtonRenderer.sprite = DisableSprite;
		}
		return true;
	}

	/// <summary>
	/// Event after the mouse down.
	/// </summary>
	protected override bool OnButtonDown() {
		// Keeps a white tint instead of the darker press color from the base class.
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		return true;
	}
}
