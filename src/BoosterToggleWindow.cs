/*
 * Drives the booster selection window. SetUp instantiates the prefab, wires the back, start and
 * buy callbacks and sets the localized button art. Later, Start links the shared singletons and
 * draws the three booster slots. Each slot maps to a booster ID: 0–2 in Classic and 3–5 in the
 * other mode. That ID indexes GDC.selectedBoosters and SGI's booster arrays, and it is what the
 * buy callback receives. Left buttons toggle the selection in the shared container and redraw;
 * right buttons hand the ID outward to be bought.
 */
using UnityEngine;
using System.Collections;

public class BoosterToggleWindow : MonoBehaviour {
	public UILabel labelCount_1;
	public UILabel labelCount_2;
	public UILabel labelCount_3;

	public UILabel labelRightIndicator_1;
	public UILabel labelRightIndicator_2;
	public UILabel labelRightIndicator_3;

	public UISprite btn_left_1;
	public UISprite btn_left_2;
	public UISprite btn_left_3;
	public UISprite btn_right_1;
	public UISprite btn_right_2;
	public UISprite btn_right_3;

	public UIButton btn_1;
	public UIButton btn_2;
	public UIButton btn_3;

	public UILabel labelBtnStart;
	public UILabel labelHeader;

	/// <summary>
	/// Overwritten by SetUp; every slot-to-ID mapping below branches on it, so it must be set
	/// before any button or label update.
	/// </summary>
	private GameDataContainer.GameType chosenGameType = GameDataContainer.GameType.Classic;
	private GameDataContainer GDC;
	private SavedGameInfo SGI;

	/// <summary>
	/// Called when user pressed back button - opens standard game select window
	/// </summary>
	public GameDataContainer.VoidDelegate BackButtonDelegate;
	/// <summary>
	/// Called when user pressed play - starts a level in game
	/// </summary>
	public GameDataContainer.VoidDelegate StartButtonDelegate;

	/// <summary>
	/// Receives the booster ID (0–5) picked by ButtonRightGeneral.
	/// </summary>
	public GameDataContainer.VoidDelegateInt BuyConfirmDelegate;

	/// <summary>
	/// DestroyWindow stops this coroutine only when the field is non-null.
	/// </summary>
	private IEnumerator coroutineUpdateLabels;

	/// <summary>
	/// Runs synchronously right after Instantiate, before Unity calls Start, so SetupStrings cannot
	/// rely on GDC having been linked in Start.
	/// </summary>
	public static BoosterToggleWindow SetUp(Transform parent, GameDataContainer.GameType gameType, GameDataContainer.VoidDelegate backButtonCallback, GameDataContainer.VoidDelegate startButtonCallback, GameDataContainer.VoidDelegateInt buyConfirmCallback){
		GameObject newWindow = Instantiate(Resources.Load("ScreenPrefabs/BoosterWindow")) as GameObject;
		BoosterToggleWindow BTW = newWindow.GetComponent<BoosterToggleWindow>();

		// Parent windows
		BTW.transform.parent = parent;
		// Assigning transform.parent keeps the world scale and adjusts localScale to compensate,
		// so the scale is reset to make the window take the parent's scale.
		BTW.transform.localScale = Vector3.one;

		BTW.chosenGameType = gameType;

		// Setup call delegates
		BTW.BackButtonDelegate = backButtonCallback;
		BTW.StartButtonDelegate = startButtonCallback;

		BTW.BuyConfirmDelegate = buyConfirmCallback;

		// Setup strings
		BTW.SetupStrings();

		return BTW;
	}

	// Use this for initialization
	void Start () {
		// Link to game data container
		GDC = Singleton<GameDataContainer>.Instance;

		// Link to saved data
		SGI = Singleton<SavedGameInfo>.Instance;

		// Update right labels
		labelRightIndicator_1.gameObject.SetActive(false);
		labelRightIndicator_2.gameObject.SetActive(false);
		labelRightIndicator_3.gameObject.SetActive(false);

		// Update boosters
		UpdateBoosterGraphics();
	}

