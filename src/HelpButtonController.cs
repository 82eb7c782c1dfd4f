/*
 * A press-and-release button that tracks whether the pointer stays over it. OnMouseDown sets the
 * pressed sprite and flags. Enter and Exit change the inside flag only while the button is
 * pressed. OnMouseUp calls OnButtonClicked only if the pointer is still inside. Subclasses
 * override OnButtonClicked, and its return value picks MouseUpSprite or NormalSprite.
 */
using UnityEngine;

public class HelpButtonController : MonoBehaviour
{
	public Sprite NormalSprite;
	public Sprite MouseDownSprite;
	public Sprite MouseUpSprite;

	private bool _isMouseDown;
	private bool _isMouseEnter;
	private SpriteRenderer _renderer;
	public bool IsEnable = true;

	void Start ()
	{
		_renderer = transform.GetComponent<SpriteRenderer> ();
	}

	void OnMouseDown ()
	{
		// A disabled button ignores every event and keeps its current sprite.
		if (!IsEnable) {
			return;
		}

		_renderer.sprite = MouseDownSprite;
		_isMouseEnter = true;
		_isMouseDown = true;
	}
	
	void OnMouseEnter ()
	{
		if (!IsEnable) {
			return;
		}
		
		if (_isMouseDown) {
			_isMouseEnter = true;
		}
	}

	void OnMouseExit ()
	{
		if (!IsEnable) {
			return;
		}

		if (_isMouseDown) {
			_isMouseEnter = false;
		}
	}

	void OnMouseUp ()
	{
		if (!IsEnable) {
			return;
		}

		// Thanks to the short-circuit, dragging off and releasing skips the click and restores
		// NormalSprite.
		if (_isMouseEnter && OnButtonClicked ()) {
			_renderer.sprite = MouseUpSprite;
		} else {
			_renderer.sprite = NormalSprite;
		}
		_isMouseDown = false;
	}

	protected virtual bool OnButtonClicked ()
	{
		return true;
	}
}
