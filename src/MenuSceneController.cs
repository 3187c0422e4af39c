/*
 * Drives the main menu. It switches between the Classic and Endless modes, opens the booster,
 * tutorial, rating, login and buy windows over a shared overlay, and starts a game when lives
 * allow. The windowIsOpen flag, set and cleared through the overlay methods, blocks swipes and a
 * second window while one is open. A coroutine refreshes the life count and the countdown to the
 * next life every half second for the mode shown.
 */
using UnityEngine;
using System.Collections;

public class MenuSceneController : MonoBehaviour {
	
	public UICamera cameraBackground;
	public UICamera cameraTop;
	public UICamera cameraBottom;
	public UICamera cameraOverlayMenu;
	public UICamera cameraOverlayWindow;
	
	public GameDataContainer GDC;
	AudioStuff aui;
	
	
	public UILabel labelLifeCount, labelLifeTimeIndicatorLeft, labelLifeTimeIndicatorRight, labelLifeFree, labelBtnTutorial,
	labelBtnPlay;
	
	public UISpriteAnimation uisa;
	public UILabel labelGameMode;
	
	public UILabel labelLongText;
	
	public UISprite overlayBgr;
	
	public bool windowIsOpen = false;
	
	public GameDataContainer.GameType chosenGame = GameDataContainer.GameType.Classic;
	
	void Awake()
	{
		// Taken in Awake, so the data container is ready before any Start that uses it.
		GDC = Singleton<GameDataContainer>.Instance;
		
		aui = Singleton<AudioStuff>.Instance;
		Debug.Log(aui.ToString());
	}
	
	void Start()
	{
		Singleton<GestureDetector>.Instance.Swipe += SwipeEvent;
		
		// An ad can show only on a return to the menu: on the first entry pastSplash is still
		// false until the next assignment sets it.
		if(GDC.pastSplash)
		if(GDC.AH.AdIntervalIsOk())
		if(GDC.AH.AdAvailable())
		{
			GDC.AH.ShowAd();
		}
		
		GDC.pastSplash = true;
		
		GDC.currentScreen = GameDataContainer.Screen.Menu;
		
		MessageBoxWindow.currentWindowTarget = cameraOverlayWindow.transform;

		overlayBgr.gameObject.SetActive(false);
		
		labelLifeCount.gameObject.SetActive(false);
		labelLifeFree.transform.parent.gameObject.SetActive(false);
		labelLifeTimeIndicatorLeft.transform.parent.gameObject.SetActive(false);
		
		// With false, this only counts one more menu visit. The rating window is not offered here.
		UpdateRateUsRating(false);

		SetupStringValues();

		// UpdateGameModeElements flips the mode on each call. The first call turns the Classic
		// default into Endless, and a second call for a Classic game flips it back, so the menu
		// shows the mode of the last game.
		UpdateGameModeElements();
		
		if(GDC.nextGameType == GameDataContainer.GameType.Classic)
		{
			UpdateGameModeElements();
		}
		
		StartCoroutine(UpdateLives());
		
		StartCoroutine(ShowAds());
		
		if(GDC.AH.afterStart)
			GDC.AH.PreloadAd();
	}
	
	IEnumerator ShowAds()
	{
		yield return new WaitForSeconds(2f);
	}
	
