/*
 * Word-wraps text at spaces into lines of at most a given length; a word longer than that still
 * gets a line of its own.
 */
using System;
using UnityEngine;

public static class Utility
{

    public static string SplitLineToFitWidth(string input, int lineLength)
    {
        char[] separators = { ' ' };
        string[] words = input.Split(separators);
        string result = String.Empty;
        string line = String.Empty;
        foreach (string item in words)
        {
            // Each candidate begins with a space, which Substring(1) drops at the end; e.g. "ab cd
            // ef" with length 5 gives the lines "ab" and "cd ef".
            string newWord = line + " " + item;

            if (newWord.Length > lineLength)
            {
                result = result + (line + "\n");
                line = item;
            }
            else
            {
                line = newWord;
            }
        }
        result += line;
        return result.Substring(1, result.Length - 1);
    }

}
