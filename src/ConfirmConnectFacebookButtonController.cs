/*
 * Accepting the connect prompt starts login through the scene's LoginFacebook component.
 */
using UnityEngine;

public class ConfirmConnectFacebookButtonController : MonoBehaviour {

	void OnMouseUpAsButton ()
	{
		FindObjectOfType<LoginFacebook> ().Login ();

	}
}
