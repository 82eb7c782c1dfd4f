using UnityEngine;

/// <summary>
/// Base sprite button. A press whose release ends over it calls OnButtonClicked, and any other
/// release calls OnButtonUp.
/// </summary>
public class ButtonController : MonoBehaviour {
	/// <summary>
	/// The normal sprite.
	/// </summary>
	public Sprite NormalSprite;

	/// <summary>
	/// The mouse down sprite.
	/// </summary>
	public Sprite MouseDownSprite;

	/// <summary>
	/// The mouse up sprite.
	/// </summary>
	public Sprite MouseUpSprite;

	/// <summary>
	/// If it is a cancel button.
	/// </summary>
	public bool IsCancelButton;

	/// <summary>
	/// Identify if the button has been used.
	/// </summary>
	public bool IsUsed;

	/// <summary>
	/// If the button is enable.
	/// </summary>
	public bool IsEnable = true;

	/// <summary>
	/// The renderer of the button.
	/// </summary>
	protected SpriteRenderer ButtonRenderer;

	// If mouse is on the object
	private bool _isMouseDown = false;
	
	// If mouse down and enter the object
	private bool _isMouseEnter = false;

	public void ResetButtonState() {
		IsEnable = true;
		IsUsed = false;
		// This can run before Start has cached the renderer.
		if (ButtonRenderer == null) {
			ButtonRenderer = GetComponent<SpriteRenderer>();
		}
		ButtonRenderer.sprite = NormalSprite;
	}

	void Start() {
		ButtonRenderer = transform.GetComponent<SpriteRenderer>();
	}

	void OnMouseDown () {
		if (!IsEnable) {
			return;
		}
		ButtonRenderer.sprite = MouseDownSprite;
		OnButtonDown();
		_isMouseEnter = true;
		_isMouseDown = true;
	}
	
	void OnMouseEnter () {
		if (!IsEnable) {
			return;
		}
		if (_isMouseDown) {
			_isMouseEnter = true;
		}
	}

	void OnMouseExit () {
		// The tint is reset even on disabled buttons, because this runs before the enable check.
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		if (!IsEnable) {
			return;
		}
		if (_isMouseDown) {
			_isMouseEnter = false;
		}
	}

	void OnMouseUp () {
		if (!IsEnable) {
			return;
		}

		if (_isMouseEnter) {
			// MouseUpSprite is set before the handler runs, so subclasses can replace it, as the
			// lifeline buttons do.
			ButtonRenderer.sprite = MouseUpSprite;
			OnButtonClicked();
		} else {
			OnButtonUp();
			ButtonRenderer.sprite = NormalSprite;
		}
		_isMouseDown = false;
	}

	/// <summary>
	/// Event after the button is clicked.
	/// </summary>
	protected virtual bool OnButtonClicked() {
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		if (IsCancelButton) {
			// A cancel button destroys its whole root object, not only itself.
			Destroy(transform.root.gameObject);
		}
		return true;
	}

	/// <summary>
	/// Event after the mouse down.
	/// </summary>
	protected virtual bool OnButtonDown() {
		// Darker tint shown while the button is held.
		gameObject.GetComponent<SpriteRenderer>().color = new Color(0.51f, 0.26f, 0.26f, 1f);
		return true;
	}

	/// <summary>
	/// Event after the mouse up.
	/// </summary>
	protected virtual bool OnButtonUp() {
		gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		return true;
	}
}