	/// <summary>
	/// Refreshes the countdown texts and the count labels once per second until the coroutine is
	/// stopped. Each pass re-reads SGI, so purchases made elsewhere show up within a second.
	/// </summary>
	private IEnumerator UpdateBoosterLabels(){
		while(true){
			// Update booster info
			double[] boosterTime = SGI.lastBoosterUsageTime;
			// Both arrays are indexed by booster ID, so they need at least six entries.
			int[] boosterAmount = SGI.gameBoosters;
			double dTime = Utility.GetUnixTimestamp();

			if(chosenGameType == GameDataContainer.GameType.Classic){
				labelRightIndicator_1.text = FormatRightLabelString(boosterAmount[0],boosterTime[0],dTime);
				labelRightIndicator_2.text = FormatRightLabelString(boosterAmount[1],boosterTime[1],dTime);
				labelRightIndicator_3.text = FormatRightLabelString(boosterAmount[2],boosterTime[2],dTime);
			}else{
				// Any non-Classic mode reads the second half of the arrays, IDs 3–5.
				labelRightIndicator_1.text = FormatRightLabelString(boosterAmount[3],boosterTime[3],dTime);
				labelRightIndicator_2.text = FormatRightLabelString(boosterAmount[4],boosterTime[4],dTime);
				labelRightIndicator_3.text = FormatRightLabelString(boosterAmount[5],boosterTime[5],dTime);
			}

			// Update labels
			UpdateBoosterLabel();
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Counts down 1800 seconds from the last usage time, but only while the player has none of
	/// that booster. For example, with bTime 1000 and cTime 1600, diff is 600 and 1200 is left,
	/// giving "20 min till next income". When 90 is left, it floors to "1 min". When exactly 60 is
	/// left, it shows "60 sec".
	/// </summary>
	private string FormatRightLabelString(int bAmount, double bTime, double cTime){
		if(bAmount == 0){
			double diff = cTime - bTime;
			double timeDelta = 1800 - diff;
			// A refill overdue past 1800 seconds is clamped so the label shows "0 sec" rather than
			// a negative time.
			if(timeDelta < 0){
				timeDelta = 0;
			}
			string letRightText = "";
			if(timeDelta > 60){
				letRightText += Mathf.FloorToInt((float)timeDelta/60) + " min till next income";
			}else{
				letRightText += Mathf.FloorToInt((float)timeDelta) + " sec till next income";
			}
			return letRightText;
		}
		
		// Any amount other than zero shows no countdown.
		return string.Empty;
	}

	private void SetupStrings(){
		// Covers the call from SetUp, which happens before Start has linked GDC.
		if(GDC == null){
			GDC = Singleton<GameDataContainer>.Instance;
		}

		labelBtnStart.text = GDC.LT.GetText(LanguageThings.StringID.MainMenuPlay);
		labelHeader.text = GDC.LT.GetText(LanguageThings.StringID.MainMenuBoosters);

		// Languages other than English and Chinese keep whatever buy sprites the prefab already
		// has.
		if(LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.English){
			btn_right_1.spriteName = "buy";
			btn_right_2.spriteName = "buy";
			btn_right_3.spriteName = "buy";

			btn_1.normalSprite = "buy";
			btn_1.pressedSprite = "buy";
			btn_2.normalSprite = "buy";
			btn_2.pressedSprite = "buy";
			btn_3.normalSprite = "buy";
			btn_3.pressedSprite = "buy";

		}else if(LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese){
			btn_right_1.spriteName = "buyCh";
			btn_right_2.spriteName = "buyCh";
			btn_right_3.spriteName = "buyCh";

			btn_1.normalSprite = "buyCh";
			btn_1.pressedSprite = "buyCh";
			btn_2.normalSprite = "buyCh";
			btn_2.pressedSprite = "buyCh";
			btn_3.normalSprite = "buyCh";
			btn_3.pressedSprite = "buyCh";
		}
	}

	public void BackButton(){
		if(BackButtonDelegate != null){
			BackButtonDelegate();
		}
	}

	public void StartGame(){
		if(StartButtonDelegate != null){
			StartButtonDelegate();
		}
	}

	private void BtnLeftGeneral(int idFirst, int idSecond){
		AudioStuff.PlaySoundButtonClick();

		// Turns the slot's Classic/other pair into the single booster ID used by the shared
		// container.
		int cID = (chosenGameType == GameDataContainer.GameType.Classic)?idFirst:idSecond;

		// A booster can only be toggled while the player owns at least one. At zero, the click
		// only plays a sound and nothing changes.
		if(GDC.GetBoosterAmountByID(cID) > 0){
			GDC.selectedBoosters[cID] = !GDC.selectedBoosters[cID];
			UpdateBoosterGraphics();
		}
	}

	public void BtnLeft_1(){
		Debug.Log("L1");
		BtnLeftGeneral(0, 3);
	}

	public void BtnLeft_2(){
		Debug.Log("L2");
		BtnLeftGeneral(1, 4);
	}

	public void BtnLeft_3(){
		Debug.Log("L3");
		BtnLeftGeneral(2, 5);
	}

	/// <summary>
	/// Buy general booster
	/// </summary>
	/// <param name="idFirst">Id first.</param>
	/// <param name="idSecond">Id second.</param>
	public void ButtonRightGeneral(int idFirst, int idSecond){
		if(BuyConfirmDelegate != null){
			// The ID is resolved only when a callback exists, so with no callback the click does
			// nothing.
			int cID = (chosenGameType == GameDataContainer.GameType.Classic)?idFirst:idSecond;
			BuyConfirmDelegate(cID);
		}
	}

	public void BtnRight_1(){
		Debug.Log("R1");
		ButtonRightGeneral(0, 3);
	}

	public void BtnRight_2(){
		ButtonRightGeneral(1, 4);
	}

	public void BtnRight_3(){
		ButtonRightGeneral(2, 5);
	}

	/// <summary>
	/// Maps slot 1–3 to its unselected sprite for the current mode. Any other slot number gets an
	/// empty name. The Classic slot 3 and the Endless slot 2 share the bonusx2 art.
	/// </summary>
	private string BasicButtonImg(int btn){
		if(chosenGameType == GameDataContainer.GameType.Classic){
			if(btn==1){
				return "50+";
			}else if(btn==2){
				return "hint";
			}else if(btn==3){
				return (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"bonusx2Ch":"bonusx2";
			}
		}else{
			if(btn==1){
				return "100+";
			}else if(btn==2){
				return (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"bonusx2Ch":"bonusx2";
			}else if(btn==3){
				return (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"double-comboCh":"double-combo";
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Same mapping as BasicButtonImg, but returning the "pilns" sprite variants that mark a
	/// selected booster.
	/// </summary>
	private string ClickedButtonImg(int btn){
		if(chosenGameType == GameDataContainer.GameType.Classic){
			if(btn==1){
				return "50+pilns";
			}else if(btn==2){
				return "hint-pilns";
			}else if(btn==3){
				return (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"bonusx2_pilnsCh":"bonusx2_pilns";
			}
		}else{
			if(btn==1){
				return "100+pilns";
			}else if(btn==2){
				return (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"bonusx2_pilnsCh":"bonusx2_pilns";
			}else if(btn==3){
				return (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"double-combo-pilnsCh":"double-combo-pilns";
			}
		}

		return string.Empty;
	}

	private void UpdateBoosterGraphics(){
		Debug.Log("Booster: "+GDC.selectedBoosters[3]);
		// Update left buttons
		if( (GDC.selectedBoosters[0] && chosenGameType == GameDataContainer.GameType.Classic) || 
		   (GDC.selectedBoosters[3] && chosenGameType==GameDataContainer.GameType.Endless)){
			// Classic checks selection flags 0–2 and Endless checks flags 3–5. In a mode that is
			// neither, every slot shows the unselected sprite.
			btn_left_1.spriteName = ClickedButtonImg(1);
		}else{
			btn_left_1.spriteName = BasicButtonImg(1);
		}
		
		if( (GDC.selectedBoosters[1] && chosenGameType == GameDataContainer.GameType.Classic) || 
		   (GDC.selectedBoosters[4] && chosenGameType==GameDataContainer.GameType.Endless)){
			btn_left_2.spriteName = ClickedButtonImg(2);
		}else{
			btn_left_2.spriteName = BasicButtonImg(2);
		}
		
		if( (GDC.selectedBoosters[2] && chosenGameType == GameDataContainer.GameType.Classic) || 
		   (GDC.selectedBoosters[5] && chosenGameType==GameDataContainer.GameType.Endless)){
			btn_left_3.spriteName = ClickedButtonImg(3);
		}else{
			btn_left_3.spriteName = BasicButtonImg(3);
		}

		// Update label
		UpdateBoosterLabel();
	}

	/// <summary>
	/// Updates the booster label based on selected game mode and count of boosters
	/// </summary>
	private void UpdateBoosterLabel(){
		// Update labels
		if(chosenGameType == GameDataContainer.GameType.Classic){
			// Counts come from GameDataContainer by booster enum, in the same slot order as the
			// IDs: Classic is 50 moves, autohint and faster bonus; the other mode is 100 moves,
			// faster bonus and double combo.
			labelCount_1.text = "X"+GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_50);
		}else{
			labelCount_1.text = "X"+GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_100);
		}
		
		
		if(chosenGameType == GameDataContainer.GameType.Classic){
			labelCount_2.text = "X"+GDC.GetBoosterAmount(GameDataContainer.GameBoosters.autohint);
		}else{
			labelCount_2.text = "X"+GDC.GetBoosterAmount(GameDataContainer.GameBoosters.fasterBonus_endless);
		}
		
		
		if(chosenGameType == GameDataContainer.GameType.Classic){
			labelCount_3.text = "X"+GDC.GetBoosterAmount(GameDataContainer.GameBoosters.fasterBonus_classic);
		}else{
			labelCount_3.text = "X"+GDC.GetBoosterAmount(GameDataContainer.GameBoosters.doubleCombo_endless);
		}
	}

	public void DestroyWindow(){
		// The coroutine is stopped before the object is destroyed, so the stored IEnumerator is
		// not left running.
		if(coroutineUpdateLabels != null){
			StopCoroutine(coroutineUpdateLabels);
		}

		// The callbacks are cleared so that a late button event before destruction completes
		// cannot call back into the owner.
		BackButtonDelegate = null;
		BuyConfirmDelegate = null;
		StartButtonDelegate = null;

		// Destroy self
		Destroy(this.gameObject);
	}
}
