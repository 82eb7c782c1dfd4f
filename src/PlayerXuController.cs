/*
 * When AEGlobals.AE_ENABLE is set, shows the saved player_xu count (default 0) followed by "xu";
 * otherwise the object hides itself.
 */
using UnityEngine;

public class PlayerXuController : MonoBehaviour {

    private TextMesh _content;

	// Use this for initialization
	void Start ()
    {
        if (AEGlobals.AE_ENABLE)
        {
            gameObject.SetActive(true);
            _content = gameObject.GetComponentInChildren<TextMesh>();
            _content.text = PlayerPrefs.GetInt("player_xu", 0) + " xu";
            // Puts the object at the left edge of the orthographic view, at minus aspect times
            // orthographic size, when the camera is centred on x = 0.
            transform.position = new Vector3(
                -Camera.main.aspect * Camera.main.orthographicSize,
                transform.position.y,
                transform.position.z);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
