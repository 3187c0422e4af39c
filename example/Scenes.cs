/*
 * Builds in code the scenes and prefabs the game's scripts expect, for the console host to run.
 * Register must run before any scene loads, as Host.Start does. Its names match those passed to
 * Application.LoadLevel and Resources.Load. Each builder makes objects through Obj, Label, Sprite
 * and Button, and stores each new component in the script field that reads it, nesting objects the
 * way the scripts walk them. A button is a UISprite plus a UIButton whose onClick is a script
 * handler; Host.Press calls that handler. cellSize, boardLeft and boardTop set where the board's
 * rows and cells sit, which Host.Tap relies on.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes and prefabs a Unity build would load from its files, built in code. Every field
/// the scripts read is wired, with the parents they walk; there is no art, sprites are names.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Width and height of a board cell, in world units, as FieldTracker's column formula has it.
	/// </summary>
	public const float cellSize = 0.1208f;
	/// <summary>
	/// World x of the board's left edge and y of its top. BuildGame puts the grid half a cell in,
	/// so column 1's centre is at -0.545 + 0.0604 = -0.4846.
	/// </summary>
	private const float boardLeft = -0.545f;
	private const float boardTop = 0.6f;

	/// <summary>
	/// Registers the scenes in build order and the prefabs Resources.Load finds.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", BuildSplash);
		Engine.RegisterScene("UpdatedMenu", BuildMenu);
		Engine.RegisterScene("Game", BuildGame);
		Engine.RegisterPrefab("ScreenPrefabs/BoosterWindow", BuildBoosterWindow);
		Engine.RegisterPrefab("ScreenPrefabs/BuyWindow", BuildBuyWindow);
		Engine.RegisterPrefab("ScreenPrefabs/GameOverWindow", BuildGameOverWindow);
		Engine.RegisterPrefab("ScreenPrefabs/LoginFBWindow", BuildLoginFBWindow);
		Engine.RegisterPrefab("ScreenPrefabs/MessageBoxWindow", BuildMessageBoxWindow);
		Engine.RegisterPrefab("ScreenPrefabs/RateWindow", BuildRateWindow);
		Engine.RegisterPrefab("ScreenPrefabs/TutorialWindow", BuildTutorialWindow);
		// Each audio prefab is a single object, named as its type, holding only that component.
		Engine.RegisterPrefab("Audio/PlaylistController", () => new GameObject("PlaylistController").AddComponent<PlaylistController>().gameObject);
		Engine.RegisterPrefab("Audio/MasterAudio", () => new GameObject("MasterAudio").AddComponent<MasterAudio>().gameObject);
		Engine.RegisterPrefab("Board/Row", BuildRow);
		Engine.RegisterPrefab("Board/Cell", BuildCell);
		Engine.RegisterPrefab("Board/Notice", BuildNotice);
	}

	/// <summary>
	/// With a null parent the object is a scene root. active sets only the object's own flag: under
	/// an inactive parent it stays hidden, and Host.Screen and Host.Pressable check
	/// activeInHierarchy.
	/// </summary>
	private static GameObject Obj(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	private static UILabel Label(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<UILabel>();
	}

	/// <summary>
	/// The sprite name is its only look; Host.Screen prints it, with any fill below 1.
	/// </summary>
	private static UISprite Sprite(string name, Transform parent, string spriteName, bool active = true)
	{
		UISprite sprite = Obj(name, parent, active).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// A control: its sprite, and the UIButton whose press calls the handler.
	/// </summary>
	private static UIButton Button(string name, Transform parent, Action onClick)
	{
		// The sprite starts without a name. Until a script gives it one, Host.Screen lists the
		// button by its object name alone.
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>();
		UIButton button = go.AddComponent<UIButton>();
		// No Collider is added here, so Host.Pressable counts the button whenever its object is
		// active, it is enabled and its sprite's alpha is above 0.
		button.onClick = onClick;
		return button;
	}

	private static UISprite ButtonSprite(string name, Transform parent, Action onClick)
	{
		// Serves the fields that hold a control's sprite rather than its UIButton.
		return Button(name, parent, onClick).GetComponent<UISprite>();
	}

	/// <summary>
	/// The turn a hint plays, stopped until the code starts it.
	/// </summary>
	private static void AddHintTurn(GameObject go)
	{
		TweenRotation turn = go.AddComponent<TweenRotation>();
		// While the number's rotation is anything but zero, Host.CellText prints the cell as
		// hinted (~n).
		turn.to = new Vector3(0, 0, 15);
		turn.duration = 0.5f;
		turn.enabled = false;
	}

	private static void BuildSplash()
	{
		// The Splash scene is one root object running restartSplashScene.
		Obj("Splash", null).AddComponent<restartSplashScene>();
	}

	private static void BuildMenu()
	{
		Transform root = Obj("UI Root", null).transform;
		MenuSceneController msc = Obj("MenuScene", root).AddComponent<MenuSceneController>();
		msc.labelGameMode = Label("GameMode", root);
		GameObject modeAnimation = Obj("ModeAnimation", root);
		modeAnimation.AddComponent<UISprite>();
		msc.uisa = modeAnimation.AddComponent<UISpriteAnimation>();
		msc.labelLongText = Label("ModeText", root);

		// The labels are children of Life, Free and LifeTimer, so hiding any of these objects
		// hides the labels under it too.
		Transform life = Button("Life", root, msc.BuyConfirm_OnClickLife).transform;
		msc.labelLifeCount = Label("LifeCount", life);
		msc.labelLifeFree = Label("FreeText", Obj("Free", life).transform);
		Transform timer = Obj("LifeTimer", life).transform;
		msc.labelLifeTimeIndicatorLeft = Label("LifeMinutes", timer);
		msc.labelLifeTimeIndicatorRight = Label("LifeSeconds", timer);

		msc.labelBtnPlay = Label("PlayText", Button("Play", root, msc.PlayWindow_BtnOnClick).transform);
		msc.labelBtnTutorial = Label("TutorialText", Button("Tutorial", root, msc.TutorialWindow_BtnOnClick).transform);
		Button("Mode", root, msc.SwipeEvent);
		Button("RateUs", root, msc.RateUsWindow_Show);
		Button("Facebook", root, msc.FBWindow_Show);
		// In the menu the bottom menu has no GameScreenController and gameScreenMenu is false.
		BuildBottomMenu(root, false, null);

		msc.overlayBgr = Sprite("Overlay", root, "overlay");
		msc.cameraOverlayWindow = Obj("OverlayWindowCamera", root).AddComponent<UICamera>();
	}

	private static void BuildGame()
	{
		Transform root = Obj("UI Root", null).transform;
		// BuildGame adds its only Camera here, 10 units behind the board plane. Host.Tap turns
		// cell positions into screen points through Camera.main.
		GameObject cam = Obj("GameCamera", root);
		cam.AddComponent<Camera>();
		cam.transform.localPosition = new Vector3(0, 0, -10);

		GameObject controller = Obj("GameController", root);
		GameScreenController gsc = controller.AddComponent<GameScreenController>();
		// Both scripts share one object. Host.Board finds the FieldTracker by type and reads
		// theGrid, so theGrid must be set below.
		FieldTracker ft = controller.AddComponent<FieldTracker>();

		GameTopBar bar = Obj("TopBar", root).AddComponent<GameTopBar>();
		gsc.gameTopBar = bar;
		bar.scoreLabel = Label("Score", bar.transform);
		GameObject scoreIcon = Obj("ScoreIcon", bar.transform);
		scoreIcon.AddComponent<UISprite>();
		bar.scoreSA = scoreIcon.AddComponent<UISpriteAnimation>();
		bar.scoreSA.namePrefix = "score_";
		bar.movesLabel = Label("MovesLeft", bar.transform);
		bar.timeLabel = Label("Time", bar.transform);
		// The three power buttons sit two levels below the bar, each with its count label as a
		// child.
		Transform powers = Obj("Buttons", Obj("Powers", bar.transform).transform).transform;
		bar.powerButton_1 = ButtonSprite("Bomb", powers, bar.TogglePower_1);
		bar.powerButtonCount_1 = Label("BombCount", bar.powerButton_1.transform);
		bar.powerButton_2 = ButtonSprite("LineBomb", powers, bar.TogglePower_2);
		bar.powerButtonCount_2 = Label("LineBombCount", bar.powerButton_2.transform);
		bar.powerButton_3 = ButtonSprite("SquareBomb", powers, bar.TogglePower_3);
		bar.powerButtonCount_3 = Label("SquareBombCount", bar.powerButton_3.transform);

		ComboCounter combo = Obj("Combo", root).AddComponent<ComboCounter>();
		combo.comboHolder = Obj("ComboHolder", combo.transform).transform;
		combo.comboLineSpriteLeft = Sprite("ComboLineLeft", combo.transform, "comboLine");
		combo.comboLineSpriteRight = Sprite("ComboLineRight", combo.transform, "comboLine");
		// The indicator starts inactive and nameless. Its alpha and position tweens start
		// disabled, so nothing fades or moves until a script enables them.
		combo.texture = Sprite("ComboIndicator", combo.transform, string.Empty, false);
		TweenAlpha fade = combo.texture.gameObject.AddComponent<TweenAlpha>();
		fade.to = 0f;
		fade.enabled = false;
		combo.texture.gameObject.AddComponent<TweenPosition>().enabled = false;
		ft.comboC = combo;

		ft.theGrid = Obj("Board", root).AddComponent<UIGrid>();
		// Rows stack vertically one cell apart. Host.Tap adds (col-1)*cellSize to a row's
		// position, so column 3 lies 0.2416 right of column 1.
		ft.theGrid.arrangement = UIGrid.Arrangement.Vertical;
		ft.theGrid.cellHeight = cellSize;
		ft.theGrid.transform.localPosition = new Vector3(boardLeft + cellSize / 2, boardTop, 0);
		// These loads need the prefabs Register added; each result is cast to GameObject.
		ft.rowPrefab = (GameObject)Resources.Load("Board/Row");
		ft.rowElementPrefab = (GameObject)Resources.Load("Board/Cell");
		// The add-numbers button calls BeAddUnusedElements and gets the same stopped hint turn as
		// the cells.
		ft.addElementsSprite = ButtonSprite("AddNumbers", root, ft.BeAddUnusedElements);
		AddHintTurn(ft.addElementsSprite.gameObject);
		ft.eah = Obj("Explosions", root).AddComponent<ExplosionAnimationHolder>();
		ft.eah.animationObj = (GameObject)Resources.Load("Board/Notice");

		gsc.overlayBgr = Sprite("Overlay", root, "overlay", false);
		// PauseText is a child of the inactive overlay, so it shows only once the overlay is
		// activated.
		gsc.overlayText = Label("PauseText", gsc.overlayBgr.transform);
		BuildBottomMenu(root, true, gsc);
		gsc.cameraOverlayWindow = Obj("OverlayWindowCamera", root).AddComponent<UICamera>();
	}

	/// <summary>
	/// The bottom menu: the menu button opens sound, back and restart, which need colliders.
	/// </summary>
	private static void BuildBottomMenu(Transform root, bool inGame, GameScreenController gsc)
	{
		MenuButton menu = Obj("BottomMenu", root).AddComponent<MenuButton>();
		menu.gameScreenMenu = inGame;
		menu.GSC = gsc;
		menu.spriteMain = ButtonSprite("Menu", menu.transform, menu.BEToggleMenuButton);
		menu.spriteSound = ButtonSprite("Sound", menu.transform, menu.BEToggleSound);
		menu.spriteBack = ButtonSprite("Back", menu.transform, menu.BEToggleBack);
		menu.spriteRestart = ButtonSprite("Restart", menu.transform, menu.BEToggleRestart);
		menu.spriteFacebook = ButtonSprite("Share", menu.transform, menu.BEToggleFacebook);
		// Host.Pressable drops a button that has a Collider whenever that Collider is off, so
		// these three leave the button list while their colliders are disabled. Menu and Share
		// have no Collider and don't depend on one.
		foreach (UISprite s in new[] { menu.spriteSound, menu.spriteBack, menu.spriteRestart })
			s.gameObject.AddComponent<Collider>();
	}

	private static GameObject BuildRow()
	{
		GameObject row = new GameObject("Row");
		row.AddComponent<UIGrid>().cellWidth = cellSize;
		Collider box = row.AddComponent<Collider>();
		// The collider spans the row's nine cells, 9 * 0.1208 = 1.0872 wide. Cell centres run from
		// 0 to 8 cells along the row, so a centre at 4 cells covers half a cell beyond each end.
		box.size = new Vector3(9 * cellSize, cellSize, 0.1f);
		box.center = new Vector3(4 * cellSize, 0, 0);
		return row;
	}

	private static GameObject BuildCell()
	{
		GameObject cell = new GameObject("Cell");
		// Host.BoardText takes each active cell's RowElementGlue.numberSprite. Host.CellText
		// prints '.' while that number object is inactive. Otherwise it splits the sprite name on
		// '_'.
		RowElementGlue glue = cell.AddComponent<RowElementGlue>();
		GameObject number = Obj("NumberSprite", cell.transform);
		glue.numberSprite = number.AddComponent<tk2dSprite>();
		glue.numberAnimation = number.AddComponent<tk2dSpriteAnimator>();
		// The turn goes on the number, whose rotation Host.CellText reads, not on the cell.
		AddHintTurn(number);
		return cell;
	}

	private static GameObject BuildNotice()
	{
		GameObject notice = new GameObject("Notice");
		// A notice is a bare sprite and animator with no RowElementGlue.
		notice.AddComponent<tk2dSprite>();
		notice.AddComponent<tk2dSpriteAnimator>();
		return notice;
	}

	private static GameObject BuildBoosterWindow()
	{
		BoosterToggleWindow w = new GameObject("BoosterWindow").AddComponent<BoosterToggleWindow>();
		Transform t = w.transform;
		w.labelHeader = Label("Header", t);
		w.btn_left_1 = ButtonSprite("Booster1", t, w.BtnLeft_1);
		w.labelCount_1 = Label("Booster1Count", w.btn_left_1.transform);
		// btn_1 holds the UIButton and btn_right_1 its sprite on the same object; rows 2 and 3
		// repeat this pattern.
		w.btn_1 = Button("Buy1", t, w.BtnRight_1);
		w.btn_right_1 = w.btn_1.GetComponent<UISprite>();
		w.labelRightIndicator_1 = Label("Buy1Wait", w.btn_1.transform);
		w.btn_left_2 = ButtonSprite("Booster2", t, w.BtnLeft_2);
		w.labelCount_2 = Label("Booster2Count", w.btn_left_2.transform);
		w.btn_2 = Button("Buy2", t, w.BtnRight_2);
		w.btn_right_2 = w.btn_2.GetComponent<UISprite>();
		w.labelRightIndicator_2 = Label("Buy2Wait", w.btn_2.transform);
		w.btn_left_3 = ButtonSprite("Booster3", t, w.BtnLeft_3);
		w.labelCount_3 = Label("Booster3Count", w.btn_left_3.transform);
		w.btn_3 = Button("Buy3", t, w.BtnRight_3);
		w.btn_right_3 = w.btn_3.GetComponent<UISprite>();
		w.labelRightIndicator_3 = Label("Buy3Wait", w.btn_3.transform);
		Button("Back", t, w.BackButton);
		w.labelBtnStart = Label("StartText", Button("Start", t, w.StartGame).transform);
		return w.gameObject;
	}

	private static GameObject BuildBuyWindow()
	{
		BuyConfirmWindow w = new GameObject("BuyWindow").AddComponent<BuyConfirmWindow>();
		w.topSprite = Sprite("Item", w.transform, string.Empty);
		w.middleText = Label("Text", w.transform);
		w.btnText = Label("WatchText", Button("Watch", w.transform, w.ButtonBuy).transform);
		Button("Back", w.transform, w.ButtonBack);
		return w.gameObject;
	}

	private static GameObject BuildGameOverWindow()
	{
		GameOverWindow w = new GameObject("GameOverWindow").AddComponent<GameOverWindow>();
		w.gameObject.AddComponent<TweenScale>().enabled = false;
		w.labelHeader = Label("Header", w.transform);
		w.scoreLabel = Label("Score", w.transform);
		w.descLabel = Label("Reason", w.transform);
		// Continue sits inside ContinueHolder; deactivating the holder removes it from the button
		// list even while Continue itself stays active.
		w.leftButtonBgr = ButtonSprite("Continue", Obj("ContinueHolder", w.transform).transform, w.LeftButton);
		Button("End", w.transform, w.RightButton);
		return w.gameObject;
	}

	private static GameObject BuildLoginFBWindow()
	{
		LoginFBWindow w = new GameObject("LoginFBWindow").AddComponent<LoginFBWindow>();
		Button("Login", w.transform, w.BtnEventLoginFB);
		Button("Skip", w.transform, w.BtnEventSkip);
		// The check mark is a child sprite with no UIButton. Host.Screen lists it as a sprite line
		// while its alpha is above 0, not as a button.
		w.checkboxForeground = Sprite("Check", Button("DontAsk", w.transform, w.BtnEventToggleCheck).transform, "check").gameObject;
		return w.gameObject;
	}

	private static GameObject BuildMessageBoxWindow()
	{
		MessageBoxWindow w = new GameObject("MessageBoxWindow").AddComponent<MessageBoxWindow>();
		w.descText = Label("Message", w.transform);
		// Yes and No are kept as objects; their labels are children, so they hide with them.
		w.yesButton = Button("Yes", w.transform, w.EventYes).gameObject;
		w.yesText = Label("YesText", w.yesButton.transform);
		w.noButton = Button("No", w.transform, w.EventNo).gameObject;
		w.noText = Label("NoText", w.noButton.transform);
		return w.gameObject;
	}

	private static GameObject BuildRateWindow()
	{
		RateGameWindow w = new GameObject("RateWindow").AddComponent<RateGameWindow>();
		w.labelText = Label("Text", w.transform);
		w.btnRate = Button("Rate", w.transform, w.OnClickRateUs).gameObject;
		w.labelRate = Label("RateText", w.btnRate.transform);
		w.btnNever = Button("Never", w.transform, w.OnClickNever).gameObject;
		w.labelNever = Label("NeverText", w.btnNever.transform);
		w.btnLater = Button("Later", w.transform, w.OnClickLater).gameObject;
		w.labelLater = Label("LaterText", w.btnLater.transform);
		return w.gameObject;
	}

	private static GameObject BuildTutorialWindow()
	{
		TutorialWindow w = new GameObject("TutorialWindow").AddComponent<TutorialWindow>();
		w.lHeader = Label("Header", w.transform);
		UILabel[] texts = new UILabel[10];
		// Ten labels named Text0 to Text9, assigned below in order to lt0 to lt9.
		for (int i = 0; i < texts.Length; i++)
			texts[i] = Label("Text" + i, w.transform);
		w.lt0 = texts[0];
		w.lt1 = texts[1];
		w.lt2 = texts[2];
		w.lt3 = texts[3];
		w.lt4 = texts[4];
		w.lt5 = texts[5];
		w.lt6 = texts[6];
		w.lt7 = texts[7];
		w.lt8 = texts[8];
		w.lt9 = texts[9];
		Button("Back", w.transform, w.BackButton);
		return w.gameObject;
	}
}
