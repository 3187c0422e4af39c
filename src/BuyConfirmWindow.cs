/*
 * Shows a confirm window that grants an item in exchange for watching an ad. SetUp instantiates
 * the prefab, stores the item ID, appends the callbacks and sets the button text. Start then calls
 * EnableBuyForItem, which picks the item's sprite and asks GameDataContainer whether a free offer
 * remains. It combines that answer with the ad handler's readiness into one cached flag. ButtonBuy
 * uses the flag either to start the ad and call the buy callback, or to show a try-later message
 * box. ButtonBack passes the item ID to the back callback.
 */
using UnityEngine;

public class BuyConfirmWindow : MonoBehaviour {
	public UISprite topSprite;

	public UILabel middleText;
	public UILabel btnText;

	/// <summary>
	/// -1 matches no item, so EnableBuyForItem with this default logs an error and leaves the ad
	/// flag false.
	/// </summary>
	private int chosenItemID = -1;

	public GameDataContainer.VoidDelegateInt OnBackButtonClick;
	public GameDataContainer.VoidDelegate OnBuyItemClick;

	public GameScreenController GSC;

	private AdHandler AH;
	private GameDataContainer GDC;

	/// <summary>
	/// Set only in EnableBuyForItem and not rechecked later, so it reflects ad and offer state at
	/// that moment.
	/// </summary>
	private bool adVideoIsAvailable;

	/// <summary>
	/// Awake runs during Instantiate for an active prefab, so GDC is already linked when SetUp
	/// calls SetupStrings.
	/// </summary>
	void Awake(){
		GDC = Singleton<GameDataContainer>.Instance;
		AH = Singleton<AdHandler>.Instance;
	}

	// Use this for initialization
	void Start () {
		// Start runs after SetUp has returned, so chosenItemID already holds the requested item.
		EnableBuyForItem(chosenItemID);
	}

	/// <summary>
	/// Sets up the screen. Item to get and back button callback, if back button is clicked
	/// </summary>
	/// <param name="parent">Parent transform.</param>
	/// <param name="itemID">Item to get.</param>
	/// <param name="onBackCallback">On back button click.</param>
	/// <param name="onBuyCallback">On buy item click</param>
	/// <param name="scale">Window scale.</param>
	public static BuyConfirmWindow SetUp(Transform parent, int itemID, GameDataContainer.VoidDelegateInt onBackCallback, GameDataContainer.VoidDelegate onBuyCallback, float scale = 1f){
		GameObject newWindow = Instantiate(Resources.Load("ScreenPrefabs/BuyWindow")) as GameObject;
		BuyConfirmWindow BCW = newWindow.GetComponent<BuyConfirmWindow>();
		
		// Parent windows
		BCW.transform.parent = parent;
		BCW.transform.localScale = new Vector3(scale, scale, scale);
		
		// Set chosen item
		BCW.chosenItemID = itemID;

		// Uses += so these callbacks are appended to any delegate already stored in the field;
		// DestroyScreen clears both.
		BCW.OnBackButtonClick += onBackCallback;
		BCW.OnBuyItemClick += onBuyCallback;

		// Setup strings
		BCW.SetupStrings();
		
		return BCW;
	}

	private void SetupStrings(){
		btnText.text = GDC.LT.GetText(LanguageThings.StringID.Watch);
	}

	public void DestroyScreen(){
		OnBackButtonClick = null;
		OnBuyItemClick = null;
		// Delete self
		Destroy(gameObject);
	}

	public void ButtonBack(){
		if(OnBackButtonClick != null){
			OnBackButtonClick(chosenItemID);
		}else{
			Debug.LogError("No screen parent for Buy confirm");
		}
	}

	public void ButtonBuy(){
		Debug.Log("Button BUY: "+adVideoIsAvailable);

		if(adVideoIsAvailable){
			// The ad is started before OnBuyItemClick is invoked, so the callback runs while the
			// ad request is under way.
			Singleton<GameDataContainer>.Instance.PlayAdForIncome(chosenItemID);

			if(OnBuyItemClick != null){
				OnBuyItemClick();
			}
		}else{
			string text = GDC.LT.GetText(LanguageThings.StringID.TryAgainLater);
			string buttonText = GDC.LT.GetText(LanguageThings.StringID.TextOk);

			// The message box is scaled 1 on the menu screen and 2.4 elsewhere, matching the 2.4
			// scale MenuButton uses for its in-game dialogs.
			if(GDC.currentScreen == GameDataContainer.Screen.Menu){
				MessageBoxWindow.SetUp(this.transform.parent, text, string.Empty, buttonText, ()=>{return;}, ()=>{return;}, 1f);
			}else{
				MessageBoxWindow.SetUp(this.transform.parent, text, string.Empty, buttonText, ()=>{return;}, ()=>{return;}, 2.4f);
			}
		}
	}

