/*
 * Closes the quit prompt by destroying its root, and clears both static flags so play resumes.
 */
using UnityEngine;

public class CancelQuitButtonController : ButtonController {

	protected override bool OnButtonClicked ()
	{
		Destroy (transform.root.gameObject);
		PlaySceneController.Freeze = false;
		PlaySceneController.IsShowLayer = false;
		return true;
	}
}
