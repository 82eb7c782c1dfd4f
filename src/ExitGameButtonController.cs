/*
 * Returns to the Menu scene, clears the layer flag and closes the banner through the General
 * component.
 */
using UnityEngine;

public class ExitGameButtonController : ButtonController {
	
	protected override bool OnButtonClicked ()
	{
		FindObjectOfType<SceneManager> ().LoadSceneWithName ("Menu");
		PlaySceneController.IsShowLayer = false;
		FindObjectOfType<General>().CloseBanner ();
		return true;
	}

}
