/*
 * Stretches this object's sprite once at start to fill the main camera's orthographic view,
 * scaling x and y separately, so the sprite's aspect ratio is not kept.
 */
using UnityEngine;

public class BGScaler : MonoBehaviour {
	void Start () {
		ResizeSpriteToScreen();
	}

	void Update () {
	}

	/// <summary>
	/// Resizes the sprite to the whole screen.
	/// </summary>
	void ResizeSpriteToScreen() {
		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		if (spriteRenderer == null)
		{
			return;
		}

		Vector3 scale = transform.localScale;
		float width = spriteRenderer.sprite.bounds.size.x;
		float height = spriteRenderer.sprite.bounds.size.y;
		float screenHeight = Camera.main.orthographicSize * 2.0f;
		// Width comes from height times the screen aspect; e.g. orthographic size 5 on 1920x1080
		// gives height 10 and width about 17.78.
		float screenWidth = screenHeight / Screen.height * Screen.width;

		scale.x = screenWidth / width;
		scale.y = screenHeight / height;
		transform.localScale = scale;
	}
}
