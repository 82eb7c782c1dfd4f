/*
 * Sets the question text on a child TextMesh, picking font size and line width by text length and
 * wrapping it with Utility.SplitLineToFitWidth.
 */
using UnityEngine;
using System;

public class QuestionController : MonoBehaviour
{

    private TextMesh _content;
    public int ContentMaxWidth;
    private const int DefaultFontSize = 45;
    private const int DefaultMaxWidth = 55;
    private const int ExtendFontSize = 30;
    private const int ExtendMaxWidth = 80;
    // Use this for initialization
    void Awake()
    {
        _content = gameObject.GetComponentInChildren<TextMesh>();
        
    }


    public void SetQuestionContent(string content)
    {
        content = content.Trim();

        // The length is measured after trimming. Text over 110 characters gets font 30 and width
        // 80; text of 110 or fewer gets 45 and 55.
        if (content.Length > 110)
        {
            _content.fontSize = ExtendFontSize;
            ContentMaxWidth = ExtendMaxWidth;
        }
        else
        {
            _content.fontSize = DefaultFontSize;
            ContentMaxWidth = DefaultMaxWidth;
        }

        string contentFormatted = Utility.SplitLineToFitWidth(content, ContentMaxWidth);
        _content.text = contentFormatted;
    }


}
