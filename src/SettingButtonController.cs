/*
 * On click, opens the settings layer unless a layer is already shown, then freezes the play scene
 * through PlaySceneController's static flags.
 */
using UnityEngine;

public class SettingButtonController : MonoBehaviour
{
	public GameObject SettingLayer;

	private void OnMouseUpAsButton()
	{
		if (PlaySceneController.IsShowLayer)
		{
			return;
		}
		Instantiate(SettingLayer, new Vector3(0, 0, -4), Quaternion.identity);
		PlaySceneController.Freeze = true;
		PlaySceneController.IsShowLayer = true;
	}
}
