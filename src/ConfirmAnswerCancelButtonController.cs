/*
 * Backs out of answer confirmation: PlaySceneController cancels the pending answer, play unfreezes
 * and the prompt is destroyed.
 */
using UnityEngine;

public class ConfirmAnswerCancelButtonController : MonoBehaviour {

	void OnMouseUpAsButton ()
	{
		GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ().CancelAnswer();
		PlaySceneController.Freeze = false;
		PlaySceneController.IsShowLayer = false;
		Destroy (transform.root.gameObject);
	}
}
