/*
 * Shows the prize for a question number in a child TextMesh and converts prize strings back to
 * integers.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
	public GameObject backBtn;
	public GameObject settingBtn;

	private TextMesh _content;

    /// <summary>
    /// Indexed by question number 0 to 15. The dots are thousands separators, removed before
    /// parsing, so "$1.200" becomes 1200.
    /// </summary>
    public static readonly string[] QuestScore = new string[] { "$0", "$200", "$600", "$1.200", "$2.200", "$4.200", "$7.200", "$13.200", "$23.200", "$37.200", "$59.200", "$89.200", "$129.200", "$189.200", "$274.200", "$424.200" };

	private void Awake()
	{
		_content = gameObject.GetComponentInChildren<TextMesh>();
	}

	public void SetScore(int questionNumber)
	{
		// A question number outside 0 to 15 throws an out-of-range exception.
		_content.text = QuestScore[questionNumber];
	}

	public int GetScore()
	{
		var score = _content.text.Replace("$", string.Empty).Replace(".", string.Empty);
		var result = 0;
		// If the text does not parse, result stays 0.
		int.TryParse(score, out result);
		return result;
	}

	public int GetScoreAtQuestion(int questionNumber)
	{
		var score = QuestScore[questionNumber].Replace("$", string.Empty).Replace(".", string.Empty);
		var result = 0;
		int.TryParse(score, out result);
		return result;
	}
}
