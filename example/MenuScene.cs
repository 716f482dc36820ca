using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MenuScene
{
	static int Hearts => Singleton<CharacterPreferences>.Instance.characterSettings.Max(c => c.hearts);

	static Transform Child(Component parent, string name, params Type[] components) => Make(name, parent.transform, components).transform;

	static Transform[] Children(Component parent, string name, int count, params Type[] components) => Enumerable.Range(0, count).Select(i => Child(parent, name + i, components)).ToArray();

	static GameObject Holder(Component parent, string name, string child, params Type[] childComponents)
	{
		GameObject go = Make(name, parent.transform);
		foreach (string path in child.Split(','))
		{
			Transform t = go.transform;
			foreach (string part in path.Split('/')) t = t.Find(part) ?? Make(part, t).transform;
			foreach (Type c in childComponents) Add(t.gameObject, c);
		}
		return go;
	}

	static GameObject Caption(GameObject go, string name, string text)
	{
		Make<Text>(name, go.transform).text = text;
		return go;
	}

	static GameObject State(Component parent, string name, string state) => Caption(Make(name, parent.transform), "state", state);

	static void Inside(UiScreen s, params string[] cards)
	{
		foreach (string[] card in cards.Select(c => c.Split(' ')))
		{
			object holder = s.GetType().GetField(card[0]).GetValue(s);
			foreach (string child in card.Skip(1)) s.transform.Find(child).SetParent(holder is GameObject g ? g.transform : ((Component)holder).transform, false);
		}
	}

	static void On<T>(Action<T> prepare) where T : Component => Prepare[typeof(T)] = c => prepare((T)c);

	static void Prepares()
	{
		On<UiScreen>(s =>
		{
			foreach (FieldInfo f in s.GetType().GetFields().Where(f => f.FieldType == typeof(RectTransform) && f.Name.EndsWith("RT")))
				f.SetValue(s, Make(f.Name, s.transform, typeof(UiCard)).transform);
		});
		On<UiPlaceholderGrid>(g =>
		{
			for (int n = 1; n <= 8; n++)
				foreach (string axis in new[] { "Width", "Height" })
					typeof(UiPlaceholderGrid).GetField("placeholdersIn" + axis + n + "p").SetValue(g, Children(g, axis + n + "p", n, typeof(RectTransform)).Select((t, i) =>
					{
						RectTransform rt = (RectTransform)t;
						rt.anchoredPosition = axis == "Width" ? new Vector2(200 * i - 100 * (n - 1), 600) : new Vector2(300, -100 * i);
						return rt;
					}).ToArray());
		});
		On<UiCard>(c => { c.tAlpha = Add<TweenAlpha>(c.gameObject); Add<CanvasGroup>(c.gameObject); });
		On<UiCanvasGroupFader>(c => Add<CanvasGroup>(c.gameObject));
		On<UiSub>(c =>
		{
			c.button = Make("ExecuteBuyButton", c.transform, typeof(Button), typeof(UiMoveHandler)).GetComponent<Button>();
			c.buyButtonCoins = Caption(Holder(c, "buyButtonCoins", "Price", typeof(Text)), "currency", "coins");
			c.buyButtonMoney = Caption(Holder(c, "buyButtonMoney", "Price", typeof(Text)), "currency", "money");
			c.buyButtonFree = Caption(Make("buyButtonFree", c.transform), "currency", "free");
			c.buyButtonVideo = Caption(Make("buyButtonVideo", c.transform), "currency", "video");
		});
		foreach (Type t in new[] { typeof(UiSubHeal), typeof(UiSubDoubleCoins), typeof(UiSubEmpBomb), typeof(UiSubFlash), typeof(UiFreeMoney) })
			Prepare[t] = c => Make<Text>("offer", c.transform).text = t.Name.Substring(t.Name.StartsWith("UiSub") ? 5 : 2);
		On<UiCharacterItem>(c =>
		{
			c.hearts = new GameObject[Hearts];
			c.equippedGO = State(c, "equippedGO", "Equipped");
			c.equipGO = State(c, "equipGO", "Equip");
			c.lockedGO = State(c, "lockedGO", "Locked");
			c.earlyAccessGO = State(c, "earlyAccessGO", "EarlyAccess");
			c.saleGO = Make("saleGO", c.transform);
			c.saleText = Make<Text>("saleText", c.saleGO.transform);
		});
		On<UiSkinCard>(c =>
		{
			c.equippedGO = State(c, "equippedGO", "Equipped");
			c.equipGO = State(c, "equipGO", "Equip");
			c.getGO = State(c, "getGO", "Get");
			c.newGO = State(c, "newGO", "New");
			c.timerGO = Make("timerGO", c.transform);
			c.timer = Make<Text>("timer", c.timerGO.transform);
		});
		On<UiSubPowerUp>(c =>
		{
			Animate(c.gameObject, Triggers("Idle", 0.3f, "StorageStart", "LootStart", "LootSwitch", "LootBuy", "Buy", "PromotionStart", "PromotionShow", "PromotionShowButtons", "HideButtons", "RewardVisible"), true);
			c.animator = c.GetComponent<Animator>();
			c.tPosition = Add<TweenPosition>(c.gameObject);
			c.tScale = Add<TweenScale>(c.gameObject);
		});
		On<UiQuestCard>(c => Add<TweenPlayer>(c.gameObject));
		On<UiQuestRewardCard>(c =>
		{
			c.claimObject = Make("claimObject", c.transform, typeof(Button));
			c.button = c.claimObject.GetComponent<Button>();
			c.rewardBomb = Holder(c, "rewardBomb", "Value", typeof(Text));
			c.rewardCoins = Holder(c, "rewardCoins", "Value", typeof(Text));
			c.rewardMoney = Holder(c, "rewardMoney", "Value", typeof(Text));
		});
		On<UiFuse>(c => Add<CanvasGroup>(c.gameObject));
		On<UiWire>(c =>
		{
			Add<TweenAlpha>(c.gameObject).from = 1;
			c.GetComponent<TweenAlpha>().to = 0;
			Add<CanvasGroup>(c.gameObject);
			Child(c, "Wire", typeof(Image));
			Make<Text>("Label", Child(c, "ExecuteButton", typeof(Button))).text = c.name;
		});
		On<UiGameBar>(c => c.hearts = new Image[Hearts]);
		On<UiTutorial>(c =>
		{
			Add<CanvasGroup>(c.gameObject);
			c.tweenAlpha = Add<TweenAlpha>(c.gameObject);
			c.animatorTouchSlide = Animate(Make("animatorTouchSlide", c.transform), Triggers("Idle", 1, "Horizontal", "Vertical"), true);
			c.tutorialPromotion = Holder(c, "tutorialPromotion", "HandParent", typeof(TweenAlpha));
			c.tutorialDefuseBomb = Make("tutorialDefuseBomb", c.transform);
			c.tutorialSwitchToCharacters = Make("tutorialSwitchToCharacters", c.transform);
			c.tutorialBuyCharacter = Make("tutorialBuyCharacter", c.transform);
			c.promotionSiblingIndex = Make("promotionSiblingIndex", c.transform).transform;
			foreach (Transform overlay in c.transform) overlay.gameObject.SetActive(false);
		});
		On<UiScreenMainMenu>(s =>
		{
			s.cards = new UiCard[5];
			s.tweenForReset = new Tween[2];
			s.characterNotifText = Make<Text>("characterNotifText", (s.characterNotif = Make("characterNotif", s.transform)).transform);
			s.barracksNotifText = Make<Text>("barracksNotifText", (s.barracksNotif = Make("barracksNotif", s.transform)).transform);
		});
		On<UiScreenQuests>(s => { s.questCards = new UiQuestCard[2]; s.cards = Children(s, "card", 3, typeof(Image), typeof(TweenPlayer)); });
		On<UiScreenCharacters>(s =>
		{
			s.characterSprites = new Sprite[10];
			s.tween = Make<TweenPosition>("container", s.transform);
			s.container = s.tween.transform;
			s.characterPrefab = Prefab("CharacterCard", null, typeof(UiCharacterItem));
			s.skinPrefab = Prefab("SkinCharacterCard", go =>
			{
				Transform b = Make("Button", go.transform, typeof(Button), typeof(UiMoveHandler)).transform;
				for (int i = 1; i <= 3; i++) Make("Render", Make("Card" + i, b).transform, typeof(Image));
			}, typeof(UiCard));
		});
		On<UiScreenSkins>(s => s.cardPrefab = Prefab("SkinCard", null, typeof(UiSkinCard)));
		On<UiScreenStore>(s =>
		{
			s.buttonHome = Make("buttonHome", s.transform, typeof(Button), typeof(UiMoveHandler), typeof(UiMoveDisabler));
			s.buttonBack = Make("buttonBack", s.transform, typeof(Button), typeof(UiMoveHandler), typeof(UiMoveDisabler));
			s.tween = Make<TweenPosition>("cardContainer", s.transform);
			s.tween.to = new Vector3(-1500, 0, 0);
			s.cardContainer = s.tween.transform;
			ToggleGroup tabs = Add<ToggleGroup>(s.gameObject);
			s.toggleCoins = Make<Toggle>("toggleCoins", s.transform);
			s.toggleMoney = Make<Toggle>("toggleMoney", s.transform);
			s.toggleGear = Make<Toggle>("toggleGear", s.transform);
			s.toggleSpecial = Make<Toggle>("toggleSpecial", s.transform);
			s.toggleCoins.group = s.toggleMoney.group = s.toggleGear.group = s.toggleSpecial.group = tabs;
			s.restorePrefab = LoaderScene.StoreCard("UiRestoreCard", "ExecuteRestorePurchases");
		});
		On<UiScreenPowerUps>(s =>
		{
			s.prefab = Prefab("PowerUpCard", null, typeof(UiSubPowerUp));
			s.tween = Make<TweenPosition>("container", s.transform);
			s.container = s.tween.transform;
		});
		On<UiScreenProfile>(s =>
		{
			Transform b = Child(s, "ExecuteButtonFacebook", typeof(Button));
			s.facebookButtonObject = Make("facebookButtonObject", b);
			s.facebookProfile = Make<Image>("facebookProfile", Make("facebookProfileObject", b).transform);
			s.facebookProfileObject = s.facebookProfile.transform.parent.gameObject;
			s.facebookButtonText = Make<Text>("facebookButtonText", b);
		});
		On<UiScreenLeaderboards>(s =>
		{
			s.leaderboardLinePrefab = Prefab("LeaderboardLine", go => Make<Text>("marker", (go.GetComponent<UiLeaderboardLine>().background = Make("background", go.transform)).transform).text = "(you)", typeof(UiLeaderboardLine));
			s.uiLine1 = Make<UiLeaderboardLine>("uiLine1", s.transform);
			s.uiLine2 = Make<UiLeaderboardLine>("uiLine2", s.transform);
			s.uiLine3 = Make<UiLeaderboardLine>("uiLine3", s.transform);
			ToggleGroup tabs = Add<ToggleGroup>(s.gameObject);
			s.toggleGlobal = Make<Toggle>("toggleGlobal", s.transform);
			s.toggleLocal = Make<Toggle>("toggleLocal", s.transform);
			s.toggleFriends = Make<Toggle>("toggleFriends", s.transform);
			s.toggleGlobal.group = s.toggleLocal.group = s.toggleFriends.group = tabs;
			s.heads = new Sprite[10];
			s.flags = new[] { "us", "gb", "de", "fr", "ru", "cz", "sk", "es", "it", "pl" }.Select(c => Sprite.Create(new Texture2D(1, 1) { name = "flag_" + c }, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
		});
		On<UiScreenThemeLetters>(s =>
		{
			s.letterPrefab = Prefab("Letter", go => { Make("Letter", go.transform, typeof(Text), typeof(TweenScale)); Make<Text>("Dot", go.transform).text = "_"; }, typeof(RectTransform), typeof(TweenScale), typeof(TweenPlayer));
			s.renderSprites = new Sprite[3];
			s.containers = Children(s, "row", 3);
		});
		On<UiScreenMiniGames>(s =>
		{
			Add<CanvasGroup>(s.gameObject);
			s.descriptionFader = Make("descriptionFader", s.transform, typeof(TweenAlpha), typeof(CanvasGroup)).GetComponent<TweenAlpha>();
			s.descriptionFader.from = 1;
			s.descriptionFader.to = 0;
			s.containerHint = Make("containerHint", s.descriptionFader.transform);
			GameObject Hint(string name, string text)
			{
				GameObject hint = Make(name, s.containerHint.transform);
				Make<Text>("Text", hint.transform).text = text;
				return hint;
			}
			s.hintFuses = Hint("hintFuses", "Drag each fuse onto the socket of its colour and letter");
			s.hintCodeLock = Hint("hintCodeLock", "Key in the code");
			s.hintDestroyChip = Hint("hintDestroyChip", "Tap when the screwdriver is over an active chip");
			s.hintVoltageStabilization = Hint("hintVoltageStabilization", "Hold each meter's button to keep its pointer in the green zone");
			s.hintCutWire = Hint("hintCutWire", "Cut the red wire");
			s.hintCodeLockText = Make<Text>("hintCodeLockText", s.hintCodeLock.transform);
			s.hintCodeLockButtonText = Enumerable.Range(0, 8).Select(i => Holder(s.hintCodeLock.transform, "hint" + i, "Text", typeof(Text))).ToArray();
			s.rewardFader = Make<TweenAlpha>("rewardFader", s.transform);
			s.containerReward = Make("containerReward", s.rewardFader.transform);
			s.placeholderGrid = Make<UiPlaceholderGrid>("placeholderGrid", s.containerReward.transform);
			s.rewards = Enumerable.Range(0, 3).Select(i => Make<UiReward>("reward" + i, s.containerReward.transform)).ToArray();
			foreach (UiReward r in s.rewards) r.gameObject.SetActive(false);
		});
		On<MiniGame>(m =>
		{
			Add<TweenAlpha>(m.gameObject);
			m.minigameType = (MiniGameType)Enum.Parse(typeof(MiniGameType), m.GetType().Name.Substring(10));
			m.bar = Make("bar", m.transform);
			m.progressBar = Make("progressBar", m.bar.transform, typeof(Image), typeof(TweenAlpha)).GetComponent<Image>();
			m.progressBarRed = Make<Image>("progressBarRed", m.bar.transform);
		});
		On<UiMiniGameFuses>(m =>
		{
			m.sockets = new UiFuseSocket[8];
			m.fuses = new UiFuse[16];
			m.colors = new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(0, 1, 1), new Color(1, 0, 1), Color.white, Color.gray, Color.black };
			m.textColors = m.colors.Select(c => c == Color.black || c == Color.blue ? Color.white : Color.black).ToArray();
			m.letters = "ABCDEFGHI".Select(c => c.ToString()).ToArray();
		});
		On<UiMiniGameCutWire>(m => { m.wires = new UiWire[8]; m.colors = new[] { Color.red, Color.green, Color.blue, Color.yellow }; });
		On<UiMiniGameCodeLock>(m =>
		{
			foreach (char k in "0123456789*#+-=%")
			{
				Button b = Make<Button>("Key" + k, m.transform);
				Make<Text>("Label", b.transform).text = k.ToString();
				b.onClick.AddListener(() => m.ExecuteButtonKey(k.ToString()));
			}
		});
		On<UiMiniGameDestroyChip>(m =>
		{
			m.switchPrefab = Prefab("Switch", go =>
			{
				go.GetComponent<UiSwitch>().size = 100;
				go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
			}, typeof(UiSwitch));
			m.mainSpace = Child(m, "mainSpace");
			m.gridTransform = Make("gridTransform", m.mainSpace, typeof(HorizontalLayoutGroup)).transform;
			m.gridTransform.GetComponent<HorizontalLayoutGroup>().spacing = 20;
			m.sdAxisX = Make<TweenPosition>("sdAxisX", m.mainSpace);
			m.sdAxisX.style = Tween.Style.PingPong;
			m.sdAxisX.from = new Vector3(-480, 150, 0);
			m.sdAxisX.to = new Vector3(480, 150, 0);
			m.sdAxisY = Make<TweenPosition>("sdAxisY", m.sdAxisX.transform);
			m.sdAxisY.duration = 0.1f;
			m.sdAxisY.to = new Vector3(0, -100, 0);
			m.sdTransform = Child(m.sdAxisY, "screwdriver");
		});
		On<UiMiniGameVoltageStabilization>(m =>
		{
			m.voltageMeterPrefab = Prefab("VoltageMeter", go =>
			{
				UiVoltageMeter meter = go.GetComponent<UiVoltageMeter>();
				meter.greenBar = Child(meter, "greenBar", typeof(Image));
				Transform button = Child(meter, "OnVoltageMeterButton");
				meter.text1 = Make<Text>("text1", button);
				meter.text2 = Make<Text>("text2", button);
			}, typeof(UiVoltageMeter));
			m.placeholders = Children(m, "placeholder", 4);
			for (int i = 0; i < 4; i++) m.placeholders[i].localPosition = new Vector3(i % 2 == 0 ? -300 : 300, i < 2 ? 0 : -400, 0);
		});
		On<UiScreenPromotion>(s =>
		{
			s.subPowerUps = new UiSubPowerUp[3];
			s.cardMixAnimator = Animate(Make("cardMix", s.transform), Triggers("Idle", 0.5f, "Width", "Height", "MixWidth", "MixHeight", "StoreWidth", "StoreHeight"), true);
		});
		On<UiScreenStorage>(s => s.subPowerUps = new UiSubPowerUp[3]);
		On<UiScreenAftermatch>(s =>
		{
			s.leaderboardLines = new UiLeaderboardLine[4];
			s.leaderboard = Make("leaderboard", s.transform, typeof(UiCard));
			s.highscoreTween = Add<TweenScale>(Make("highscoreTween", s.transform));
			Make<Text>("newHighscore", s.highscoreTween.transform).text = "New highscore!";
		});
		On<UiScreenHQ>(s => s.scoreCard = Make("scoreCard", s.transform, typeof(UiCard)));
		On<UiScreenOptions>(s => { s.languageSprites = new Sprite[I2.Loc.LocalizationManager.GetAllLanguages(true).Count]; s.dpadGO = Make("dpadGO", s.transform); s.dpadLabel = Make<Text>("dpadLabel", s.dpadGO.transform); });
		On<UiScreenPause>(s => { s.languageSprites = new Sprite[I2.Loc.LocalizationManager.GetAllLanguages(true).Count]; s.dpadGO = Make("dpadGO", s.transform); s.dpadLabel = Make<Text>("dpadLabel", s.dpadGO.transform); });
		On<UiScreenDebug>(s =>
		{
			s.debugValueChanger = new UIDebugValueChanger[1];
			Func<string, UnityEngine.Events.UnityAction, Button> step = (n, a) => { Button b = Make<Button>(n, s.transform); b.onClick.AddListener(a); return b; };
			s.empButtonLeft = step("empButtonLeft", () => s.ExecuteEmp(-1));
			s.empButtonRight = step("empButtonRight", () => s.ExecuteEmp(1));
			s.flashButtonLeft = step("flashButtonLeft", () => s.ExecuteFlash(-1));
			s.flashButtonRight = step("flashButtonRight", () => s.ExecuteFlash(1));
		});
		On<UiScreenGame>(s =>
		{
			Text Popup(string name)
			{
				TweenScale fade = Child(s, name, typeof(Text), typeof(TweenPlayer), typeof(TweenScale)).GetComponent<TweenScale>();
				fade.from = Vector3.one;
				fade.to = Vector3.zero;
				fade.delay = 1;
				fade.duration = 0.3f;
				return fade.GetComponent<Text>();
			}
			s.coinPopup = Popup("coinPopup");
			s.timePopup = Popup("timePopup");
			s.armorPopup = Popup("armorPopup");
			TweenScale warning = Child(s, "gateTimerWarning", typeof(TweenScale)).GetComponent<TweenScale>();
			warning.style = Tween.Style.PingPong;
			s.gateTimerWarningTween = warning;
			s.gateTimer = (RectTransform)Child(s, "gateTimer");
			s.gateTimerText = Child(s.gateTimer, "gateTimerText", typeof(Text)).GetComponent<Text>();
		});
		On<FxPreloader>(f => f.effects = new GameObject[1]);
	}

	public static void Build()
	{
		Prepares();
		GameObject root = Make("UiManager", null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(OverscanCanvas), typeof(UiManager));
		UiManager ui = root.GetComponent<UiManager>();
		ui.mainCanvas = root.GetComponent<Canvas>();
		ui.screenCamera = Make("screenCamera", null, typeof(Camera), typeof(OverscanCamera)).GetComponent<Camera>();
		ui.perspectiveCamera = Make("perspectiveCamera", null, typeof(Camera), typeof(OverscanCamera)).GetComponent<Camera>();
		ui.overscanCamera = Make<Camera>("overscanCamera");
		ui.screenNotificationObject = Make("screenNotificationObject", root.transform, typeof(TweenPlayer));
		ui.menuBar = Make<UiMenuBar>("menuBar", root.transform);
		ui.menuBar.fader = Add<UiCanvasGroupFader>(ui.menuBar.gameObject);
		ui.menuBar.coinsButton = Make("coinsButton", ui.menuBar.transform, typeof(Button), typeof(UiMoveDisabler)).GetComponent<Button>();
		ui.menuBar.moneyButton = Make("moneyButton", ui.menuBar.transform, typeof(Button), typeof(UiMoveDisabler)).GetComponent<Button>();
		ui.menuBar.coinsPlayer = Make<TweenPlayer>("coinsPlayer", ui.menuBar.transform);
		ui.menuBar.coinsTweenText = Make<Text>("coinsTweenText", ui.menuBar.coinsPlayer.transform);
		ui.menuBar.moneyPlayer = Make<TweenPlayer>("moneyPlayer", ui.menuBar.transform);
		ui.menuBar.moneyTweenText = Make<Text>("moneyTweenText", ui.menuBar.moneyPlayer.transform);
		ui.menuBar.coinsColor = Color.yellow;
		ui.menuBar.moneyColor = Color.green;
		foreach (Text t in new[] { ui.menuBar.coinsTweenText, ui.menuBar.moneyTweenText })
		{
			TweenAlpha fade = Add<TweenAlpha>(t.gameObject);
			fade.from = 1;
			fade.to = 0;
		}
		foreach (FieldInfo f in typeof(UiManager).GetFields().Where(f => typeof(UiScreen).IsAssignableFrom(f.FieldType)))
			f.SetValue(ui, Animate(Make(f.Name, root.transform, f.FieldType), ScreenController(), true).GetComponent(f.FieldType));
		ui.gameBar = Make<UiGameBar>("gameBar", ui.screenGame.transform);
		GameObject[] others = new[] { typeof(EffectsManager), typeof(FxPreloader), typeof(MiniGameManager), typeof(MiniGamePreferences) }.Select(t => Make(t.Name, null, t)).ToArray();
		Fill(root);
		foreach (GameObject o in others) Fill(o);
		Wire(root);
		foreach (UiScreen s in root.GetComponentsInChildren<UiScreen>(true)) s.firstFocused = s.GetComponentsInChildren<Button>(true).FirstOrDefault()?.gameObject ?? s.firstFocused;
		string[] arrows = { "controlsArrow1 ExecuteButtonControlsLeft", "controlsArrow2 ExecuteButtonControlsRight", "languageArrow1 ExecuteButtonLanguageLeft", "languageArrow2 ExecuteButtonLanguageRight" };
		Inside(ui.screenOptions, arrows);
		Inside(ui.screenPause, arrows);
		Inside(ui.screenOptions, "soundsRT toggleSound soundsButtonText", "musicRT toggleMusic musicButtonText", "fpsRT toggleFps fpsButtonText", "replayRT toggleReplay replayButtonText",
			"controlsRT controlsButton controlsLabel dpadGO swipeGO controlsArrow1 controlsArrow2", "languageRT languageButton languageButtonText languageImage languageArrow1 languageArrow2");
		Inside(ui.screenPause, "questCard questProgressBar questProgress questProgressPercent questCountText questName questTimer questCompleted", "soundCard toggleSound soundText",
			"musicCard toggleMusic musicText", "controlsCard controlsButton controlsLabel dpadGO swipeGO controlsArrow1 controlsArrow2",
			"languageCard languageButton languageButtonText languageImage languageArrow1 languageArrow2");
		ui.screenOptions.languageButton.onClick.AddPersistentListener(ui.screenOptions, "ExecuteButtonLanguageRight");
		ui.screenOptions.controlsButton.onClick.AddPersistentListener(ui.screenOptions, "ExecuteButtonControlsRight");
		ui.screenPause.languageButton.onClick.AddPersistentListener(ui.screenPause, "ExecuteButtonLanguageRight");
		ui.screenPause.controlsButton.onClick.AddPersistentListener(ui.screenPause, "ExecuteButtonControlsRight");
		Inside(ui.screenProfile, "profileRT profileInputField", "cloudRT cloudButton", "facebookRT ExecuteButtonFacebook", "friendsRT ExecuteButtonFriends",
			"achievementsRT ExecuteButtonAchievements", "leaderboardsRT ExecuteButtonLeaderboards", "emailRT ExecuteButtonEmail", "redeemCodeRT redeemCodeInputField");
		ui.screenOptions.firstFocused = ui.screenOptions.toggleSound.gameObject;
		ui.screenProfile.firstFocused = ui.screenProfile.cloudButton.gameObject;
		foreach (string d in new[] { "OnPressUp", "OnPressDown", "OnPressLeft", "OnPressRight" }) ui.screenGame.transform.Find(d).SetParent(ui.screenGame.dpad, false);
		ui.screenMiniGames.transform.Find("ExecuteButtonCollect").SetParent(ui.screenMiniGames.containerReward.transform, false);
	}
}
