/*
 * Opens the guide layer when touches are allowed; on screens with an aspect below 1.4 it first
 * moves to x = -4.8.
 */
using UnityEngine;

public class GuideButtonController : MonoBehaviour {

	public GameObject GuideLayer;
	
	void Start () {
		float aspect = Camera.main.aspect;
		if (aspect < 1.4f) {
			transform.position = new Vector3 (-4.8f, transform.position.y, transform.position.z);
		}
	}

	void OnMouseUpAsButton ()
	{
		if (SceneManager.CanTouch) {
			GuideLayer.SetActive (true);
		}
	}

}
