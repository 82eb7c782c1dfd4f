/*
 * Shows the end-of-game message on the layer's child TextMesh, wrapped by
 * Utility.SplitLineToFitWidth to TextWidth characters.
 */
using UnityEngine;

public class EndGameLayerController : MonoBehaviour {
	
	private TextMesh _resultText;
	public int TextWidth = 40;

	void Awake ()
	{
		_resultText = transform.GetComponentInChildren<TextMesh> ();
	}

	public void SetResult (int questionNumber, int score)
	{
		string result;
		// A question number of 0 or less selects the fixed consolation message; a positive number
		// shows that number and the score.
		if (questionNumber > 0)
			result = string.Format ("Chúc mừng! Bạn đã vượt qua câu {0}. Số tiền bạn đạt được là {1}$.",questionNumber, score);
		else
			result = "Tiếc quá! Bạn chưa vượt được qua câu số 5. Cố gắng lần sau nhé!";

		_resultText.text = Utility.SplitLineToFitWidth (result, TextWidth);

	}

}
