/*
 * Closes the layer it belongs to by destroying its root and clearing the static freeze and layer
 * flags.
 */
using UnityEngine;

public class CloseLayerButtonController : MonoBehaviour {
	
	void Awake () {

	}

	void OnMouseUpAsButton ()
	{
		PlaySceneController.Freeze = false;
		PlaySceneController.IsShowLayer = false;
		Destroy (transform.root.gameObject);
	}
}
