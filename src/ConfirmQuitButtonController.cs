/*
 * Ends the game through PlaySceneController.EndGame(true, false), then destroys the prompt; Freeze
 * is not cleared here.
 */
using UnityEngine;

public class ConfirmQuitButtonController : ButtonController {

	protected override bool OnButtonClicked ()
	{
		PlaySceneController.IsShowLayer = false;
		FindObjectOfType<PlaySceneController> ().EndGame (true, false);
		Destroy (transform.root.gameObject);
		return true;
	}
}
