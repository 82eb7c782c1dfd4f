/*
 * Sound toggle button that plays or stops the scene object named "BackgroundMusic". ShuffleSprite
 * swaps the sprites so the button art matches the sound state. It runs once at Awake when sound is
 * off, and again on every click.
 */
using UnityEngine;

public class SoundButtonController : ButtonController
{
	private AudioSource _backgroundMusic;

	private void Awake()
	{
		// Narrower screens move the button to x 5.5; for example, 4:3 has aspect 1.33.
		if (Camera.main.aspect < 1.4f)
		{
			transform.position = new Vector3(5.5f, transform.position.y, transform.position.z);
		}
		_backgroundMusic = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
		if (SettingManager.IsSoundOn == false)
		{
			transform.GetComponent<SpriteRenderer>().sprite = MouseUpSprite;
			ShuffleSprite();
		}
		else
		{
			// Music starts at load only when sound is on.
			_backgroundMusic.Play();
		}
	}

	protected override bool OnButtonClicked()
	{
		SettingManager.ToggleSoundSettings();
		ShuffleSprite();

		if (SettingManager.IsSoundOn == false)
		{
			_backgroundMusic.Stop();
		}
		else
		{
			_backgroundMusic.Play();
		}
		return true;
	}

	protected override bool OnButtonDown()
	{
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		return true;
	}

	private void ShuffleSprite()
	{
		var temp = NormalSprite;
		NormalSprite = MouseUpSprite;
		MouseUpSprite = temp;
		// Both the up and the down sprite take the old normal sprite.
		MouseDownSprite = temp;
	}
}