	void Update()
	{
		// GetKey is true on every frame the key is held, so holding Escape quits at once.
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	private void UpdateRateUsRating(bool tryShowWindow)
	{
		GDC.RateGameIncrementUsage();
		
		if(tryShowWindow)
		if(GDC.RateGameShouldShowPlay())
		{
			RateUsWindow_Show();
		}
	}

	private void SetupStringValues()
	{
		labelLifeFree.text = GDC.LT.GetText(LanguageThings.StringID.MainMenuFree);
		labelBtnTutorial.text = GDC.LT.GetText(LanguageThings.StringID.WTutorialHeader);
		labelBtnPlay.text = GDC.LT.GetText(LanguageThings.StringID.MainMenuPlay);
	}
	
	public void NotLoggedIntoFB()
	{
	}
	
	private void OpenOverlayWindow()
	{
		windowIsOpen = true;
		overlayBgr.gameObject.SetActive(true);
	}
	
	private void CloseOverlayWindow()
	{
		windowIsOpen = false;
		overlayBgr.gameObject.SetActive(false);
	}
	
	void UpdateGameModeElements()
	{
		// Switches to the other mode and plays the transition animation named for that change, for
		// example "classic_to_endless_" when leaving Classic.
		if(chosenGame == GameDataContainer.GameType.Classic)
		{
			chosenGame = GameDataContainer.GameType.Endless;
			uisa.namePrefix = "classic_to_endless_";
			labelGameMode.text = GDC.LT.GetText(LanguageThings.StringID.ModeNameEndless);
			labelLongText.text = GDC.LT.GetText(LanguageThings.StringID.SlidingTextEndless);
		}
		else
		{
			chosenGame = GameDataContainer.GameType.Classic;
			uisa.namePrefix = "endless_to_classic_";
			labelGameMode.text = GDC.LT.GetText(LanguageThings.StringID.ModeNameClassic);
			labelLongText.text = GDC.LT.GetText(LanguageThings.StringID.SlidingTextClassic);
		}
		
		uisa.Reset();
		uisa.enabled = true;
	}
	
	public void FBWindow_Show()
	{
		OpenOverlayWindow();
		LoginFBWindow.SetUp(cameraOverlayWindow.transform, FBWindow_OnClose, 1f);
	}
	
	public void FBWindow_OnClose()
	{
		CloseOverlayWindow();
	}
	
	//RateUsWindow
	public void RateUsWindow_Show()
	{
		RateGameWindow.SetUp(cameraOverlayWindow.transform, RateUsWindow_OnClose, 1f);
		OpenOverlayWindow();
	}
	
	public void RateUsWindow_OnClose()
	{
		CloseOverlayWindow();
	}
	
	public void BtnOnClickStartGame()
	{
		Debug.Log("Play start game");
		
		if(chosenGame == GameDataContainer.GameType.Classic)
		{
			StartRegularGame();
		}
		else
		{
			StartEndlessGame();
		}
	}
	
	BoosterToggleWindow boosterWindow;
	
	public void PlayWindow_BtnOnClick()
	{
		// Ignored while another window is open, so only one overlay window exists at a time.
		if(windowIsOpen)
			return;
		
		OpenOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Play onOpen");
		
		boosterWindow = BoosterToggleWindow.SetUp(cameraOverlayWindow.transform, chosenGame, PlayWindow_BtnOnClickClose, BtnOnClickStartGame, BuyConfirm_BtnOnClick);
	}
	
	public void PlayWindow_BtnOnClickClose()
	{
		CloseOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Play onClose" + boosterWindow);
		
		if(boosterWindow != null)
			boosterWindow.DestroyWindow();
	}
	
	TutorialWindow tutScreenWindow;
	
	public void TutorialWindow_BtnOnClick()
	{
		if(windowIsOpen)
			return;
		
		Debug.Log("Tut open");
		
		OpenOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		tutScreenWindow = TutorialWindow.SetUp(cameraOverlayWindow.transform, TutorialWindow_BtnOnClickClose);
	}
	
	public void TutorialWindow_BtnOnClickClose()
	{
		CloseOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Tut Close");
		
		if(tutScreenWindow != null)
			tutScreenWindow.DestroyWindow();
	}
	
	private BuyConfirmWindow buyItemWindow;
	
	public void BuyConfirm_OnClickLife()
	{
		if(windowIsOpen)
			return;
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("On click life");
		
		OpenOverlayWindow();

		// The item ID offered for lives depends on the mode shown.
		if(chosenGame == GameDataContainer.GameType.Classic)
			buyItemWindow = BuyConfirmWindow.SetUp(cameraOverlayWindow.transform, 9, BuyConfirm_BtnOnClickClose, BuyConfirm_BtnOnClickBuy, 1.0f);
		else
			buyItemWindow = BuyConfirmWindow.SetUp(cameraOverlayWindow.transform, 10, BuyConfirm_BtnOnClickClose, BuyConfirm_BtnOnClickBuy, 1.0f);
	}
	
	public void BuyConfirm_BtnOnClick(int itemID)
	{
		// Closing the booster window first clears windowIsOpen and destroys that window. The
		// overlay is then opened again for the buy window.
		PlayWindow_BtnOnClickClose();
		
		OpenOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Buy Item open");
		
		buyItemWindow = BuyConfirmWindow.SetUp(cameraOverlayWindow.transform, itemID, BuyConfirm_BtnOnClickClose, BuyConfirm_BtnOnClickBuy, 1.0f);
	}
	
	public void BuyConfirm_BtnOnClickClose(int toBuyItemID)
	{
		CloseOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Close buy item: " + toBuyItemID);
		
		// Item IDs 0 to 8 are opened from the booster window, so closing their buy window reopens
		// it. CloseOverlayWindow runs first so that the windowIsOpen guard in
		// PlayWindow_BtnOnClick lets the reopen through.
		if(toBuyItemID >= 0 && toBuyItemID <= 8)
		{
			PlayWindow_BtnOnClick();
		}
			
		if(buyItemWindow != null)
			buyItemWindow.DestroyScreen();
	}
	
	public void BuyConfirm_BtnOnClickBuy()
	{
		CloseOverlayWindow();
		
		AudioStuff.PlaySoundButtonClick();
		
		Debug.Log("Close buy item BUY");
		
		if(buyItemWindow != null)
			buyItemWindow.DestroyScreen();
	}
	
	private void SwipeEvent(GestureDetector.SwipeDirection dir)
	{
		// Only horizontal swipes change the mode. Up and down are ignored.
		switch(dir)
		{
			case GestureDetector.SwipeDirection.Up:
			break;
			
			case GestureDetector.SwipeDirection.Down:
			break;
			
			case GestureDetector.SwipeDirection.Left:
				SwipeEvent();
			break;
			
			case GestureDetector.SwipeDirection.Right:
				SwipeEvent();
			break;
		}		
	}
	
	public void SwipeEvent()
	{	
		if(windowIsOpen)
			return;
		
		AudioStuff.PlaySoundSwipe();
		
		UpdateGameModeElements();
	}
	
	public void StartRegularGame()
	{	
		// A game starts only with at least one life left for that mode. Otherwise nothing happens.
		if(GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic) > 0)
		{
			Singleton<GameDataContainer>.Instance.nextGameType = GameDataContainer.GameType.Classic;
			BeforeLeaveScreen();
			Application.LoadLevel("Game");
			AudioStuff.PlaySoundStartGame();
		}
	}
	
