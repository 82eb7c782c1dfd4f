/*
 * Holds one quiz question: its ID, text, four choice texts, the right choice as an integer, and a
 * question number. The SQLite4Unity3d Column attributes map each property to a table column, for
 * example QuestionContent to Question and ChoiceA to CaseA. The parameterless constructor suits
 * row mapping, and the full constructor builds a question in code.
 */
using System;
using Beebyte.Obfuscator;

[Skip]
public class Question
{
    public Question()
    {
    }

    public Question(string id, string questionContent, string choiceA, string choiceB, string choiceC, string choiceD, int answer, int questionNumber)
    {
        ID = id;
        QuestionContent = questionContent;
        ChoiceA = choiceA;
        ChoiceB = choiceB;
        ChoiceC = choiceC;
        ChoiceD = choiceD;
        RightChoice = answer;
        QuestionNumber = questionNumber;
    }

    [SQLite4Unity3d.Column("id")]
    public string ID { get; set; }
    [SQLite4Unity3d.Column("Question")]
    public string QuestionContent { get; set; }
    [SQLite4Unity3d.Column("CaseA")]
    public string ChoiceA { get; set; }
    [SQLite4Unity3d.Column("CaseB")]
    public string ChoiceB { get; set; }
    [SQLite4Unity3d.Column("CaseC")]
    public string ChoiceC { get; set; }
    [SQLite4Unity3d.Column("CaseD")]
    public string ChoiceD { get; set; }
    /// <summary>
    /// The meaning of each integer value comes from the stored data, not from this class.
    /// </summary>
    [SQLite4Unity3d.Column("TrueCase")]
    public int RightChoice { get; set; }
    [SQLite4Unity3d.Column("q")]
    public int QuestionNumber { get; set; }

    #region Object Override
    /// <summary>
    /// The output labels RightChoice as ChoiceAnswer.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[Question: ID={0}, QuestionContent={1}, ChoiceA={2}, ChoiceB={3}, ChoiceC={4}, ChoiceD={5}, ChoiceAnswer={6}, QuestionNumber={7}]", ID, QuestionContent, ChoiceA, ChoiceB, ChoiceC, ChoiceD, RightChoice, QuestionNumber);
    }
    #endregion
}