	/// <summary>
	/// The item IDs are 0–5 for boosters (the same IDs BoosterToggleWindow passes), 6–8 for the
	/// three bomb powers, and 9–10 for Classic and Endless lives. Any exception is logged and
	/// swallowed, which can leave the sprite or text half-updated.
	/// </summary>
	public void EnableBuyForItem(int item){
		try{
			chosenItemID = item;
			
			//Enable gameObject
			this.gameObject.SetActive(true);

			bool offerValid = false;

			// Set sprite for chosen item
			Debug.Log(item);
			if(item == 0){
				topSprite.spriteName = "50+";
				offerValid = Singleton<GameDataContainer>.Instance.FreeBoosterAdsAvailable(GameDataContainer.GameBoosters.plusMoves_50, false);
				
			}else if(item == 1){
				topSprite.spriteName = "hint";
				offerValid = Singleton<GameDataContainer>.Instance.FreeBoosterAdsAvailable(GameDataContainer.GameBoosters.autohint, false);
			}else if(item == 2){
				topSprite.spriteName = (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"bonusx2Ch":"bonusx2";
				offerValid = Singleton<GameDataContainer>.Instance.FreeBoosterAdsAvailable(GameDataContainer.GameBoosters.fasterBonus_classic, false);
			}else if(item == 3){
				topSprite.spriteName = "100+";
				offerValid = Singleton<GameDataContainer>.Instance.FreeBoosterAdsAvailable(GameDataContainer.GameBoosters.plusMoves_100, false);
			}else if(item == 4){
				topSprite.spriteName = (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"bonusx2Ch":"bonusx2";
				offerValid = Singleton<GameDataContainer>.Instance.FreeBoosterAdsAvailable(GameDataContainer.GameBoosters.fasterBonus_endless, false);
			}else if(item == 5){
				topSprite.spriteName = (LanguageThings.currentLanguage == GameDataContainer.ChosenLanguage.Chinese)?"double-comboCh":"double-combo";
				offerValid = Singleton<GameDataContainer>.Instance.FreeBoosterAdsAvailable(GameDataContainer.GameBoosters.doubleCombo_endless, false);
			}else if(item == 6){
				topSprite.spriteName = "one";
				offerValid = Singleton<GameDataContainer>.Instance.FreePowerAdsAvailable(GameDataContainer.GamePower.SingleBomb, false);
			}else if(item == 7){
				topSprite.spriteName = "line";
				offerValid = Singleton<GameDataContainer>.Instance.FreePowerAdsAvailable(GameDataContainer.GamePower.LineBomb, false);
			}else if(item == 8){
				topSprite.spriteName = "3x3";
				offerValid = Singleton<GameDataContainer>.Instance.FreePowerAdsAvailable(GameDataContainer.GamePower.SquareBomb_3x3, false);
			}else if(item == 9){
				topSprite.spriteName = "heart_classic";
				offerValid = Singleton<GameDataContainer>.Instance.FreeLifeAdsAvailable(GameDataContainer.GameType.Classic, false);
			}else if(item == 10){
				topSprite.spriteName = "heart_endless";
				offerValid = Singleton<GameDataContainer>.Instance.FreeLifeAdsAvailable(GameDataContainer.GameType.Endless, false);
			}

			// An unknown ID keeps offerValid false, so the ad is never offered for it even if one
			// is loaded.
			adVideoIsAvailable = AH.AdAvailable() && offerValid;

			// IDs 9 and 10 get life-specific text; any ID outside 0–10 only logs an error and
			// keeps the previous text.
			if(item >= 0 && item <= 8){
				middleText.text = GDC.LT.GetText(LanguageThings.StringID.ToWatchText_1);
				Debug.Log("Ad is available 0-8: "+adVideoIsAvailable);
			}else if(item == 9){
				SetMiddleTextLife(false);
				Debug.Log("Ad is available 9: "+adVideoIsAvailable);
			}else if(item == 10){
				SetMiddleTextLife(true);
				Debug.Log("Ad is available 10: "+adVideoIsAvailable);
			}else{
				Debug.LogError("Wrong pending income in setup: "+item);
			}

		}catch(System.Exception e){
			Debug.LogError("Error EnableBuyForItem: "+e);
		}
	}

	private void SetMiddleTextLife(bool forEndless){
		int adsWatched = GDC.AdsWatchedForLife(forEndless);
		Debug.Log(forEndless+" "+adsWatched);
		// ToWatchText_2 is shown only when no ads have yet been watched toward that life; from the
		// first watched ad on, ToWatchText_1 is shown.
		if(adsWatched == 0){
			middleText.text = GDC.LT.GetText(LanguageThings.StringID.ToWatchText_2);
		}else{
			middleText.text = GDC.LT.GetText(LanguageThings.StringID.ToWatchText_1);
		}
	}

}
