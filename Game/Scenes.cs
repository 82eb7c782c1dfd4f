// The scenes Menu, Play and Leaderboard, as the host program builds them: the objects, names,
// children and components that the scripts look up, public fields wired, UI buttons wired to the
// scripts' handlers, and blank placeholder art.
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Menu, Play and Leaderboard scenes from code. Register hands each builder to Host
/// under its scene name, and the builder then creates every object and wires every field and
/// listener the scripts need. The only state shared between builds is the Blank sprite.
/// </summary>
static class Scenes
{
	/// <summary>
	/// A single 1×1 sprite, pivoted at its centre, is shared by every sprite renderer, button state
	/// sprite and disabled sprite. Its texture is also the one Fading draws.
	/// </summary>
	static readonly UnityEngine.Sprite Blank = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

	/// <summary>
	/// This must run before any of these names is loaded. Program.Main calls it just before
	/// Host.LoadScene("Menu").
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Menu", Menu);
		Host.RegisterScene("Play", Play);
		Host.RegisterScene("Leaderboard", Leaderboard);
	}

	/// <summary>
	/// The parent is set before the position, with worldPositionStays false. The later assignment
	/// to transform.position then places the object at world (x, y, 0), whatever the parent's
	/// position. The active flag is set last, so an inactive object still gets its parent and
	/// position.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.position = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The MeshRenderer matters to PrintScreen. PrintScreen only prints a TextMesh whose renderer
	/// is enabled and whose text is not empty, so a label created with the default empty text stays
	/// off the printed screen until a script fills it.
	/// </summary>
	static TextMesh Label(string name, GameObject parent, string text = "")
	{
		var go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		var mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>A sprite object with a script, tapped through its OnMouse messages.</summary>
	static T Sprite<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
	{
		var go = Obj(name, parent, true, x, y);
		go.AddComponent<SpriteRenderer>().sprite = Blank;
		var script = go.AddComponent<T>();
		// The pattern also matches subclasses of ButtonController, so each button script gets
		// Blank for its normal, pressed and released sprites.
		if (script is ButtonController button) button.NormalSprite = button.MouseDownSprite = button.MouseUpSprite = Blank;
		return script;
	}

	static Text UIText(string name, GameObject parent, string text = "")
	{
		var t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A listener is added only when a target is given. In that case the method name and the
	/// optional argument go to AddPersistentListener. Program's tap command invokes onClick on any
	/// object with a Button, so this is how these buttons get pressed.
	/// </summary>
	static Button UIButton(string name, GameObject parent, Component target = null, string method = null, object arg = null)
	{
		var go = Obj(name, parent);
		go.AddComponent<Image>();
		var button = go.AddComponent<Button>();
		if (target != null) button.onClick.AddPersistentListener(target, method, arg);
		return button;
	}

	/// <summary>
	/// Every scene gets a camera tagged MainCamera and one object carrying both SceneManager and
	/// Fading. Fading starts fully opaque and fading in, drawing Blank's texture.
	/// </summary>
	static void Common()
	{
		var camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var sceneManager = Obj("SceneManager");
		sceneManager.AddComponent<SceneManager>();
		sceneManager.AddComponent<Fading>().fadeOutTexture = Blank.texture;
	}

	/// <summary>The ad rotation with its house popup and native ad panel.</summary>
	static void Ads()
	{
		var ads = Obj("UnitySytalinAd");
		ads.AddComponent<CanvasRenderer>();
		var sytalin = ads.AddComponent<UnitySytalinAd>();
		// The house popup starts inactive. It carries an Image and a Button of its own and has a
		// child button named Button.
		var popup = Obj("HousePopup", ads, false);
		popup.AddComponent<Image>();
		popup.AddComponent<Button>();
		UIButton("Button", popup);
		sytalin.native_ixredor = popup;
		var panel = Obj("NativeAdPanel", ads, false);
		var native = Obj("NativeAd", panel);
		var callToAction = UIButton("CallToActionButton", native).gameObject;
		UIText("CallToAction", callToAction);
		// Each label gets a Button next to its Text, which makes the title and social context
		// clickable.
		UIText("TitleLabel", native).gameObject.AddComponent<Button>();
		UIText("SocialContextLabel", native).gameObject.AddComponent<Button>();
		UIButton("CloseButton", native);
		UIButton("CoverImage", native);
		UIButton("IconImage", native);
		sytalin.native_fb = native;
		sytalin.panel_fb = panel;
		// adChoices is a non-public instance field, so it can only be set through reflection. If
		// the field is renamed or made static, GetField returns null and this line throws, which
		// stops the scene build.
		typeof(UnitySytalinAd).GetField("adChoices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(sytalin, Obj("AdChoices", native).AddComponent<AdChoices>());
	}

	static void Menu()
	{
		Common();
		// General and AECanvas first: the other scripts read what they set up.
		var general = Obj("General");
		general.AddComponent<CanvasRenderer>();
		var generalScript = general.AddComponent<General>();
		generalScript._banner_height = 50;
		generalScript.banner = UIButton("banner", general).gameObject;
		UIButton("CloseButton", generalScript.banner);
		generalScript.noInternetPanel = Obj("NoInternetPanel", general, false);
		UIText("NoInternetText", generalScript.noInternetPanel, "Không có kết nối mạng. Vui lòng kiểm tra lại.");
		var noInternetButton = UIButton("NoInternetButton", generalScript.noInternetPanel).gameObject.AddComponent<NoInternetPopupConfirmButtonController>();
		// The confirm button's script holds the same panel as General, and its click (next line)
		// calls ClosePopup on that script.
		noInternetButton.noInternetPanel = generalScript.noInternetPanel;
		noInternetButton.GetComponent<Button>().onClick.AddPersistentListener(noInternetButton, "ClosePopup");

		Obj("AECanvas").AddComponent<AECanvas>();
		Obj("BackgroundMusic").AddComponent<AudioSource>();
		Sprite<SoundButtonController>("SoundButton", null, 7, 4);
		Sprite<StartButtonController>("StartButton");

		// The guide layer starts inactive. The guide button and the confirm button inside the
		// layer are both given this same object.
		var guideLayer = Obj("GuideLayer", null, false);
		Label("GuideText", guideLayer, "Trả lời đúng 15 câu hỏi để nhận giải thưởng cao nhất. Mỗi câu có 30 giây và bốn quyền trợ giúp: 50:50, hỏi ý kiến khán giả, gọi điện thoại cho người thân và đổi câu hỏi.");
		Sprite<GuideConfirmButtonController>("GuideConfirmButton", guideLayer).GuidePanel = guideLayer;
		Sprite<GuideButtonController>("GuideButton", null, -7, -4).GuideLayer = guideLayer;

		var menu = Obj("MenuController").AddComponent<MenuController>();
		menu.StartGameSound = new AudioClip();
		var hotGames = Obj("HotGames").AddComponent<HotGamesController>();
		// MoreGames calls HotGamesSetActive(true) on the controller, and CloseHotGames below calls
		// it with false. Between them they toggle the panel, which starts inactive.
		menu.MoreGames = UIButton("MoreGames", null, hotGames, "HotGamesSetActive", true).gameObject;
		menu.BKBtn = Obj("BKBtn");
		menu.BKBtn.AddComponent<Image>();
		hotGames.panel_hg = Obj("HotGamesPanel", null, false);
		hotGames.contentHotGames = Obj("Content", hotGames.panel_hg).transform;
		UIButton("CloseHotGames", hotGames.panel_hg, hotGames, "HotGamesSetActive", false);
		// HotItem is kept only as the controller's prefabHotItem template. Its Icon, Title and
		// Description children are wired into the HotItemController's fields.
		var item = Host.Prefab(Obj("HotItem"));
		item.AddComponent<Image>();
		item.AddComponent<Button>();
		hotGames.prefabHotItem = item.AddComponent<HotItemController>();
		hotGames.prefabHotItem.icon = Obj("Icon", item).AddComponent<Image>();
		hotGames.prefabHotItem.title = UIText("Title", item);
		hotGames.prefabHotItem.des = UIText("Description", item);

		var leaderboardButton = UIButton("LeaderboardButton", null);
		// The listener is added after the button exists because its target component is put on the
		// button's own object.
		leaderboardButton.onClick.AddPersistentListener(leaderboardButton.gameObject.AddComponent<LeaderboardButtonController>(), "OnButtonClicked");

		var adsButton = Obj("AdsButton").AddComponent<AdsButtonController>();
		adsButton.AppNameText = UIText("AppName", adsButton.gameObject);
		adsButton.AppIconImage = Obj("AppIcon", adsButton.gameObject).AddComponent<Image>();
		// Both buttons target the one AdsButtonController: this one calls OnClick, and the policy
		// button calls OnClickPolicyButton.
		UIButton("AdsAppButton", adsButton.gameObject, adsButton, "OnClick");
		UIButton("PolicyButton", adsButton.gameObject, adsButton, "OnClickPolicyButton");

		var nameField = Obj("NameField");
		Label("Content", nameField);
		nameField.AddComponent<NameFieldController>();

		Ads();

		Obj("UniWebView").AddComponent<UniWebView>();
		var webViewPanel = Obj("WebViewPanel", null, false);
		// The AE button starts inactive. Its click calls AEButton on the AEManager on the same
		// object, and WebSettingLoader gets a reference to it at the end.
		var aeButton = Obj("AEButton", null, false, 1200, 360);
		var aeManager = aeButton.AddComponent<AEManager>();
		aeButton.AddComponent<Image>();
		aeButton.AddComponent<Button>().onClick.AddPersistentListener(aeManager, "AEButton");
		aeManager.panel_webview = webViewPanel;
		aeManager.textHeader = UIText("WebViewHeader", webViewPanel);
		UIButton("AEHelpButton", webViewPanel, aeManager, "HelpButton");
		UIButton("AECloseButton", webViewPanel, aeManager, "CloseButton");
		UIButton("AECheckButton", webViewPanel, aeManager, "CheckAEButton");
		Obj("WebSettingLoader").AddComponent<WebSettingLoader>().AE_button = aeButton;
	}

	static void Play()
	{
		Common();
		var controllerObject = Obj("GameController");
		controllerObject.tag = "GameController";
		controllerObject.AddComponent<AudioSource>();
		var controller = controllerObject.AddComponent<PlaySceneController>();

		// Label returns the TextMesh of the Content child. Going up through transform.parent
		// reaches the Question object at (0, 1), and the QuestionController is added there, above
		// its Content label. The same chain is used for QuestionNumber, Time and PlayerXu.
		Label("Content", Obj("Question", null, true, 0, 1)).gameObject.transform.parent.gameObject.AddComponent<QuestionController>();
		controller.AnswerChoices = new AnswerChoiceController[4];
		for (int i = 0; i < 4; i++)
		{
			// The answers form a 2×2 grid. For i=0 the position is (-5,-1), for i=1 (5,-1), for
			// i=2 (-5,-3) and for i=3 (5,-3). AnswerIndex i equals the slot in AnswerChoices and
			// _availableChoices that CheckAnswer compares with RightChoice - 1.
			var answer = Obj("Answer" + Const.ChoiceLetters[i], null, true, i % 2 == 0 ? -5 : 5, i < 2 ? -1 : -3);
			answer.AddComponent<SpriteRenderer>().sprite = Blank;
			answer.AddComponent<Animator>();
			Label("Content", answer);
			controller.AnswerChoices[i] = answer.AddComponent<AnswerChoiceController>();
			controller.AnswerChoices[i].AnswerIndex = i;
		}
		Label("Content", Obj("QuestionNumber")).transform.parent.gameObject.AddComponent<QuestionNumberController>();
		Label("Content", Obj("Time")).transform.parent.gameObject.AddComponent<TimeController>();

		var back = Sprite<BackButtonController>("BackButton", null, -8, 4);
		var setting = Sprite<SettingButtonController>("SettingButton", null, 8, 4);
		var score = Obj("Score");
		// QuestScore is static, so the label can show its first entry before the ScoreController
		// is added.
		Label("Content", score, ScoreController.QuestScore[0]);
		var scoreController = score.AddComponent<ScoreController>();
		// The score controller is handed the back and setting buttons created just above.
		scoreController.backBtn = back.gameObject;
		scoreController.settingBtn = setting.gameObject;
		Label("Content", Obj("PlayerXu")).transform.parent.gameObject.AddComponent<PlayerXuController>();

		var help = Obj("HelpLayer");
		help.AddComponent<HelpLayerController>();
		// Each of the four lifeline buttons sits under HelpLayer and gets Blank as its disabled
		// sprite.
		Sprite<FiftyButtonController>("FiftyButton", help).DisableSprite = Blank;
		Sprite<AudienceButtonController>("AudienceButton", help).DisableSprite = Blank;
		Sprite<CallButtonController>("CallButton", help).DisableSprite = Blank;
		Sprite<ChangeQuestionButtonController>("ChangeQuestionButton", help).DisableSprite = Blank;

		var settingLayer = Host.Prefab(Obj("SettingLayer"));
		Label("SettingTitle", settingLayer, "Cài đặt");
		Sprite<SoundSettingController>("SoundSetting", settingLayer);
		Sprite<ConfirmSettingController>("ConfirmSetting", settingLayer);
		Sprite<ExitGameButtonController>("ExitGameButton", settingLayer);
		Sprite<CloseLayerButtonController>("CloseSettingButton", settingLayer);
		setting.SettingLayer = settingLayer;

		// Like the other Host.Prefab layers, this one is a template. PlaySceneController
		// instantiates a copy at LayerPosition each time the layer is needed.
		controller.ConfirmAnswerLayer = Host.Prefab(Obj("ConfirmAnswerLayer"));
		Label("ConfirmAnswerText", controller.ConfirmAnswerLayer, "Bạn có chắc chắn với câu trả lời này?");
		Sprite<ConfirmAnswerYesButtonController>("ConfirmAnswerYes", controller.ConfirmAnswerLayer);
		Sprite<ConfirmAnswerCancelButtonController>("ConfirmAnswerCancel", controller.ConfirmAnswerLayer);

		controller.QuitLayer = Host.Prefab(Obj("QuitLayer"));
		Label("QuitText", controller.QuitLayer, "Bạn có muốn dừng cuộc chơi và nhận số tiền đã có?");
		Sprite<ConfirmQuitButtonController>("ConfirmQuit", controller.QuitLayer);
		Sprite<CancelQuitButtonController>("CancelQuit", controller.QuitLayer);

		controller.AudienceHelpLayer = Host.Prefab(Obj("AudienceLayer"));
		controller.AudienceHelpLayer.AddComponent<AudienceHelpLayerController>();
		// The poll holds a PercentX bar and a PercentContentX label for each choice letter.
		// GeneratePercent is called on each instantiated copy of the layer.
		var poll = Obj("Popup", controller.AudienceHelpLayer);
		foreach (var letter in Const.ChoiceLetters)
		{
			Obj("Percent" + letter, poll).AddComponent<SpriteRenderer>().sprite = Blank;
			Label("PercentContent" + letter, poll);
		}
		Sprite<CloseLayerButtonController>("CloseAudience", controller.AudienceHelpLayer);

		controller.CallHelpLayer = Host.Prefab(Obj("CallLayer"));
		controller.CallHelpLayer.AddComponent<CallHelpLayerController>();
		// With the renderer off, PrintScreen skips the answer text even when it is set, until a
		// script enables the renderer.
		Label("AnswerText", controller.CallHelpLayer).GetComponent<MeshRenderer>().enabled = false;
		string[] people = { "Bố", "Mẹ", "Thầy giáo", "Bác sĩ", "Kỹ sư", "Nhà báo" };
		for (int i = 1; i <= 6; i++)
		{
			var choice = Sprite<CallHelpChoiceButtonController>("CallChoice" + i, controller.CallHelpLayer);
			choice.Index = i;
			// Choices are numbered 1 to 6, so people[i - 1] gives CallChoice1 the first name.
			Label("Name", choice.gameObject, people[i - 1]);
			Obj("PhoneIcon", choice.gameObject).AddComponent<SpriteRenderer>().enabled = false;
		}
		Sprite<CloseLayerButtonController>("CloseCall", controller.CallHelpLayer);

		controller.BuyHelpLayer = Host.Prefab(Obj("BuyHelpLayer"));
		var buyText = Label("BuyHelpText", controller.BuyHelpLayer, "Bạn có muốn dùng 1000 xu để mua thêm lượt trợ giúp này?");
		// The confirm button gets the buy text label as its content. UseBuyHelp stores the
		// lifeline number in AEGlobals.HELP_INDEX before instantiating this layer.
		Sprite<ConfirmBuyHelpButton>("ConfirmBuyHelp", controller.BuyHelpLayer).content = buyText;
		Sprite<CloseLayerButtonController>("CancelBuyHelp", controller.BuyHelpLayer);

		controller.EndGameLayer = Host.Prefab(Obj("EndGameLayer"));
		// EndGame calls SetResult(passed, score) on this controller in each instantiated copy.
		controller.EndGameLayer.AddComponent<EndGameLayerController>();
		Label("ResultText", controller.EndGameLayer);
		Sprite<ReplayButtonController>("ReplayButton", controller.EndGameLayer);
		Sprite<ExitGameButtonController>("ExitButton", controller.EndGameLayer);
	}

	static void Leaderboard()
	{
		Common();
		var board = Obj("Leaderboard");
		board.AddComponent<AudioSource>();
		var controller = board.AddComponent<LeaderboardController>();
		var service = board.AddComponent<LeaderboardService>();
		// LoginFacebook passes this object's name to the Android activity, so the activity's
		// answer is sent to this object, which also carries the controller and the service.
		board.AddComponent<LoginFacebook>();
		Obj("LeftPanel");
		Obj("RightPanel");
		service.LoadingIndicator = Obj("LoadingIndicator", null, false);
		Label("LoadingText", service.LoadingIndicator, "Đang tải...");
		service.FacebookPromptPopup = Obj("FacebookPromptPopup", null, false);
		Label("FacebookPromptText", service.FacebookPromptPopup, "Kết nối Facebook để lưu điểm và xem bảng xếp hạng?");
		// Either answer also closes the prompt, through the cancel button behaviour on both.
		Sprite<ConfirmConnectFacebookButtonController>("ConnectFacebookButton", service.FacebookPromptPopup).gameObject.AddComponent<ButtonController>().IsCancelButton = true;
		Sprite<CancelConnectFacebookButtonController>("CancelConnectFacebookButton", service.FacebookPromptPopup).gameObject.AddComponent<ButtonController>().IsCancelButton = true;
		// The close button calls CloseLeaderboard on the LeaderboardController.
		UIButton("CloseLeaderboardButton", null, controller, "CloseLeaderboard");

		// This row template holds Rank, Name and Score texts.
		controller.LeaderboardItem = Host.Prefab(Obj("LeaderboardItem"));
		controller.LeaderboardItem.AddComponent<LeaderboardItemController>();
		UIText("Rank", controller.LeaderboardItem);
		UIText("Name", controller.LeaderboardItem);
		UIText("Score", controller.LeaderboardItem);
		// Menu and Leaderboard build the ad objects, but Play does not.
		Ads();
	}
}
