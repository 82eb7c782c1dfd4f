/*
 * Clicking this object calls the scene's PlaySceneController back-key handler.
 */
using UnityEngine;

public class BackButtonController : MonoBehaviour {
	void OnMouseUpAsButton() {
		FindObjectOfType<PlaySceneController>().BackKeyPressed();
	}
}
