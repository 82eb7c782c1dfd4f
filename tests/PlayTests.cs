/*
 * Plays rounds of the Play scene and checks answering, the confirm step, the clock, the prize
 * ladder, the lifelines, buying lifelines with xu, settings, quitting and replay. RightLetter and
 * WrongLetter pick a letter for the current question, Answer submits one and returns the screen
 * text that follows, and Shown reads one field from a screen. Expected prizes follow one ladder:
 * $200 after question 1, $600 after question 2, 4200 at the question-5 milestone, 59200 at
 * question 10 and 424200 after all 15.
 */
using System.Text.RegularExpressions;
using Xunit;

public class PlayTests : IClassFixture<Server>
{
	readonly Server server;
	public PlayTests(Server server) { this.server = server; }

	static string Shown(string screen, string name)
	{
		// Multiline anchors match the name only at a line start and end the capture at the line
		// end. Regex.Escape keeps parentheses and dots in paths such as CallLayer(Clone) literal,
		// and a field that is not shown yields an empty string.
		return Regex.Match(screen, "(?m)^" + Regex.Escape(name) + ": (.*)$").Groups[1].Value;
	}

	[Fact]
	public void RightAnswerAfterConfirmMovesThePrizeOn()
	{
		using var game = new Game();
		game.StartGame();
		string right = game.RightLetter();
		// Confirm is on by default, so tapping an answer first asks for confirmation.
		Assert.Contains("ConfirmAnswerText: Bạn có chắc chắn với câu trả lời này?", game.Send("tap Answer" + right));
		game.Send("tap ConfirmAnswerYes");
		// The wait lets the result play out; question 2 then shows $200 won.
		var screen = game.Send("wait 3");
		Assert.Contains("QuestionNumber/Content: Câu 2", screen);
		Assert.Contains("Score/Content: $200", screen);
		Assert.True(game.Logged("animator Answer" + right + ": RightTrigger"));
	}

	[Fact]
	public void CancelledAnswerLeavesTheQuestionOpen()
	{
		using var game = new Game();
		game.StartGame();
		game.Send("tap Answer" + game.WrongLetter());
		var screen = game.Send("tap ConfirmAnswerCancel");
		Assert.DoesNotContain("ConfirmAnswerText", screen);
		Assert.Contains("Câu 2", game.Answer(game.RightLetter()));
	}

	[Fact]
	public void WrongAnswerShowsTheRightOneAndEndsTheGame()
	{
		using var game = new Game();
		game.StartGame();
		string right = game.RightLetter(), wrong = game.WrongLetter();
		// A wrong answer fires the wrong trigger on the chosen letter and the right trigger on the
		// correct one.
		var screen = game.Answer(wrong);
		Assert.Contains("ResultText: Tiếc quá! Bạn chưa vượt được qua câu số 5.", screen);
		Assert.True(game.Logged("animator Answer" + wrong + ": WrongTrigger"));
		Assert.True(game.Logged("animator Answer" + right + ": RightTrigger"));
	}

	[Fact]
	public void TimeUpEndsTheGameAsAWrongAnswer()
	{
		using var game = new Game();
		game.StartGame();
		// The 30-second clock has not run out after 25 seconds but has after 33, and running out
		// ends the game like a wrong answer.
		Assert.DoesNotContain("ResultText", game.Send("wait 25"));
		var screen = game.Send("wait 8");
		Assert.Contains("ResultText: Tiếc quá!", screen);
		Assert.True(game.Logged("Time up"));
	}

	[Fact]
	public void FifteenRightAnswersWin()
	{
		using var game = new Game();
		game.StartGame();
		string screen = "";
		// After the fifteenth right answer the result shows 424200, and the score field groups
		// thousands with a dot.
		for (int i = 0; i < 15; i++) screen = game.Answer(game.RightLetter());
		Assert.Contains("ResultText: Chúc mừng! Bạn đã vượt qua câu 15. Số tiền bạn đạt được là 424200$.", screen);
		Assert.Contains("Score/Content: $424.200", screen);
	}

	[Fact]
	public void WrongAnswerKeepsOnlyTheLastMilestone()
	{
		using var game = new Game();
		game.StartGame();
		// Five right answers and a wrong sixth keep the question-5 milestone of 4200. After
		// replay, twelve right and a wrong thirteenth fall back to the question-10 milestone of
		// 59200, which the score file also holds.
		for (int i = 0; i < 5; i++) game.Answer(game.RightLetter());
		Assert.Contains("Bạn đã vượt qua câu 5. Số tiền bạn đạt được là 4200$.", game.Answer(game.WrongLetter()));
		game.Send("tap ReplayButton");
		for (int i = 0; i < 12; i++) game.Answer(game.RightLetter());
		Assert.Contains("Bạn đã vượt qua câu 10. Số tiền bạn đạt được là 59200$.", game.Answer(game.WrongLetter()));
		Assert.Equal("59200", File.ReadAllText(Path.Combine(game.DataDir, "CurrentScore.txt")));
	}

