/*
 * Checks the Menu of a Game started with or without the shared Server's setting: start-up
 * requests, sound and guide buttons, the back-key quit popup, promotion popups and banners, the
 * more-games list and the offer wall with its coin credit. Assertions read the text Send returns,
 * the game log, files in the game's data folder and the requests the Server recorded. Some tests
 * start a second Game on the same folder to check what the first one saved.
 */
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests : IClassFixture<Server>
{
	readonly Server server;
	public MenuTests(Server server) { this.server = server; }

	[Fact]
	public void StartReadsSettingsAsksServerAndLoadsLevelOne()
	{
		// With the server setting, start-up posts the ad and promotion config requests, loads the
		// test banner id and puts a sound file into the data folder.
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
	public void SoundButtonTogglesSettingAndMusic()
	{
		using var game = new Game();
		game.Send("tap SoundButton");
		Assert.Contains("sound = 0", File.ReadAllText(Path.Combine(game.DataDir, "Settings.txt")));
		Assert.True(game.Logged("audio BackgroundMusic: stop"));
		game.Send("tap SoundButton");
		Assert.Contains("sound = 1", File.ReadAllText(Path.Combine(game.DataDir, "Settings.txt")));
		// The play line must now appear twice, once from start-up and once from this tap.
		Assert.True(game.Logged("audio BackgroundMusic: play", 2));
	}

	[Fact]
	public void StartButtonFadesIntoPlayWithQuestionOne()
	{
		using var game = new Game();
		var printed = game.StartGame();
		Assert.Contains("== Play ==", printed);
		Assert.Contains("QuestionNumber/Content: Câu 1", printed);
		Assert.Matches(@"Question/Content: Kết quả của phép tính \d+ \+ \d+ là bao nhiêu\?", printed);
		foreach (var letter in new[] { "A", "B", "C", "D" }) Assert.Contains("Answer" + letter + "/Content: " + letter + ": ", printed);
		Assert.Contains("Score/Content: $0", printed);
		// The clock may tick once before the screen prints, so either 0:30 or 0:29 passes.
		Assert.Matches(@"Time/Content: 0:(29|30)", printed);
		Assert.True(game.Logged("audio Sound Fx: play"));
	}

	[Fact]
	public void GuideShowsAndItsConfirmHidesIt()
	{
		using var game = new Game();
		Assert.Contains("GuideText: Trả lời đúng 15 câu hỏi", game.Send("tap GuideButton"));
		Assert.DoesNotContain("GuideText", game.Send("tap GuideConfirmButton"));
	}

	[Fact]
	public void BackKeyAsksBeforeQuitting()
	{
		using var game = new Game();
		Assert.Contains("[popup] Thông báo: Bạn có chắc chắn muốn thoát trò chơi? [Ok] [Cancel]", game.Send("key escape"));
		Assert.DoesNotContain("[popup]", game.Send("popup Cancel"));
		game.Send("key escape");
		Assert.Contains("[quit]", game.Send("popup Ok"));
	}

	[Fact]
	public void RotationFallsBackToTheHousePopup()
	{
		using var game = new Game(null, server.Setting);
		// Two guide open-close rounds with waits come before the house popup, whose impression
		// line shows up within the next three seconds of waiting.
		game.Send("wait 1");
		game.Send("tap GuideButton");
		game.Send("tap GuideConfirmButton");
		game.Send("wait 1");
		game.Send("tap GuideButton");
		game.Send("tap GuideConfirmButton");
		Assert.Matches(@"\[analytics\] IMPS_com\.example\.quiz\.\w+_P1", game.Send("wait 3"));
		var printed = game.Send("tap HousePopup");
		Assert.Matches(@"\[open url\] market://details\?id=com\.example\.quiz\.\w+", printed);
		Assert.Matches(@"\[analytics\] CLICKS_com\.example\.quiz\.\w+_P1", printed);
		// Once tapped, the popup leaves the screen.
		Assert.Contains("no such object on the screen", game.Send("tap HousePopup"));
		// The saved choice of the full-screen ad, with no ad ids at all, falls back to an end.
		var dir = Directory.CreateTempSubdirectory("quiz-test-").FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "altp_show_native\t1\n");
		// Nothing answers at this loopback port, so this and later games using it run with the
		// server down.
		using var fullScreen = new Game(dir, "QUIZ_BASE_URL=http://127.0.0.1:9");
		Assert.Contains("== Menu ==", fullScreen.Send("wait 1"));
	}

	[Fact]
	public void BannerCloseLoadsTheNextImage()
	{
		using var game = new Game(null, server.Setting);
		game.Send("wait 1");
		// Closing the banner requests another promoted app's banner image and removes the close
		// button.
		game.Send("tap General/banner/CloseButton");
		game.Send("wait 1");
		Assert.Matches(@"GET /eco/img/com\.example\.quiz\.\w+-banner\.png", server.Requests);
		Assert.Contains("no such object on the screen", game.Send("tap General/banner/CloseButton"));
	}

	[Fact]
	public void MoreGamesListsTheAppsNotInstalled()
	{
		// The math app is reported installed, so its title, Toán nhanh, is left out of the list.
		using var game = new Game(null, server.Setting, "QUIZ_INSTALLED=com.example.quiz.math");
		game.Send("wait 1");
		var screen = game.Send("tap MoreGames");
		Assert.Contains("HotItem(Clone)/Title: Đố vui thủ đô", screen);
		Assert.Contains("HotItem(Clone)/Title: Nối chữ", screen);
		Assert.DoesNotContain("Toán nhanh", screen);
		var printed = game.Send("tap HotItem(Clone)");
		Assert.Contains("[open url] market://details?id=com.example.quiz.capital", printed);
		Assert.Contains("[analytics] CLICKS_com.example.quiz.capital_B", printed);
		Assert.DoesNotContain("HotItem", game.Send("tap CloseHotGames"));
	}

	[Fact]
	public void CrossPromotionPicksOpensAndKeepsItsCache()
	{
		// Maps each promoted title to its package suffix, so the store link can be checked against
		// whichever app the Menu shows.
		var names = new Dictionary<string, string> { ["Đố vui thủ đô"] = "capital", ["Toán nhanh"] = "math", ["Nối chữ"] = "words" };
		string dir;
		using (var game = new Game(null, server.Setting))
		{
			dir = game.DataDir;
			var shown = Regex.Match(game.Send("wait 1"), "AdsButton/AppName: (.*)").Groups[1].Value;
			Assert.Contains("[open url] market://details?id=com.example.quiz." + names[shown], game.Send("tap AdsAppButton"));
			Assert.Contains("[open url] " + server.Url + "/eco/policy.html", game.Send("tap PolicyButton"));
			// The IncentiveAds pref holds the promotion list as a JSON object with one property
			// per app, three here.
			var cache = Regex.Match(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")), "IncentiveAds\t(.*)").Groups[1].Value;
			Assert.Equal(3, System.Text.Json.JsonDocument.Parse(cache).RootElement.EnumerateObject().Count());
		}
		// A second game on the same folder with the server down still shows one of the three
		// cached titles.
		using (var offline = new Game(dir, "QUIZ_BASE_URL=http://127.0.0.1:9"))
			Assert.Contains(Regex.Match(offline.Send("wait 1"), "AdsButton/AppName: (.*)").Groups[1].Value, names.Keys);
		// A fresh folder with the server down has no cache. Tapping the app button then opens
		// nothing and must not log an exception.
		using (var empty = new Game(null, "QUIZ_BASE_URL=http://127.0.0.1:9"))
		{
			empty.Send("wait 1");
			Assert.DoesNotContain("[open url]", empty.Send("tap AdsAppButton"));
			Assert.False(empty.Logged("exception"));
		}
	}

	[Fact]
	public void ConfigIsSavedAndANewerVersionOffersTheUpdate()
	{
		using (var game = new Game())
			Assert.Contains("no such object on the screen: MoreGames", game.Send("tap MoreGames"));
		using (var game = new Game(null, server.Setting, "QUIZ_INSTALLED=com.example.quiz.words"))
		{
			// Here start-up ends in an update popup whose Ok opens the base package's store page.
			// The config's ad ids and rates are saved to the prefs, and the installed words app is
			// reported to the server.
			Assert.Contains("[popup] Cập nhật: Ứng dụng đã có phiên bản mới.", game.Send("wait 1"));
			Assert.Contains("[open url] market://details?id=com.example.quiz", game.Send("popup Ok"));
			var prefs = File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.txt"));
			foreach (var pair in new[] { "GG_popup\tgg-popup-test", "FB_native\tfb-native-test", "FB_pro\t30", "GG_pro\t30", "GM_pro\t40" })
				Assert.Contains(pair, prefs);
			Assert.Contains("\"app\":\"com.example.quiz.words\",\"install\":true", server.Requests);
			Assert.Contains("HotItem(Clone)", game.Send("tap MoreGames"));
		}
	}

	[Fact]
	public void CoinButtonSnapsToAnEdgeOpensTheOfferWallAndCreditsTheXu()
	{
		using var game = new Game(null, server.Setting);
		game.Send("wait 1");
		// Dropped at (300, 600), the coin button ends at (300, 670), snapped rather than left
		// where it was let go.
		Assert.Contains("AEButton at (300, 670)", game.Send("drag AEButton 300 600"));
		var printed = game.Send("tap AEButton");
		Assert.Contains("[webview] load " + server.Url + "/eco/offerwall?appid=altp&clientid=altp_eco_", printed);
		Assert.Contains("WebViewPanel/WebViewHeader: 0 xu", printed);
		game.Send("wait 1");
		// The first check credits 1500 xu and updates the header. A second check credits 0, so the
		// credit is paid once.
		game.Send("tap AECheckButton");
		var screen = game.Send("wait 1");
		Assert.Contains("[popup] Thông báo: Bạn được cộng 1500 xu vào tài khoản.", screen);
		Assert.Contains("WebViewHeader: 1500 xu", screen);
		game.Send("popup Ok");
		game.Send("tap AECheckButton");
		Assert.Contains("Bạn được cộng 0 xu", game.Send("wait 1"));
		game.Send("popup Ok");
		Assert.Contains("WebViewHeader: Hướng dẫn", game.Send("tap AEHelpButton"));
		// The first close leaves the help page and shows the web view again; the second close
		// removes the panel.
		Assert.Contains("[webview] show", game.Send("tap AECloseButton"));
		Assert.DoesNotContain("WebViewPanel", game.Send("tap AECloseButton"));
		// The credited xu persist in the prefs file under player_xu.
		Assert.Contains("player_xu\t1500", File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.txt")));
	}

	[Fact]
	public void CheckWithTheServerDownShowsTheErrorPopup()
	{
		// A private server is used so that stopping it once the offer wall is open leaves the
		// shared fixture running. The check then fails and shows the error popup.
		var own = new Server();
		using var game = new Game(null, own.Setting);
		game.Send("wait 1");
		game.Send("tap AEButton");
		own.Dispose();
		game.Send("tap AECheckButton");
		Assert.Contains("[popup] Thông báo: Có lỗi xảy ra. Xin vui lòng thử lại", game.Send("wait 1"));
	}

	[Fact]
	public void NameFieldShowsTheTypedText()
	{
		using var game = new Game();
		Assert.Contains("NameField/Content: Lan Anh", game.Send("type Lan Anh"));
	}
}
