using Xunit;

public class MenuTests : IClassFixture<Server>
{
	readonly Server server;
	public MenuTests(Server server) { this.server = server; }

	[Fact]
	public void J1_StartReadsSettingsAsksServerAndLoadsLevelOne()
	{
		using var game = new Game(null, server.Setting);
		var printed = game.Send("wait 1");
		Assert.Contains("[analytics] app_open", printed);
		Assert.Contains("== Menu ==", printed);
		Assert.Contains("POST /eco/adscfg {\"appid\":\"altp\"", server.Requests);
		Assert.Contains("POST /eco/morecfg", server.Requests);
		Assert.True(game.Logged("ads: banner gg-banner-test"));
		Assert.True(File.Exists(Path.Combine(game.DataDir, "yes1.mp3")));
	}

	[Fact]
	public void J2_SoundButtonTogglesSettingAndMusic()
	{
		using var game = new Game();
		game.Send("tap SoundButton");
		Assert.Contains("sound = 0", File.ReadAllText(Path.Combine(game.DataDir, "Settings.txt")));
		Assert.True(game.Logged("audio BackgroundMusic: stop"));
		game.Send("tap SoundButton");
		Assert.Contains("sound = 1", File.ReadAllText(Path.Combine(game.DataDir, "Settings.txt")));
		Assert.True(game.Logged("audio BackgroundMusic: play", 2));
	}

	[Fact]
	public void J3_StartButtonFadesIntoPlayWithQuestionOne()
	{
		using var game = new Game();
		var printed = game.StartGame();
		Assert.Contains("== Play ==", printed);
		Assert.Contains("QuestionNumber/Content: Câu 1", printed);
		Assert.Matches(@"Question/Content: Kết quả của phép tính \d+ \+ \d+ là bao nhiêu\?", printed);
		foreach (var letter in new[] { "A", "B", "C", "D" }) Assert.Contains("Answer" + letter + "/Content: " + letter + ": ", printed);
		Assert.Contains("Score/Content: $0", printed);
		Assert.Matches(@"Time/Content: 0:(29|30)", printed);
		Assert.True(game.Logged("audio Sound Fx: play"));
	}
}
