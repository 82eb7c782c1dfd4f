/*
 * Sound toggle inside the settings layer. Music is controlled through the PlaySceneController
 * found by tag. The art swap works as in SoundButtonController: once at Awake when sound is off,
 * then on every click.
 */
using UnityEngine;

public class SoundSettingController : ButtonController
{
	private PlaySceneController _mainController;

	private void Awake()
	{

		if (SettingManager.IsSoundOn == false)
		{
			transform.GetComponent<SpriteRenderer>().sprite = MouseUpSprite;
			ShuffleSprite();
		}
	}

	protected override bool OnButtonClicked()
	{
		SettingManager.ToggleSoundSettings();
		ShuffleSprite();
		GetMainController();
		if (SettingManager.IsSoundOn == false)
		{
			_mainController.StopBackgroundMusic();
		}
		else
		{
			_mainController.PlayBackgroundMusic();
		}
		return true;
	}

	private void ShuffleSprite()
	{
		var temp = NormalSprite;
		NormalSprite = MouseUpSprite;
		MouseUpSprite = temp;
		MouseDownSprite = temp;
	}

	private void GetMainController()
	{
		// The controller is looked up on the first click only and then cached.
		if (_mainController == null)
		{
			_mainController = GameObject.FindGameObjectWithTag("GameController").GetComponent<PlaySceneController>();
		}
	}

	protected override bool OnButtonDown()
	{
		// Resets the tint to opaque white on press.
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		return true;
	}
}
