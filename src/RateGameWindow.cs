using UnityEngine;

/// <summary>
/// Rate prompt with Rate, Never and Later buttons. Each one calls the close callback and then
/// destroys the window.
/// </summary>
public class RateGameWindow : MonoBehaviour {
	/// <summary>
	/// All those stars.
	/// </summary>
	public GameObject star_1;
	public GameObject star_2;
	public GameObject star_3;
	public GameObject star_4;
	public GameObject star_5;
	
	/// <summary>
	/// Three buttons.
	/// </summary>
	public GameObject btnNever;
	public GameObject btnRate;
	public GameObject btnLater;

	/// <summary>
	/// The main message.
	/// </summary>
	public UILabel labelText;
	/// <summary>
	/// Button labels.
	/// </summary>
	public UILabel labelNever;
	public UILabel labelRate;
	public UILabel labelLater;
	
	private GameDataContainer GDC;

	private GameDataContainer.VoidDelegate onCloseCallback;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		GDC = Singleton<GameDataContainer>.Instance;
	}
	
	/// <summary>
	/// Sets up screen.
	/// </summary>
	/// <returns>The up.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="_onCloseCallback">On close callback.</param>
	/// <param name="scale">Scale.</param>
	public static RateGameWindow SetUp(Transform parent, GameDataContainer.VoidDelegate _onCloseCallback, float scale = 1)
	{
		var go = (GameObject)Instantiate(Resources.Load("ScreenPrefabs/RateWindow"));
		RateGameWindow fbWindow = go.GetComponent<RateGameWindow>();
		
		fbWindow.transform.parent = parent;
		fbWindow.transform.localScale = new Vector3(scale, scale, scale);
		fbWindow.onCloseCallback = _onCloseCallback;
		// Strings are filled in during SetUp, before Start, so SetupStrings fetches GDC itself.
		fbWindow.SetupStrings();

		Utility.ChangeLayersRecursivelyInt(parent, parent.gameObject.layer);
		
		return fbWindow;
	}

	/// <summary>
	/// Setups the strings.
	/// </summary>
	private void SetupStrings()
	{
		if (GDC == null) GDC = Singleton<GameDataContainer>.Instance;
		
		labelText.text = GDC.LT.GetText(LanguageThings.StringID.RateGame);
		labelNever.text = GDC.LT.GetText(LanguageThings.StringID.RateNever);
		labelRate.text = GDC.LT.GetText(LanguageThings.StringID.RateRate);
		labelLater.text = GDC.LT.GetText(LanguageThings.StringID.RateLater);
	}
	
	/// <summary>
	/// Destroies the screen.
	/// </summary>
	public void DestroyScreen()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Button events
	/// </summary>
	public void OnClickRateUs()
	{
		// Rating also sets the mode to never, as the Never button does, and then calls
		// RateGameShouldShowPlay.
		GDC.RateGameChangeModeNever();
		GDC.RateGameShouldShowPlay();
		// This callback is called without a null check, so SetUp must be given a non-null
		// callback.
		onCloseCallback();
		DestroyScreen();
	}
	
	public void OnClickNever() 
	{
		GDC.RateGameChangeModeNever();
		onCloseCallback();
		DestroyScreen();
	}

	public void OnClickLater() 
	{
		// Later clears the usage rather than changing the mode.
		GDC.RateGameClearUsage();
		onCloseCallback();
		DestroyScreen();
	}
}