	[Fact]
	public void FiftyFiftyRemovesTwoWrongAnswersNeverTheRightOne()
	{
		using var game = new Game();
		game.StartGame();
		// Six rounds repeat the removal, since which two wrong answers go may differ, and each
		// round checks that the right one stays.
		for (int round = 0; round < 6; round++)
		{
			string right = game.RightLetter();
			var screen = game.Send("tap FiftyButton");
			Assert.Equal(2, Regex.Matches(screen, @"Answer\w/Content").Count);
			Assert.Contains("Answer" + right + "/Content", screen);
			game.Answer(right);
			// One-shot without coins: used for this game, back after a replay.
			Assert.Equal(4, Regex.Matches(game.Send("tap FiftyButton"), @"Answer\w/Content").Count);
			game.Answer(game.WrongLetter());
			game.Send("tap ReplayButton");
		}
	}

	[Fact]
	public void AudiencePollSharesAHundredAmongTheShownAnswers()
	{
		using var game = new Game();
		game.StartGame();
		var screen = game.Send("tap AudienceButton");
		// Each percent line is parsed to an int. Four shares summing to 100 mean every answer
		// shows a share and the total is exact.
		var shares = Regex.Matches(screen, @"PercentContent\w: (\d+)%").Select(m => int.Parse(m.Groups[1].Value)).ToList();
		Assert.Equal(4, shares.Count);
		Assert.Equal(100, shares.Sum());
		Assert.DoesNotContain("PercentContent", game.Send("tap CloseAudience"));
		// The poll is one-shot: a second tap shows no percentages.
		Assert.DoesNotContain("PercentContent", game.Send("tap AudienceButton"));
	}

	[Fact]
	public void PhoneAFriendAnswersThroughTheTappedPerson()
	{
		using var game = new Game();
		game.StartGame();
		Assert.Equal(6, Regex.Matches(game.Send("tap CallButton"), @"CallChoice\d/Name").Count);
		var screen = game.Send("tap CallChoice4");
		Assert.Equal("Bác sĩ", Shown(screen, "CallLayer(Clone)/CallChoice4/Name"));
		// After a pick only the chosen friend remains, and the reply names one letter.
		Assert.Single(Regex.Matches(screen, @"CallChoice\d/Name"));
		Assert.Matches("^Phương án [ABCD]$", Shown(screen, "CallLayer(Clone)/AnswerText"));
		Assert.DoesNotContain("CallLayer", game.Send("tap CloseCall"));
	}

	[Fact]
	public void PhoneAFriendIsRightAfterFiftyFifty()
	{
		using var game = new Game();
		game.StartGame();
		game.Send("tap FiftyButton");
		game.Send("tap CallButton");
		// With two wrong answers gone, the friend's reply must be the right letter, even from the
		// first choice.
		Assert.Equal("Phương án " + game.RightLetter(), Shown(game.Send("tap CallChoice1"), "CallLayer(Clone)/AnswerText"));
	}

	[Fact]
	public void ChangeQuestionKeepsTheLevel()
	{
		using var game = new Game();
		game.StartGame();
		for (int i = 0; i < 6; i++) game.Answer(game.RightLetter());
		// After six right answers the game is on question 7. Changing the question swaps its text
		// but keeps the number, and the next right answer moves on to question 8.
		string before = Shown(game.LastScreen, "Question/Content");
		var screen = game.Send("tap ChangeQuestionButton");
		Assert.NotEqual(before, Shown(screen, "Question/Content"));
		Assert.Contains("QuestionNumber/Content: Câu 7", screen);
		Assert.Contains(" - ", Shown(screen, "Question/Content"));
		Assert.Contains("Câu 8", game.Answer(game.RightLetter()));
	}

