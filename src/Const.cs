/*
 * Letters for choice indexes 0 to 3, used to show answers like "A".
 */
using UnityEngine;

public class Const {
	public static readonly string[] ChoiceLetters = new string[] { "A", "B", "C", "D" };
}
