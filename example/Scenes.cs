// The start's part of the editor: the scenes and prefabs as the editor's scenes would hold them, with the
// level settings, the character roster and blank placeholder art and sounds named for what they show.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Game
{
	// Character 0 is free; then one for each unlock condition: name|condition|check value|description.
	static readonly string[] Roster =
	{
		"Zib",
		"Glorp|BestScore|50|Reach a best score of 50",
		"Vexa|TotalTimePlayed|600|Play for 10 minutes",
		"Quib|TimesOpenedGame|10|Open the game 10 times",
		"Nox|ExactScore|42|End a run on exactly 42",
		"Blip|TimesGameOver|25|See game over 25 times",
		"Orb|DaysPlayedInARow|3|Play 3 days in a row",
		"Lazlo|NumberOfRevives|3|Be revived 3 times",
		"Skree|TotalInspections|500|Inspect 500 bags",
		"Mop|TotalLossesWithGreenPress|10|Lose 10 runs by pressing clean",
		"Sol|SundaysPlayed|1|Play on a Sunday",
		"Mun|MondaysPlayed|1|Play on a Monday",
		"Tyr|TuesdaysPlayed|1|Play on a Tuesday",
		"Wed|WednesdaysPlayed|1|Play on a Wednesday",
		"Thor|ThursdaysPlayed|1|Play on a Thursday",
		"Fray|FridaysPlayed|1|Play on a Friday",
		"Sat|SaturdaysPlayed|1|Play on a Saturday",
		"Hive|AliensUnlocked|5|Unlock 5 aliens",
		"Peak|NewBestScores|5|Set 5 new best scores",
		"Zap|NewBesetScoresInOneDay|3|Set 3 new best scores in one day",
		"Kin|BetterCallBaconDownloaded|1|Install our other game",
		"Cent|NumberTimes100|1|Score 100 in a run",
		"Sesqui|NumberTimes150|1|Score 150 in a run",
		"Gourd|PlayedInOctober|1|Play in October",
		"Echo|BackToBackScore237|1|Score 237 twice in a row",
		"Phoenix|TimePlayedAfterRevive|30|Play 30 seconds after a revive",
		"Tick|NumberTimes27|1|End a run on exactly 27",
	};

	/// <summary>
	/// Resets the play loop, then builds the settings, roster and the game and menu prefabs once
	/// and registers a builder for each scene. Everything made here runs with no scene being built,
	/// so these objects get no scene and stay out of PlayMode.Objects; only their clones appear. A
	/// builder runs only when LoadScene reaches it, so each load makes that scene's objects afresh.
	/// </summary>
	public static void Boot(string app = null)
	{
		PlayMode.Reset();
		var levels = ScriptableObject.CreateInstance<scrObj_GameState_Settings>();
		// Three levels: the bad-bag chance rises .3, .4, .5, while the meter drain time falls 8,
		// 6, 4 seconds.
		levels.levelSettings = new[] { Level(.3f, 8), Level(.4f, 6), Level(.5f, 4) };
		levels.maxBadBagsInRow = 3;
		levels.maxGoodBagsInRow = 4;
		levels.sliderIncreaseAmount = .1f;
		levels.levelIncreaseModifier = 10;
		// The line's index becomes the character ID, so Zib is 0 and Tick is 26; reordering Roster
		// changes which saved key each character uses.
		var roster = Roster.Select((line, id) => Character(id, line.Split('|'))).ToArray();
		var game = GamePrefab(levels);
		var menu = MenuPrefab();

		PlayMode.Scenes["Scene_Splash"] = () =>
		{
			var splash = Make("Splash");
			splash.AddComponent<scr_Splash>();
			Picture(splash, "Logo", "splash logo");
		};
		PlayMode.Scenes["Scene_Main"] = () => MainScene(game, menu, roster);
		// appName carries the command-line argument; Boot loads this scene only when an argument
		// was given.
		PlayMode.Scenes["Scene_Demo"] = () =>
		{
			var demo = Make("Demo").AddComponent<DemoSctipt>();
			demo.guiText = demo.gameObject.AddComponent<GUIText>();
			demo.appName = app;
		};
		PlayMode.LoadScene(app == null ? "Scene_Splash" : "Scene_Demo");
		// One frame right away runs Start on the first scene's scripts and their first Update, so
		// the first screen printed shows them started.
		PlayMode.Frame();
	}

	/// <summary>
	/// Runs each time Scene_Main loads; the game and menu prefabs are not built here, only handed
	/// to scr_GameInstance to hold.
	/// </summary>
	static void MainScene(GameObject game, GameObject menu, scr_Character[] roster)
	{
		var camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		var audio = Make("Audio").AddComponent<scr_AudioManager>();
		audio.m_bgmSource = Make("Music", audio.gameObject).AddComponent<AudioSource>();
		audio.m_sfxSource = Make("Effects", audio.gameObject).AddComponent<AudioSource>();
		audio.m_mainMenuBGM = Sound("menu music");
		audio.m_gameplayBGM = Sound("gameplay music");
		audio.m_uiCancel = Sound("ui cancel");
		audio.m_uiSelect = Sound("ui select");
		audio.m_checkLuggage = Sound("check luggage");
		audio.m_deathZap = Sound("death zap");

		Make("Player prefs").AddComponent<scr_PlayerPref_Manager>();
		// The roster's characters and their prefabs are shared by every load of this scene, since
		// Boot made them once.
		Make("Character database").AddComponent<CharacterDatabase>().characters = roster;

		var credits = Make("Credits").AddComponent<scr_Credits>();
		credits.m_creditsVideo = Video(credits.gameObject, "Credits video", 0, true);
		credits.m_credits = Label(credits.gameObject, "Scroll", "CREDITS").gameObject;
		Anim(credits.m_credits, ("SCROLL", new Animator.State(20)));
		Clicks(credits.gameObject, "Back", credits, "HideCredits");
		// Starts inactive, so its scripts get no Awake or OnEnable until something activates it.
		credits.gameObject.SetActive(false);

		var instance = Make("Game instance").AddComponent<scr_GameInstance>();
		instance.Game = game;
		instance.MainMenu = menu;
		instance.Credits = credits.gameObject;
		// the number a release raises to wipe the best score once
		int.TryParse(Environment.GetEnvironmentVariable("SCORE_RESET_CHECK"), out instance.m_scoreResetCheck);

		var intro = Make("Intro").AddComponent<scr_Intro>();
		// The intro video has length 3 and no loop; the title loop loops but starts inactive and
		// does not play on awake.
		intro.m_introVideo = Video(intro.gameObject, "Intro video", 3, false);
		intro.m_titleLoopVideo = Video(intro.gameObject, "Title loop", 0, true);
		intro.m_titleLoopVideo.playOnAwake = false;
		intro.m_titleLoopVideo.gameObject.SetActive(false);
		intro.m_continueText = Label(intro.gameObject, "Prompt", "TAP TO CONTINUE").gameObject;
		// The prompt label itself is the parent of the Continue button, so hiding the prompt also
		// hides the button.
		Clicks(intro.m_continueText, "Continue", intro, "GoToGameButton");
	}

	/// <summary>
	/// Builds the game prefab. The bag is a separate prefab whose first child, Item, carries the
	/// image that Screen reads as the bag's contents.
	/// </summary>
	static GameObject GamePrefab(scrObj_GameState_Settings levels)
	{
		var bag = Make("Bag");
		bag.AddComponent<Image>();
		Make("Item", bag).AddComponent<Image>();
		var luggage = bag.AddComponent<scr_Luggage>();
		// Three clean and three dirty item sprites, each named for what it shows.
		luggage.CleanItems = new[] { Art("clean item: teddy"), Art("clean item: socks"), Art("clean item: book") };
		luggage.DirtyItems = new[] { Art("dirty item: knife"), Art("dirty item: bomb"), Art("dirty item: slime") };
		luggage.LuggageSprite = Art("bag");
		luggage.XRayLuggageSprite = Art("x-ray bag");

		var state = Make("Game").AddComponent<scr_GameState>();
		var game = state.gameObject;
		game.AddComponent<scr_PlayerInput>();
		state.Settings = levels;
		state.backgroundVideo = Video(game, "Background video", 0, true).gameObject;
		state.LeftBeltAnim = Anim(Make("Left belt", game));
		state.RightBeltAnim = Anim(Make("Right belt", game));
		// slots 0-5 run under the scanner, 6 and 7 are the clean and dirty exits, 8 and 9 past them
		var slots = Make("Slots", game);
		// Worked positions: slots 0 to 5 sit at x -250, -150, -50, 50, 150, 250 with y 0; slot 6
		// sits at (350, 100), 7 at (350, -100), 8 at (450, 100) and 9 at (450, -100).
		state.LuggageSlots = Enumerable.Range(0, 10).Select(i =>
			Make("Slot " + i, slots, i < 6 ? i * 100 - 250 : i < 8 ? 350 : 450, i < 6 ? 0 : i % 2 == 0 ? 100 : -100).transform).ToArray();
		state.LuggageHolder = Make("Bags", game);
		state.LuggageObject = bag;

		// Holds what shows only during a run: score, meter, the two answer buttons, pause and tap
		// hint; it starts inactive.
		var started = state.GameStartedObjets = Make("Started", game);
		started.SetActive(false);
		state.CurrentScoreText = Label(started, "Score", "0");
		state.ProgressMeter = Make("Meter", started);
		// Fourteen segments, the count Screen checks when it prints the meter.
		for (int i = 0; i < 14; i++)
			Picture(state.ProgressMeter, "Segment", "meter segment");
		// Both buttons call CheckLuggage, with true for Clean and false for Dirty; Anim gives each
		// an Animator with no named states.
		state.goodButton = Anim(Clicks(started, "Clean", state, "CheckLuggage", true).gameObject).gameObject;
		state.badButton = Anim(Clicks(started, "Dirty", state, "CheckLuggage", false).gameObject).gameObject;
		state.m_pauseBtnAnim = Slide(Clicks(started, "Pause", state, "TogglePauase").gameObject);
		state.m_tapIndicatorsAnim = Anim(Make("Tap hint", started));

		// The pause, game over and revive panels are separate root objects, not children of the
		// game; the state only holds references to them.
		var pause = Make("Pause menu").AddComponent<scr_Pause>();
		(pause.m_sfxOn, pause.m_sfxOff, pause.m_bgmOn, pause.m_bgmOff) = (Art("sfx on"), Art("sfx off"), Art("music on"), Art("music off"));
		pause.m_sfxToggle = Toggle(pause, "SFX", "ToggleSFXMute");
		pause.m_bgmToggle = Toggle(pause, "Music", "ToggleBGMMute");
		Clicks(pause.gameObject, "Resume", pause, "ResumeButton");
		Clicks(pause.gameObject, "Menu", pause, "MenuButton");
		state.m_pauseCanvas = pause.gameObject;

		var over = Make("Game over").AddComponent<scr_GameOver>();
		over.CurrentScoreText = Label(over.gameObject, "Score");
		over.BestScoreText = Label(over.gameObject, "Best");
		Clicks(over.gameObject, "Retry", over, "RetryButton");
		Clicks(over.gameObject, "Menu", over, "MenuButton");
		state.GameOverCanvas = over.gameObject;

		var revive = Make("Revive offer").AddComponent<scr_Revive>();
		revive.gameObject.AddComponent<AudioSource>().clip = Sound("revive jingle");
		revive.CurrentScoreText = Label(revive.gameObject, "Score");
		revive.BestScoreText = Label(revive.gameObject, "Best");
		// The countdown slider is given 5 as its time to complete.
		revive.progressSlider = Make("Countdown", revive.gameObject).AddComponent<Slider>();
		revive.timeForProgressSliderToComplete = 5;
		Clicks(revive.gameObject, "Revive", revive, "ShowRewardAd");
		state.ReviveCanvas = revive.gameObject;
		return game;
	}

	/// <summary>
	/// Builds the menu prefab with its shop and settings panels as separate roots that the menu
	/// only references.
	/// </summary>
	static GameObject MenuPrefab()
	{
		var shop = Make("Shop").AddComponent<scr_Shop>();
		Anim(shop.gameObject, ("MoveOut", new Animator.State(.5f, "DestroyShop", onScreen: false)));
		shop.m_characterName = Label(shop.gameObject, "Name");
		shop.m_unlockDescriptions = new[] { Label(shop.gameObject, "Requirement") };
		// Left and right pass -1 and 1 to UpdateCurrentIndex.
		shop.m_leftButton = Clicks(shop.gameObject, "Left", shop, "UpdateCurrentIndex", -1);
		shop.m_rightButton = Clicks(shop.gameObject, "Right", shop, "UpdateCurrentIndex", 1);
		shop.m_selectButton = Clicks(shop.gameObject, "Select", shop, "SelectCharacter");
		shop.backBtnAnim = Slide(Clicks(shop.gameObject, "Back", shop, "LeaveShop", true).gameObject);

		var settings = Make("Settings panel").AddComponent<scr_Settings>();
		Anim(settings.gameObject, ("MoveOut", new Animator.State(.5f, "DestroySettings", onScreen: false)));
		(settings.m_sfxOn, settings.m_sfxOff, settings.m_bgmOn, settings.m_bgmOff) = (Art("sfx on"), Art("sfx off"), Art("music on"), Art("music off"));
		settings.m_sfxToggle = Toggle(settings, "SFX", "ToggleSFXMute");
		settings.m_bgmToggle = Toggle(settings, "Music", "ToggleBGMMute");
		settings.m_backBtnAnim = Slide(Clicks(settings.gameObject, "Back", settings, "LeaveSettings", true).gameObject);
		Clicks(settings.gameObject, "Menu", settings, "MenuButton");
		Clicks(settings.gameObject, "Resume", settings, "ResumeButton");

		var menu = Make("Main menu").AddComponent<scr_MainMenu>();
		menu.ShopCanvas = shop.gameObject;
		menu.SettingsCanvas = settings.gameObject;
		var panel = Make("Panel", menu.gameObject);
		menu.m_mainPanelAnim = Anim(panel, ("MainPanel_Enter", new Animator.State(.5f, onScreen: true)), ("MovePanel_Exit", new Animator.State(.5f, onScreen: false)));
		Clicks(panel, "Play", menu, "PlayGame");
		Clicks(panel, "Shop", menu, "ShopButton");
		Clicks(panel, "Credits", menu, "CreditsButton");
		menu.m_newCharacterAlert = Label(panel, "Alert", "NEW CHARACTER!").gameObject;
		menu.m_settingsBtnAnim = Slide(Clicks(menu.gameObject, "Settings", menu, "SettingsButton").gameObject);
		var ticker = Make("Ticker", menu.gameObject).AddComponent<scr_Ticker>();
		// Six empty ticker entries.
		ticker.m_tickerInfo = new string[6];
		ticker.m_tickerText = Label(ticker.gameObject, "News");
		menu.m_tickerAnim = Anim(ticker.gameObject, ("TickerEnter", new Animator.State(4, "NextTicker", true, true)), ("TickerLeave", new Animator.State(.5f, onScreen: false)));
		menu.m_versionNumber = Label(menu.gameObject, "Version");
		return menu.gameObject;
	}

	/// <summary>
	/// Takes the split Roster fields. A line holding only a name gets an empty check list, so
	/// nothing blocks unlocking it. Otherwise the condition must match an UnlockFunctions name
	/// exactly and the value must be an integer, or Enum.Parse or int.Parse throws during Boot.
	/// </summary>
	static scr_Character Character(int id, string[] fields)
	{
		var character = ScriptableObject.CreateInstance<scr_Character>();
		character.name = character.characterName = fields[0];
		character.characterID = id;
		// Each character's prefab gets the Player tag, which Screen uses to print the character
		// line for its clones.
		character.character = Make(fields[0]);
		character.character.tag = "Player";
		character.character.AddComponent<Image>();
		character.character.AddComponent<Animator>();
		character.characterPosition = new Vector2(0, -150);
		// For "Nox|ExactScore|42|End a run on exactly 42", this gives one check: ExactScore
		// against 42, with that description.
		character.unlockCheck = fields.Length < 2 ? new scr_Character.UnlockCheck[0] : new[] { new scr_Character.UnlockCheck
			{ unlockFunction = Enum.Parse<scr_Character.UnlockFunctions>(fields[1]), checkValue = int.Parse(fields[2]), unlockDescription = fields[3] } };
		return character;
	}

	static scrObj_GameState_Settings.LevelSettings Level(float badBagChance, float drainSeconds) =>
		new scrObj_GameState_Settings.LevelSettings { badBagSpawnProbablity = badBagChance, progressSliderDecreaseTime = drainSeconds };

	/// <summary>
	/// The object takes the scene being built, or none during Boot; it is parented without keeping
	/// its world position, and x and y then become its local position.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var made = new GameObject(name);
		made.transform.SetParent(parent?.transform, false);
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	static Text Label(GameObject parent, string name, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(GameObject parent, string name, string sprite)
	{
		var picture = Make(name, parent).AddComponent<Image>();
		picture.sprite = Art(sprite);
		return picture;
	}

	static VideoPlayer Video(GameObject parent, string name, float length, bool looping)
	{
		var video = Make(name, parent).AddComponent<VideoPlayer>();
		(video.length, video.isLooping) = (length, looping);
		return video;
	}

	/// <summary>
	/// The button records its target, method name and optional argument; callers wanting the object
	/// use the returned button's gameObject.
	/// </summary>
	static Button Clicks(GameObject parent, string name, Component target, string method, object argument = null)
	{
		var button = Make(name, parent).AddComponent<Button>();
		(button.target, button.method, button.argument) = (target, method, argument);
		return button;
	}

	// a button whose icon, on its first child, shows the state it toggles
	static GameObject Toggle(Component target, string name, string method)
	{
		var toggle = Clicks(target.gameObject, name, target, method).gameObject;
		Make("Icon", toggle).AddComponent<Image>();
		return toggle;
	}

	/// <summary>
	/// The params list may be empty, as for the belts; a repeated state name overwrites the earlier
	/// one.
	/// </summary>
	static Animator Anim(GameObject animated, params (string name, Animator.State state)[] states)
	{
		var animator = animated.AddComponent<Animator>();
		foreach (var (name, state) in states)
			animator.states[name] = state;
		return animator;
	}

	// moves a button off the screen and back
	static Animator Slide(GameObject animated) =>
		Anim(animated, ("MoveIn", new Animator.State(.5f, onScreen: true)), ("MoveOut", new Animator.State(.5f, onScreen: false)));

	/// <summary>
	/// Placeholder art holds only a name, which is what Screen prints for a sprite or sound.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };
	static AudioClip Sound(string name) => new AudioClip { name = name };
}
