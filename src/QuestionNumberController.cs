/*
 * Shows a question number in a child TextMesh, for example 3 as "Câu 3".
 */
using UnityEngine;

public class QuestionNumberController : MonoBehaviour {

    private TextMesh _content;

    void Awake()
    {
        _content = gameObject.GetComponentInChildren<TextMesh>();
    }


    public void SetQuestionNumber(int questionNumber)
    {
        _content.text = "Câu " + questionNumber.ToString();
    }
}
