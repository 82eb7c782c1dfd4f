/*
 * Holds the four help buttons from the first four children so Reset can restore them all. Start
 * fits the panel into the strip from x = 2.6 to the right edge of the camera view.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpLayerController : MonoBehaviour {

	readonly private List<ButtonController> _listHelpButtons = new List<ButtonController> ();

	void Awake ()
	{
		_listHelpButtons.Add (transform.GetChild (0).GetComponent<ButtonController> ());
		_listHelpButtons.Add (transform.GetChild (1).GetComponent<ButtonController> ());
		_listHelpButtons.Add (transform.GetChild (2).GetComponent<ButtonController> ());
		_listHelpButtons.Add (transform.GetChild (3).GetComponent<ButtonController> ());
	}

	void Start ()
	{
		// Half the visible width in world units. For example, size 5 and aspect 16:9 give about
		// 8.89, which makes x about 5.74 (the strip's centre) and scale about 1.62.
		float cameraWidthHalfInUnit = Camera.main.orthographicSize * Camera.main.aspect;
		transform.position = new Vector3 (-(-1 * (cameraWidthHalfInUnit - 2.6f) / 2 - 2.6f), transform.position.y, transform.position.z);
		float scale = (cameraWidthHalfInUnit - 2.6f) / 3.87f;
		transform.localScale = new Vector3 (scale, scale, 1);
	}

	public void Reset ()
	{
		// Each button's ResetButtonState is called in child order.
		foreach (ButtonController button in _listHelpButtons) {
			button.ResetButtonState ();
		}
	}

}
