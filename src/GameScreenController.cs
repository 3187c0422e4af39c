/*
 * Runs one play session in the game scene. Start sets the move budget by mode, spends one life,
 * applies the chosen boosters and starts two coroutines: one looks for out-of-moves states and
 * auto hints, the other refreshes the top bar. Update advances the clock, passes clicks to the
 * field and checks the end conditions. When a game ends it opens a game-over window whose
 * continue, end and restart callbacks lead back here. The pause overlay, the power toggles and the
 * buy window all share the windowIsOpen and gamePaused flags, which keep the field from taking
 * clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameScreenController : MonoBehaviour {	
	private const int initialPlayerMovesEndless = 100;
	private const int initialPlayerMovesRegular = 50;
	
	public int score = 0;
	[HideInInspector]public bool powerEnabled = false;
	[HideInInspector]
	public int powerID = -1;
	GameDataContainer GDC;
	SavedGameInfo SGI;
	
	public GameTopBar gameTopBar;
	
	//State
	public float elapsedTime = 0f;
	
	public UICamera cameraBackground;
	public UICamera cameraGame;
	public UICamera cameraOverlayWindow;

	GameOverWindow gameOverWindow = null;
	
	[HideInInspector]
	public GameState currentState = GameState.GameIsRunning;
	
	private bool windowIsOpen = false;

	public UISprite overlayBgr;
	public UILabel overlayText;

	private BuyConfirmWindow buyItemWindow;

	void Start()
	{
		// The field tracker gets a back reference before it generates its numbers, so that
		// generation can already reach this controller.
		fieldTracker = GetComponent<FieldTracker>();	
		fieldTracker.GSC = this;
		fieldTracker.GenerateInitialNumbers();
		
		GDC = Singleton<GameDataContainer>.Instance;
		GDC.pastSplash = true;
		// Starting the scene spends one life of the game type chosen in the menu.
		GDC.ChangeLifeCount(-1, GDC.nextGameType);
		GDC.currentScreen = GameDataContainer.Screen.Game;
		
		SGI = Singleton<SavedGameInfo>.Instance;

		MessageBoxWindow.currentWindowTarget = cameraOverlayWindow.transform;

		overlayText.text = GDC.LT.GetText(LanguageThings.StringID.Pause);
		
		if(GDC.nextGameType == GameDataContainer.GameType.Classic)
		{
			fieldTracker.comboC.gameObject.SetActive(false);
			// Classic mode has no combo, so the combo counter is hidden and its component
			// destroyed. Later code in this file still sets its gamePaused flag through
			// fieldTracker.comboC.
			DestroyObject(fieldTracker.comboC);
			
			movesLeft = initialPlayerMovesRegular;
		}
		else
		{
			movesLeft = initialPlayerMovesEndless;
		}
		
		// Called after movesLeft is set, because the move boosters add to that starting value.
		CheckForBoosters();
		
		menuButton = GameObject.Find("BottomMenu").GetComponent<MenuButton>();
		menuButton.OnPausingGame += OnPausedGame;
		
		StartCoroutine(UpdateAutohint());
		
		lastMoveTime = Time.time;
		
		StartCoroutine(UpdateTopBar());
		
		SH = GDC.SH;
		
		aui = Singleton<AudioStuff>.Instance;
		Debug.Log(aui.ToString());
		
		CreateOverlay();
		
		gameTopBar.TogglePowerDelegate += TogglePower;
		
		if (GDC.AH.afterStart)
			GDC.AH.PreloadAd();
	}
	
	void CheckForBoosters()
	{
		// Indexes 0 to 2 of selectedBoosters apply only to Classic and 3 to 5 only to Endless.
		// Each selected booster is spent through UseBooster before it takes effect.
		if(GDC.nextGameType == GameDataContainer.GameType.Classic)
		{
			// 0 +50 moves
			if(GDC.selectedBoosters[0])
			{
				Debug.Log("Enabled booster [0] +50 moves");
				GDC.UseBooster(GameDataContainer.GameBoosters.plusMoves_50);
				movesLeft += initialPlayerMovesRegular;
			}
			
			// 1 autohint
			if(GDC.selectedBoosters[1])
			{
				Debug.Log("Enabled booster [1] autohint");
				GDC.UseBooster(GameDataContainer.GameBoosters.autohint);
				autoHintEnabled = true;
			}
			
			// 2 faster bonus
			if(GDC.selectedBoosters[2])
			{
				Debug.Log("Enabled booster [2] faster bonus classic");
				GDC.UseBooster(GameDataContainer.GameBoosters.fasterBonus_classic);
				fieldTracker.HalveCounterLimit();
			}
		}
		else
		{
			// 3 +100 moves
			if(GDC.selectedBoosters[3])
			{
				Debug.Log("Enabled booster [3] +100 moves");
				GDC.UseBooster(GameDataContainer.GameBoosters.plusMoves_100);
				movesLeft += initialPlayerMovesEndless;
			}
			
			// 4 faster bonus
			if(GDC.selectedBoosters[4])
			{
				Debug.Log("Enabled booster [4] faster bonus endless");
				GDC.UseBooster(GameDataContainer.GameBoosters.fasterBonus_endless);
				fieldTracker.HalveCounterLimit();
			}
			// 5 longer combo
			if(GDC.selectedBoosters[5])
			{
				Debug.Log("Enabled booster [5] longer combo endless");
				GDC.UseBooster(GameDataContainer.GameBoosters.doubleCombo_endless);
				fieldTracker.comboC.BoosterEnabled = true;
			}
		}
		
		// The selection is cleared after use, so a restart does not apply the same boosters again
		// on its own.
		GDC.ClearSelectedBoosters();
	}
	
	void OnDestroy()
	{
		// Unsubscribing stops the menu button and top bar from calling handlers on this controller
		// after it is destroyed.
		menuButton.OnPausingGame -= OnPausedGame;
		gameTopBar.TogglePowerDelegate -= TogglePower;
	}
	
	/// <summary>
	/// Handler for the menu button's pause event. It opens the overlay with the pause text, or
	/// closes it again.
	/// </summary>
	public void OnPausedGame(bool _gamePaused)
	{
		if(_gamePaused)
		{
			OpenOverlayWindow(true);
		}
		else
		{
			CloseOverlayWindow();
		}
	}
	
	public bool gamePaused = false;
	
	void PauseGame()
	{
		gamePaused = true;
		// The combo counter is paused as well, so its decay timer stops while the game is paused.
		fieldTracker.comboC.gamePaused = true;
	}
	
	void ResumeGame()
	{
		gamePaused = false;
		fieldTracker.comboC.gamePaused = false;
	}
	
	void CreateOverlay()
	{
		
	}
	
	void OpenOverlayWindow(bool showText)
	{
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Open overlay");
		
		PauseGame();
		// windowIsOpen stops Update from passing clicks to the field until the overlay closes.
		windowIsOpen = true;
		
		overlayBgr.gameObject.SetActive(true);
		if(showText)
			overlayText.gameObject.SetActive(true);
		else
			overlayText.gameObject.SetActive(false);		
	}
	
	void CloseOverlayWindow()
	{
		AudioStuff.PlaySoundButtonClick();
		Debug.Log("Close overlay");
		
		ResumeGame();
		
		windowIsOpen = false;
		overlayBgr.gameObject.SetActive(false);
	}
	
	void CreateGameOverWindow()
	{
		// The overlay opens without the pause text and also pauses the game, so the clock stops
		// behind the game-over window.
		OpenOverlayWindow(false);
		
		Debug.Log("Game Over open");
		
		gameOverWindow = GameOverWindow.SetUp(cameraOverlayWindow.transform, GameOverContinue, GameOverEnd, GameOverRestart, currentState, score, movesMade);
		Utility.ChangeLayersRecursively(gameOverWindow.transform, "GUI Game Overlay Windows");
	}
	
	public void GameOverEnd()
	{
		AudioStuff.PlaySoundButtonClick();
		
		CloseOverlayWindow();

		// The score is always sent. Moves and elapsed time, cut down to whole seconds, are sent
		// only when the game was won.
		SH.SendScore(score, GDC.nextGameType);
		if(currentState == GameScreenController.GameState.GameWon)
		{
			SH.SendMoves(movesMade, GDC.nextGameType);
			SH.SendTime((long)elapsedTime, GDC.nextGameType);
		}
		
		Application.LoadLevel("UpdatedMenu");
	}
	
	public void GameOverRestart()
	{
		AudioStuff.PlaySoundButtonClick();
		
		SH.SendScore(score, GDC.nextGameType);
		if(currentState == GameScreenController.GameState.GameWon)
		{
			SH.SendMoves(movesMade, GDC.nextGameType);
			SH.SendTime((long)elapsedTime, GDC.nextGameType);
		}
		
		// Reloads the game scene only while lives remain for this mode. Otherwise it goes to the
		// menu. Start spends another life on reload.
		if(GDC.GetCurrentLifeCount(GDC.nextGameType) > 0)
			Application.LoadLevel("Game");
		else
			Application.LoadLevel("UpdatedMenu");
	}
	
	public void GameOverContinue()
	{
		AudioStuff.PlaySoundButtonClick();
		CloseOverlayWindow();
		
		// Continuing grants the same number of moves as the mode's starting budget: 100 in Endless
		// and 50 in Classic. Setting the state back to running lets Update check for game over
		// again.
		if(GDC.nextGameType == GameDataContainer.GameType.Endless)
			movesLeft += initialPlayerMovesEndless;
		else
			movesLeft += initialPlayerMovesRegular;
		
		currentState = GameState.GameIsRunning;
	}
	
	public void BuyConfirm_CreateWindow(int itemID)
	{
		AudioStuff.PlaySoundButtonClick();
		
		OpenOverlayWindow(false);
		
		Debug.Log("Buy Item open");
		
		buyItemWindow = BuyConfirmWindow.SetUp(cameraOverlayWindow.transform, itemID, BuyConfirm_BtnOnClickClose, BuyConfirm_BtnOnClickBuy, 2.4f);
		Utility.ChangeLayersRecursively(buyItemWindow.transform, "GUI Game Overlay Windows");
	}
	
	public void BuyConfirm_BtnOnClickClose(int toBuyItemID)
	{
		AudioStuff.PlaySoundButtonClick();
		CloseOverlayWindow();
		
		Debug.Log("Close buy item: " + toBuyItemID);
		
		if(buyItemWindow != null)
			buyItemWindow.DestroyScreen();
	}
	
	public void BuyConfirm_BtnOnClickBuy()
	{
		AudioStuff.PlaySoundButtonClick();
		CloseOverlayWindow();
		
		Debug.Log("Close buy item BUY");
		
		if(buyItemWindow != null)
			buyItemWindow.DestroyScreen();
	}
	
	int movesLeft = 50;
	public int movesMade = 0;
	
	AudioStuff aui;
	
	StatisticsHandler SH;
	
	MenuButton menuButton;
	
	[HideInInspector]
	public float lastMoveTime;
		
	private bool autoHintEnabled = false;
	
	private bool outOfMoves = false;
	
	public void MakeMove()
	{
		movesLeft -= 1;
		movesMade += 1;

		// Every 20th move pays a bonus based on moveIntervalScore. For example, 750 at move 40
		// adds 5 moves and 900 adds 10. A value of 700 or below adds nothing. The counter then
		// restarts for the next 20 moves.
		if(movesMade % 20 == 0)
		{
			if(moveIntervalScore > 700 && moveIntervalScore <= 800)
			{
				movesLeft += 5;
			}
			else if(moveIntervalScore > 800)
			{
				movesLeft += 10;
			}
			
			moveIntervalScore = 0;
		}
	}
	
	private FieldTracker fieldTracker;
	
	public TweenColor fbTweenColor;
	
	public enum GameState{GameIsRunning, NoMovesPossible, OutOfMoves, GameWon};

	bool AnyPowerAvailable()
	{
		int countBomb = GDC.GetPowerAmount(GameDataContainer.GamePower.SingleBomb);
		int countLineBomb = GDC.GetPowerAmount(GameDataContainer.GamePower.LineBomb);
		int countKill9 = GDC.GetPowerAmount(GameDataContainer.GamePower.SquareBomb_3x3);

		// Powers never count in Classic. In Endless, a single positive stock among the three power
		// types is enough.
		if((countBomb <= 0 && countLineBomb <= 0 && countKill9 <= 0) || GDC.nextGameType == GameDataContainer.GameType.Classic)
		{
			return false;
		}
		else
		{
			return true;
		}
		
	}
	
	IEnumerator UpdateAutohint()
	{
		while(true)
		{
			if(currentState == GameState.GameIsRunning)
			{
				float timeDelta = Time.time - lastMoveTime;
				
				FieldTracker.ElementIDPair[] pair = fieldTracker.FindValidMove();
				// Flags out-of-moves only when the field has no valid pair, no elements can be
				// added and no power is left. CheckIfGameOver then reads this flag.
				if(pair[0] == null && pair[1] == null && !fieldTracker.ElementsCanBeAdded() && !AnyPowerAvailable())
				{
					outOfMoves = true;
				}
				
				// The auto hint needs the booster, more than 10 seconds since lastMoveTime and no
				// hint already showing. It shows the pair found above.
				if(autoHintEnabled)
				if(timeDelta > 10f)
				if(!fieldTracker.hintEnabled)
				{
					fieldTracker.hint[0] = pair[0];
					fieldTracker.hint[1] = pair[1];
					
					fieldTracker.EnableHints();
				}
			}
			
			// The whole check runs every 2 seconds, not every frame.
			yield return new WaitForSeconds(2f);
		}
	}
	
	IEnumerator UpdateTopBar()
	{
		while(true)
		{
			gameTopBar.UpdateTopBarInfo(score, movesLeft, elapsedTime);
		
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	void Update()
	{
		if(currentState == GameState.GameIsRunning)
		{
			if(!gamePaused)
			{
				// The clock and field clicks stop while paused, but the game-over check below
				// still runs.
				elapsedTime += Time.deltaTime;
				
				if(!windowIsOpen)
					fieldTracker.CheckIfElementClicked();
			}
			CheckIfGameOver();
			// Once the state leaves GameIsRunning, the outer check fails on later frames, so the
			// game-over window is created only once.
			if(currentState != GameState.GameIsRunning)
			{
				Debug.Log("doGameOver");
				CreateGameOverWindow();
			}
		}
	}
	
	public void TogglePower(int id)
	{
		
		// When another power is already active, the first recursive call switches it off and the
		// second takes the branch below for the new ID.
		if(powerEnabled)
		{
			if(powerID == id)
			{
				powerID = -1;
				powerEnabled = false;
				UISprite btnBgr = gameTopBar.GetPowerButtonBgr(id);
				btnBgr.color = Color.white;
			}
			else
			{
				TogglePower(powerID);
				TogglePower(id);
			}
		}
		else
		{
			int hasPower = -1;
			
			switch(id)
			{
				case 0:
					hasPower = GDC.GetPowerAmount(GameDataContainer.GamePower.SingleBomb);
				break;
				
				case 1:
					hasPower = GDC.GetPowerAmount(GameDataContainer.GamePower.LineBomb);
				break;
				
				case 2:
					hasPower = GDC.GetPowerAmount(GameDataContainer.GamePower.SquareBomb_3x3);
				break;
				
				default:
					Debug.LogError("Wring power ID");
				break;
			}
			
			// A power can be enabled only with a positive stock. Its button is then tinted black;
			// switching it off makes it white again.
			if(hasPower > 0)
			{
				powerEnabled = true;
				powerID = id;
				UISprite btnBgr = gameTopBar.GetPowerButtonBgr(id);
				btnBgr.color = new Color(0f, 0f, 0f);
				fieldTracker.ToggleClickedElements();
			}
			else
			{
				// Without stock, a buy window opens for item 6 + id, giving 6 to 8 for power IDs 0
				// to 2.
				BuyConfirm_CreateWindow(6 + id);
				Debug.Log("Buy more of power: " + id);
			}
		}
	}
	
	[HideInInspector] public int moveIntervalScore = 0;
	
	public void UpdateScoreValue(int additionalScore)
	{
		score += additionalScore;
		gameTopBar.UpdateScoreLabel(score);
		gameTopBar.AnimateScoreIcon();
	}
	
	void CheckIfGameOver()// check if game is over
	{
		// A win is checked first, so clearing the last element on the last move counts as GameWon
		// and not as OutOfMoves.
		if(fieldTracker.activeElements <= 0)
		{
			Debug.Log("Game Over - Game Won " + fieldTracker.activeElements);
			currentState = GameState.GameWon;
		}
		else if(movesLeft <= 0)
		{
			Debug.Log("Game Over - Out of moves");
			currentState = GameState.OutOfMoves;
		}
		else if(outOfMoves)
		{
			Debug.Log("Game Over - No moves possible " + fieldTracker.activeElements);
			currentState = GameState.NoMovesPossible;
		}
	}
}
