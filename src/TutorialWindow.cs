using UnityEngine;

/// <summary>
/// Tutorial window. Shows the tutorial texts and a back button.
/// </summary>
public class TutorialWindow : MonoBehaviour 
{
	/// <summary>
	/// Called when the back button is clicked.
	/// </summary>
	public GameDataContainer.VoidDelegate OnBackButtonClick;

	/// <summary>
	/// LAbels
	/// </summary>
	public UILabel lt0;
	public UILabel lt1;
	public UILabel lt2;
	public UILabel lt3;
	public UILabel lt4;
	public UILabel lt5;
	public UILabel lt6;
	public UILabel lt7;
	public UILabel lt8;
	public UILabel lt9;
	/// <summary>
	/// Header
	/// </summary>
	public UILabel lHeader;

	/// <summary>
	/// Sets up window.
	/// </summary>
	/// <returns>The up window.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="callback">Callback.</param>
	public static TutorialWindow SetUp(Transform parent, GameDataContainer.VoidDelegate callback)
	{
		var go = (GameObject)Instantiate(Resources.Load("ScreenPrefabs/TutorialWindow"));
		TutorialWindow gw = go.GetComponent<TutorialWindow>();
		
		gw.transform.parent = parent;
		// The scale is always one here. The other windows take a scale parameter.
		gw.transform.localScale = Vector3.one;
		// The callback is added with += and cleared in DestroyWindow.
		gw.OnBackButtonClick += callback;
		gw.SetupStrings();

		return gw;
	}

	/// <summary>
	/// Setups the strings.
	/// </summary>
	private void SetupStrings()
	{
		GameDataContainer GDC = Singleton<GameDataContainer>.Instance;

		lHeader.text = GDC.LT.GetText(LanguageThings.StringID.WTutorialHeader);
		// The labels lt0 to lt9 map one to one onto Tutorial_0 to Tutorial_9.
		lt0.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_0);
		lt1.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_1);
		lt2.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_2);
		lt3.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_3);
		lt4.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_4);
		lt5.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_5);
		lt6.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_6);
		lt7.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_7);
		lt8.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_8);
		lt9.text = GDC.LT.GetText(LanguageThings.StringID.Tutorial_9);
	}
	
	/// <summary>
	/// On back button click.
	/// </summary>
	public void BackButton()
	{
		// This only notifies the listener. The window stays open until DestroyWindow is called.
		if(OnBackButtonClick != null)
		{
			OnBackButtonClick();
		}
	}

	/// <summary>
	/// Destroies window.
	/// </summary>
	public void DestroyWindow()
	{
		// Clearing the delegate first stops a press in the same frame from reaching it after
		// Destroy.
		OnBackButtonClick = null;
		Destroy(this.gameObject);
	}
}
