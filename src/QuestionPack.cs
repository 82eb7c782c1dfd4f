/*
 * Caches lists of question IDs from DataService, one list per question number. Each call takes the
 * first ID, removes it, and loads that question.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public static class QuestionPack
{
    private static List<List<string>> QPack;

    static QuestionPack()
    {
        QPack = new List<List<string>>();
    }

    public static void Init()
    {
        if (QPack.Count == 0)
        {
            QPack.Add(DataService.Instance.GetListQuestionsNumber(1, 100));
        }
    }


    public static Question GetQuestion(int questionNumber)
    {
        int index = questionNumber - 1;
        // A number above the list count appends a new list, which sits at index number minus one
        // only when numbers are requested in order. An emptied list is refilled in place.
        if (questionNumber > QPack.Count)
        {
            List<string> list = DataService.Instance.GetListQuestionsNumber(questionNumber, 100);
            QPack.Add(list);
        }
        else if (QPack[index].Count == 0)
        {
            List<string> list = DataService.Instance.GetListQuestionsNumber(questionNumber, 100);
            QPack[index].AddRange(list);
        }

        string id = QPack[index][0];
        QPack[index].RemoveAt(0);

        return DataService.Instance.GetQuestion(id);
    }
}
