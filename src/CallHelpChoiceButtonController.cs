using UnityEngine;

public class CallHelpChoiceButtonController : MonoBehaviour {
	/// <summary>
	/// Index of the this answer choice.
	/// </summary>
	public int Index;

	/// <summary>
	/// Events after mouse up.
	/// </summary>
	void OnMouseUpAsButton() {
		// The parent must hold a CallHelpLayerController. The tapped choice then moves to (2.5, 0)
		// and shows its phone icon.
		transform.parent.GetComponent<CallHelpLayerController>().ShowAnswer(Index);
		transform.position = new Vector3(2.5f, 0f, 
			transform.position.z);
		transform.Find("PhoneIcon").GetComponent<Renderer>().enabled = true;
	}
}
