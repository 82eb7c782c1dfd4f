/*
 * Dismisses the prompt by deactivating its root rather than destroying it, so the same object can
 * be shown again, and unfreezes play.
 */
using UnityEngine;

public class ConfirmOKButtonController : ButtonController {
	
	protected override bool OnButtonClicked ()
	{
		transform.root.gameObject.SetActive (false);
		PlaySceneController.Freeze = false;
		PlaySceneController.IsShowLayer = false;
		return true;
	}
}
