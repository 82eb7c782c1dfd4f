/*
 * Runs the call-help layer. Awake caches the answer text and six choice buttons by child name.
 * ShowAnswer keeps the tapped choice button, destroys the others and reveals a suggested letter.
 * GenerateAnswer picks that letter from the current question and remaining choices, which it reads
 * from the PlaySceneController tagged GameController. When fewer than four answers remain the
 * suggestion is right; otherwise its chance of being right falls as the question number rises.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallHelpLayerController : MonoBehaviour
{

	/// <summary>
	/// Hidden until ShowAnswer runs; the enabled flag on its Renderer also marks that an answer was
	/// already given.
	/// </summary>
	private Transform _answerText;
	private List<Transform> _listChoiceButton = new List<Transform> ();

	void Awake ()
	{
		// Buttons are later matched by their own Index, not by their position in this list.
		_answerText = transform.Find ("AnswerText");
		_listChoiceButton.Add (transform.Find ("CallChoice1"));
		_listChoiceButton.Add (transform.Find ("CallChoice2"));
		_listChoiceButton.Add (transform.Find ("CallChoice3"));
		_listChoiceButton.Add (transform.Find ("CallChoice4"));
		_listChoiceButton.Add (transform.Find ("CallChoice5"));
		_listChoiceButton.Add (transform.Find ("CallChoice6"));
	}

	public void ShowAnswer (int index)
	{
		// The answer is given once; tapping the kept choice again changes nothing.
		if (_answerText.GetComponent<Renderer> ().enabled) {
			return;
		}
		// The answer is picked before any button is destroyed.
		int answerIndex = GenerateAnswer ();
		foreach (Transform buttonTransform in _listChoiceButton) {
			// Every button whose Index differs from the tapped one is removed, so only the tapped
			// choice stays on screen.
			if (buttonTransform.GetComponent<CallHelpChoiceButtonController> ().Index != index) {
				Destroy (buttonTransform.gameObject);
			}
		}
		_answerText.GetComponent<Renderer> ().enabled = true;
		// answerIndex is 0 to 3, so it always indexes one of the four letters.
		_answerText.GetComponent<TextMesh> ().text = "Phương án " + Const.ChoiceLetters [answerIndex];
	}

	private int GenerateAnswer ()
	{
		PlaySceneController playSceneController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<PlaySceneController> ();
		int[] availableChoices = playSceneController.GetAvailableChoices ();
		Question currentQuestion = playSceneController.GetCurrentQuestion ();
		int questionNumber = currentQuestion.QuestionNumber;

		int availableChoiceCount = 0;
		// RightChoice is 1-based; subtracting one gives 0 to 3, matching ChoiceLetters and
		// availableChoices.
		int rightAnswer = currentQuestion.RightChoice - 1;

		// Counts the answers still shown (1). After a 50:50 the suggestion is always right;
		// with all four shown it is random by level.
		for (int i = 0; i < 4; i++) {
			if (availableChoices [i] == 1) {
				availableChoiceCount++;
			}
		}

		if (availableChoiceCount < 4) {
			return rightAnswer;
		}

		// A value from 0 to 99; the thresholds below compare against it.
		int indicator = Random.Range (0, 100);

		if (questionNumber < 5) {
			// Values 11 to 99 (89 of 100) give the right answer. Otherwise an offset of 1 to 3,
			// taken mod 4, picks one of the other three letters. For example, right answer 3 plus
			// offset 2 gives 1 (B).
			if (indicator > 10)
				return rightAnswer;
			else
				return (rightAnswer + Random.Range (1, 4)) % 4;
		} else if (questionNumber < 10) {
			// Right for 79 of 100 values.
			if (indicator > 20)
				return rightAnswer;
			else
				return (rightAnswer + Random.Range (1, 4)) % 4;
		} else if (questionNumber < 15) {
			// Right for 49 of 100 values.
			if (indicator > 50)
				return rightAnswer;
			else
				return (rightAnswer + Random.Range (1, 4)) % 4;
		} else {
			// From question 15 on, with all four answers shown, the suggestion is never the right
			// answer.
			return (rightAnswer + Random.Range (1, 4)) % 4;
		}
	}
}