	[Fact]
	public void UsedLifelineIsBoughtForAThousandXu()
	{
		// Each case seeds the prefs with a balance: 500 is below the 1000-xu price, and 1500
		// leaves 500 after buying.
		foreach (var (xu, left) in new[] { (500, "500 xu"), (1500, "500 xu") })
		{
			var dir = Directory.CreateTempSubdirectory("quiz-test-").FullName;
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "player_xu\t" + xu + "\n");
			using var game = new Game(dir, server.Setting);
			game.Send("wait 1");
			var screen = game.StartGame();
			Assert.Contains("PlayerXu/Content: " + xu + " xu", screen);
			// The first tap uses the free 50/50; a second tap on the used lifeline offers to buy
			// it.
			game.Send("tap FiftyButton");
			Assert.Contains("BuyHelpText: Bạn có muốn dùng 1000 xu", game.Send("tap FiftyButton"));
			screen = game.Send("tap ConfirmBuyHelp");
			if (xu < 1000)
			{
				Assert.Contains("BuyHelpText: Bạn không đủ xu để mua lượt trợ giúp.", screen);
				// Refused for lack of xu, cancelling leaves the two answers from the free use.
				Assert.Equal(2, Regex.Matches(game.Send("tap CancelBuyHelp"), @"Answer\w/Content").Count);
			}
			else
			{
				Assert.Contains("PlayerXu/Content: " + left, screen);
				// Bought again on a set already halved, 50/50 leaves only the right answer.
				Assert.Single(Regex.Matches(screen, @"Answer\w/Content"));
				Assert.Contains("Answer" + game.RightLetter() + "/Content", screen);
			}
			Assert.Contains("Câu 2", game.Answer(game.RightLetter()));
		}
	}

	[Fact]
	public void SettingsToggleSoundAndConfirmAndStopTheClock()
	{
		using var game = new Game();
		game.StartGame();
		Assert.Contains("SettingTitle: Cài đặt", game.Send("tap SettingButton"));
		game.Send("tap SoundSetting");
		game.Send("tap ConfirmSetting");
		// Both toggles are written to the settings file at once. With confirm off, the later
		// answer skips the confirm step.
		Assert.Equal("sound = 0\nconfirmAnswer = 0\n", File.ReadAllText(Path.Combine(game.DataDir, "Settings.txt")));
		Assert.True(game.Logged("audio GameController: stop"));
		// While the settings panel is open the clock stands still, so 40 seconds, past the
		// 30-second limit, end nothing.
		Assert.DoesNotContain("ResultText", game.Send("wait 40"));
		Assert.DoesNotContain("SettingTitle", game.Send("tap CloseSettingButton"));
		Assert.Contains("Câu 2", game.Answer(game.RightLetter(), confirm: false));
	}

	[Fact]
	public void ExitGoesToTheMenuAndClosesTheBanner()
	{
		using var game = new Game(null, server.Setting);
		game.Send("wait 1");
		game.StartGame();
		game.Send("tap SettingButton");
		game.Send("tap ExitGameButton");
		Assert.Contains("== Menu ==", game.Send("wait 2"));
		// Leaving Play destroys the banner loaded at start-up.
		Assert.True(game.Logged("ads: banner gg-banner-test destroyed"));
	}

	[Fact]
	public void QuitPromptCancelsOrEndsWithTheMoneyWon()
	{
		using var game = new Game();
		game.StartGame();
		Assert.Contains("QuitText:", game.Send("tap BackButton"));
		Assert.DoesNotContain("QuitText", game.Send("tap CancelQuit"));
		game.Answer(game.RightLetter());
		game.Answer(game.RightLetter());
		game.Send("tap BackButton");
		// Quitting after two right answers ends as a win of the $600 already won, not a fall back
		// to a milestone.
		Assert.Contains("ResultText: Chúc mừng! Bạn đã vượt qua câu 2. Số tiền bạn đạt được là 600$.", game.Send("tap ConfirmQuit"));
	}

	[Fact]
	public void EndSavesScoreTracksAndReplayStartsAgain()
	{
		using var game = new Game();
		game.StartGame();
		// Seven right answers and a wrong eighth keep the question-5 milestone, so the score file
		// holds 4200 and the tracking end call carries 5.
		for (int i = 0; i < 7; i++) game.Answer(game.RightLetter());
		game.Answer(game.WrongLetter());
		Assert.Equal("4200", File.ReadAllText(Path.Combine(game.DataDir, "CurrentScore.txt")));
		Assert.True(game.Logged("android currentActivity.startGameTracking()"));
		Assert.True(game.Logged("android currentActivity.endGameTracking(5)"));
		var screen = game.Send("tap ReplayButton");
		Assert.DoesNotContain("ResultText", screen);
		Assert.Contains("QuestionNumber/Content: Câu 1", screen);
		Assert.Contains("Score/Content: $0", screen);
		Assert.Contains("[analytics] START_NEW_GAME", screen);
		// Replay resets to question 1 and $0, logs a new-game event and starts tracking a second
		// time.
		Assert.True(game.Logged("android currentActivity.startGameTracking()", 2));
	}
}
