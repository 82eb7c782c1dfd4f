using UnityEngine;

public class AudienceButtonController : ButtonController {
	/// <summary>
	/// The sprite of the object when the button function is unavaliable.
	/// </summary>
	public Sprite DisableSprite;

	/// <summary>
	/// Event of mouse up.
	/// </summary>
	protected override bool OnButtonClicked() {
		if (!IsEnable || PlaySceneController.Freeze || PlaySceneController.IsShowLayer || !SceneManager.CanTouch) {
			return false;
		}
		// Set before the help runs, so further taps are rejected while the layer is shown.
		PlaySceneController.IsShowLayer = true;
		// With AE_ENABLE the button stays active. The first tap uses the free poll and later taps
		// go through UseBuyHelp(1). Otherwise the button is disabled after one use.
		if (AEGlobals.AE_ENABLE)
        { 
			IsEnable = true;
			ButtonRenderer.sprite = MouseDownSprite;
			if (IsUsed) {
				GameObject.FindGameObjectWithTag("GameController")
				.GetComponent<PlaySceneController>().UseBuyHelp(1);
			} else {
				IsUsed = true;
				GameObject.FindGameObjectWithTag("GameController")
				.GetComponent<PlaySceneController>().UseAudienceHelp();
			}
		} else
        {
			GameObject.FindGameObjectWithTag("GameController")
			.GetComponent<PlaySceneController>().UseAudienceHelp();
			IsEnable = false;
			ButtonRenderer.sprite = DisableSprite;
		}
		
		return true;
	}

	/// <summary>
	/// Event of mouse down.
	/// </summary>
	protected override bool OnButtonDown() {
		// Keeps a white tint instead of the darker press color from the base class.
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		return true;
	}
}
