using UnityEngine;

/// <summary>
/// One of the four answer buttons. A completed tap reports AnswerIndex to PlaySceneController.
/// </summary>
public class AnswerChoiceController: MonoBehaviour {
	/// <summary>
	/// The answer index. 
	/// </summary>
	public int AnswerIndex;

	/// <summary>
	/// If the answer is enable.
	/// </summary>
	public bool IsEnable = true;

	// The default max string width
	private const int DefaultMaxWidth = 21;

	// The default font size of the answer content
	private const int DefaultFontSize = 30;

	// The extend max string width
	private const int ExtendMaxWidth = 40;

	// The extend font size of the answer content
	private const int ExtendFontSize = 20;

	// The content of the ui
	private TextMesh _content;

	// Animator of ui
	private Animator _animator;

	// Script of the main game
	private PlaySceneController _playSceneController;

	// If mouse is on the object
	private bool _isMouseDown = false;

	// If mouse down and enter the object
	private bool _isMouseEnter = false;

	// If lock answer for avoding invalid input
	private static bool _lockAnswer = false;

	void Awake() {
		_content = transform.Find("Content").GetComponent<TextMesh>();
		_animator = gameObject.GetComponent<Animator>();
		// On screens narrower than 1.4 aspect, answers are pulled to x = ±3.35.
		if (Camera.main.aspect < 1.4f) {
			// x / |x| is the sign, so an answer at x = -5 moves to -3.35. An x of exactly zero is
			// not handled.
			float x = transform.position.x / Mathf.Abs(transform.position.x) * 3.35f;
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// Sets the answer.
	/// </summary>
	/// <param name="content">Content.</param>
	public void SetAnswer(string content) {
		// Resets the animation and releases the shared lock before the new text is shown.
		CancelAnswerChoice();
		IsEnable = true;
		content = content.Trim();

		int maxWidth;
		// Texts of 21 characters or more drop to size 20 and wrap at 40 instead of 21.
		if (content.Length < DefaultMaxWidth) {
			_content.fontSize = DefaultFontSize;
			maxWidth = DefaultMaxWidth;
		} else {
			_content.fontSize = ExtendFontSize;
			maxWidth = ExtendMaxWidth;
		}
		_content.text = Utility.SplitLineToFitWidth(content, maxWidth);
	}

	/// <summary>
	/// Sets the animation for the right answer choice.
	/// </summary>
	public float SetRightAnimation() {
		_animator.SetTrigger("RightTrigger");
		// Returns a fixed 2 for the caller to wait on, not a value read from the animator.
		return 2f;
	}

	/// <summary>
	/// Sets the animation for the wrong answer choice.
	/// </summary>
	public float SetWrongAnimation() {
		_animator.SetTrigger("WrongTrigger");
		return 2f;
	}

	/// <summary>
	/// Cancels the answer choice.
	/// </summary>
	public void CancelAnswerChoice() {
		_animator.Play("AnswerChoiceDefault");
		_lockAnswer = false;
	}

	/// <summary>
	/// Deletes the answer.
	/// </summary>
	public void DeleteAnswer() {
		// The text is cleared and taps are ignored until SetAnswer enables it again.
		_content.text = string.Empty;
		IsEnable = false;
	}

	void OnMouseDown() {
		if (!IsEnable || PlaySceneController.Freeze || _lockAnswer) {
			return;
		}
		_animator.SetTrigger("MouseDown");
		_isMouseEnter = true;
		_isMouseDown = true;
	}

	void OnMouseEnter() {
		if (!IsEnable || PlaySceneController.Freeze || _lockAnswer) {
			return;
		}
		if (_isMouseDown) {
			_isMouseEnter = true;
		}
	}

	void OnMouseExit() {
		if (!IsEnable || PlaySceneController.Freeze || _lockAnswer) {
			return;
		}
		if (_isMouseDown) {
			_isMouseEnter = false;
		}
	}

	void OnMouseUp() {
		if (!IsEnable || PlaySceneController.Freeze || _lockAnswer) {
			return;
		}

		// Only a release whose press stayed on, or came back onto, this answer counts as a pick.
		if (_isMouseEnter) {
			if (_playSceneController == null) {
				_playSceneController = FindObjectOfType<PlaySceneController>();
			}
			_playSceneController.SetAnswerChoice(AnswerIndex);
			// The lock is static and shared by all answers, so one pick blocks the others until
			// CancelAnswerChoice clears it.
			_lockAnswer = true;
		} else {
			CancelAnswerChoice();
		}
		_isMouseDown = false;
	}
}
