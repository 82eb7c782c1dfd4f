/*
 * Drives the leaderboard scene with the shared Server fixture and counts ranking rows in the
 * screen text that Send returns. Each test opens the scene from the Menu, then signs in, cancels,
 * fails to sign in, meets a down server or is offline, and checks the left ranking, the right user
 * row, the log and the server's recorded requests.
 */
using System.Text.RegularExpressions;
using Xunit;

public class LeaderboardTests : IClassFixture<Server>
{
	readonly Server server;
	public LeaderboardTests(Server server) { this.server = server; }

	/// <summary>
	/// Counts one panel's rows. With (?m) the ^ anchors at every line start, so a LeftPanel pattern
	/// never hits RightPanel lines, and matching only the Name field gives one hit per item: twenty
	/// left Name lines return 20.
	/// </summary>
	static int Listed(string screen, string panel)
	{
		return Regex.Matches(screen, "(?m)^" + panel + @"/LeaderboardItem\(Clone\)/Name: ").Count;
	}

	/// <summary>Taps the Menu's leaderboard button and waits for the scene.</summary>
	static string Open(Game game)
	{
		game.Send("tap LeaderboardButton");
		return game.Send("wait 2");
	}

	[Fact]
	public void ConnectSignsInPostsTheScoreAndRanksTheUser()
	{
		// The user in the setting is what a successful sign-in yields. Six right answers and a
		// wrong seventh end at the question-5 milestone, the $4200 later posted.
		using var game = new Game(null, server.Setting, "QUIZ_FACEBOOK_USER={\"id\":\"fb-j15\",\"name\":\"Người Chơi\"}");
		game.Send("wait 1");
		game.StartGame();
		for (int i = 0; i < 6; i++) game.Answer(game.RightLetter());
		game.Answer(game.WrongLetter());
		game.Send("tap ExitButton");
		game.Send("wait 2");
		var screen = Open(game);
		Assert.Contains("FacebookPromptText: Kết nối Facebook", screen);
		Assert.Equal(0, Listed(screen, "LeftPanel"));
		var printed = game.Send("tap ConnectFacebookButton");
		// Output of both the tap and the wait is kept for the login check, while only the wait
		// output serves as the screen.
		printed += screen = game.Send("wait 1");
		Assert.Contains("[analytics] LOGIN_FACEBOOK", printed);
		Assert.Equal(20, Listed(screen, "LeftPanel"));
		Assert.DoesNotContain("FacebookPromptText", screen);
		Assert.Contains("RightPanel/LeaderboardItem(Clone)/Name: Người Chơi", screen);
		Assert.Contains("RightPanel/LeaderboardItem(Clone)/Score: $4200", screen);
		Assert.DoesNotContain("LoadingText", screen);
		Assert.Contains("\"fb_basic_info\":{\"id\":\"fb-j15\"", server.Requests);
		// The score file written at game end is expected gone once the score is posted.
		Assert.False(File.Exists(Path.Combine(game.DataDir, "CurrentScore.txt")));
		game.Send("tap CloseLeaderboardButton");
		Assert.Contains("== Menu ==", game.Send("wait 2"));
		// Reopening shows no prompt and lists the user again, so the sign-in outlives the scene.
		screen = Open(game);
		Assert.DoesNotContain("FacebookPromptText", screen);
		Assert.Contains("Name: Người Chơi", screen);
	}

	[Fact]
	public void CancelShowsTheRankingWithoutAUser()
	{
		using var game = new Game(null, server.Setting);
		Open(game);
		game.Send("tap CancelConnectFacebookButton");
		var screen = game.Send("wait 1");
		Assert.Equal(20, Listed(screen, "LeftPanel"));
		Assert.Equal(0, Listed(screen, "RightPanel"));
		Assert.Contains("\"fid\":\"-1\"", server.Requests);
	}

	[Fact]
	public void FailedSignInShowsTheRankingWithoutAUser()
	{
		using var game = new Game(null, server.Setting);
		Open(game);
		game.Send("tap ConnectFacebookButton");
		var screen = game.Send("wait 1");
		Assert.Equal(20, Listed(screen, "LeftPanel"));
		// No user is set here, so the connect attempt fails and logs an empty user line, yet the
		// ranking still loads.
		Assert.True(game.Logged("PostUserInfo: \n"));
	}

	[Fact]
	public void ServerDownListsNothingAndHidesTheIndicator()
	{
		using var game = new Game(null, "QUIZ_BASE_URL=http://127.0.0.1:9", "QUIZ_FACEBOOK_USER={\"id\":\"fb-down\",\"name\":\"Lan\"}");
		Open(game);
		game.Send("tap ConnectFacebookButton");
		var screen = game.Send("wait 2");
		Assert.Equal(0, Listed(screen, "LeftPanel"));
		Assert.DoesNotContain("LoadingText", screen);
		Assert.True(game.Logged("get user ranking error"));
	}

	[Fact]
	public void OfflineNoticeGoesBackToTheMenu()
	{
		using var game = new Game(null, "QUIZ_OFFLINE=1");
		var screen = Open(game);
		Assert.Contains("== Leaderboard ==", screen);
		Assert.Contains("NoInternetText: Không có kết nối mạng.", screen);
		game.Send("tap NoInternetButton");
		screen = game.Send("wait 1");
		Assert.Contains("== Menu ==", screen);
		Assert.DoesNotContain("NoInternetText", screen);
	}
}
