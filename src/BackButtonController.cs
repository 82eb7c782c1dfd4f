using UnityEngine;

/// <summary>
/// Back button: a completed tap calls PlaySceneController.BackKeyPressed.
/// </summary>
public class BackButtonController : MonoBehaviour {
	void Awake () {
		float x = Camera.main.orthographicSize * Camera.main.aspect * -0.9f;
	}

	void OnMouseUpAsButton() {
		FindObjectOfType<PlaySceneController>().BackKeyPressed();
	}
}
