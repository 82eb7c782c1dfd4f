/*
 * Confirms the pending answer. Unlike the cancel button, this leaves Freeze as it is and clears
 * only the layer flag.
 */
using UnityEngine;

public class ConfirmAnswerYesButtonController : MonoBehaviour {
	
	void OnMouseUpAsButton ()
	{
		GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().ConfirmAnswer();
		PlaySceneController.IsShowLayer = false;
		Destroy (transform.root.gameObject);
	}
}