	public void StartEndlessGame()
	{	
		if(GDC.GetCurrentLifeCount(GameDataContainer.GameType.Endless) > 0)
		{
			Singleton<GameDataContainer>.Instance.nextGameType = GameDataContainer.GameType.Endless;
			BeforeLeaveScreen();
			Application.LoadLevel("Game");
			AudioStuff.PlaySoundStartGame();
			
			AudioStuff.ChangeMusicForGame();
		}
	}
	
	private void BeforeLeaveScreen()
	{
		// The gesture detector is a shared singleton, so the handler is removed before the scene
		// changes and it no longer calls into this menu.
		Singleton<GestureDetector>.Instance.Swipe -= SwipeEvent;
	}
	
	IEnumerator UpdateLives()
	{
		while(true)
		{
			int lfC = 0;
			int maxL = 0;
			
			if(chosenGame == GameDataContainer.GameType.Classic)
			{
				lfC = GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic);
				maxL = GameDataContainer.maxLives;
			}
			else
			{
				lfC = GDC.GetCurrentLifeCount(GameDataContainer.GameType.Endless);
				maxL = GameDataContainer.maxLives;
			}
			
			labelLifeCount.text = "" + lfC;
			
			// The countdown shows only below the life cap. Negative times are clamped to 0, and
			// the seconds are split into minutes and seconds: 125 seconds shows "02" and "05".
			if(lfC < maxL)
			{
				int secLeft;
				
				if(chosenGame == GameDataContainer.GameType.Classic)
				{
					secLeft = (int)GDC.TimeLeftForLife(GameDataContainer.GameType.Classic);
				}
				else
				{
					secLeft = (int)GDC.TimeLeftForLife(GameDataContainer.GameType.Endless);
				}
				
				secLeft = Mathf.Max(0, secLeft);
				
				labelLifeTimeIndicatorLeft.text = (secLeft/60).ToString("00");
				labelLifeTimeIndicatorRight.text = (secLeft%60).ToString("00");
			}
			else
			{
				labelLifeTimeIndicatorLeft.text = string.Empty;
				labelLifeTimeIndicatorRight.text = string.Empty;
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}
