/*
 * Persists a single integer score as text in a file under the persistent data path.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

public class ScoreManager
{
	private const string CurrentScoreFilename = "CurrentScore.txt";

	public static void SaveScore(int score)
	{
		var filePath = PathUtility.Combine(Application.persistentDataPath, CurrentScoreFilename);
		if (File.Exists(filePath))
		{
			File.Delete(filePath);
		}
		// Invariant culture keeps the number free of separators, so GetScore can parse it back.
		FileUtility.WriteAllText(filePath, score.ToString(CultureInfo.InvariantCulture));
	}

	public static int GetScore()
	{
		var filePath = PathUtility.Combine(Application.persistentDataPath, CurrentScoreFilename);
		if (File.Exists(filePath))
		{
			var textContent = FileUtility.ReadAllText(filePath);
			int intScore;
			if (int.TryParse(textContent, out intScore))
			{
				return intScore;
			}
			// Content that does not parse is treated like a missing file and gives 0.
			return 0;
		}
		return 0;
	}

	public static void DeleteScore()
	{
		var filePath = PathUtility.Combine(Application.persistentDataPath, CurrentScoreFilename);
		// File.Delete raises no error when the file does not exist.
		File.Delete(filePath);
	}
}
