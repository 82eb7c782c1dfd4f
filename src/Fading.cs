using UnityEngine;

/// <summary>
/// Screen fade between scenes. BeginFade(1) fades out and returns the seconds it takes; each new
/// scene fades back in once loaded.
/// </summary>
public class Fading : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.8f;

	private float _alpha = 1f;
	private int _fadeDir = -1;

	void OnGUI()
	{
		_alpha = Mathf.Clamp01(_alpha + _fadeDir * fadeSpeed * Time.deltaTime);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, _alpha);
		GUI.depth = -1000;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
	}

	public float BeginFade(int direction)
	{
		_fadeDir = direction;
		return fadeSpeed;
	}

	void OnLevelWasLoaded()
	{
		BeginFade(-1);
	}
}
