/*
 * Opens the built game's assets file yes1.mp3 as a read-only SQLite database and checks every
 * question: its answer key solves the question's sum, its four choices differ, and levels 1 to 15
 * each hold at least 100 questions.
 */
using Microsoft.Data.Sqlite;
using Xunit;

public class DataTests
{
	[Fact]
	public void QuestionDatabaseHasAHundredRightQuestionsForEachLevel()
	{
		var database = Path.Combine(Path.GetDirectoryName(Game.Built("Game")), "assets", "yes1.mp3");
		using var connection = new SqliteConnection("Data Source=" + database + ";Mode=ReadOnly;Pooling=False");
		connection.Open();
		var command = connection.CreateCommand();
		command.CommandText = "SELECT q, Question, CaseA, CaseB, CaseC, CaseD, TrueCase FROM question";
		var perLevel = new int[16];
		using var reader = command.ExecuteReader();
		while (reader.Read())
		{
			var parts = reader.GetString(1).Split(' ');
			// Words 5 to 7 are operand, sign and operand; any sign but + or - counts as a product,
			// so 12 x 3 gives 36.
			long a = long.Parse(parts[5]), b = long.Parse(parts[7]);
			long result = parts[6] == "+" ? a + b : parts[6] == "-" ? a - b : a * b;
			int trueCase = reader.GetInt32(6);
			Assert.InRange(trueCase, 1, 4);
			// TrueCase 1 to 4 picks CaseA to CaseD, columns 2 to 5.
			Assert.Equal(result.ToString(), reader.GetString(1 + trueCase));
			Assert.Equal(4, new[] { 2, 3, 4, 5 }.Select(reader.GetString).Distinct().Count());
			perLevel[reader.GetInt32(0)]++;
		}
		for (int level = 1; level <= 15; level++) Assert.True(perLevel[level] >= 100, "level " + level);
	}
}
