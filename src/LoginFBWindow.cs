using UnityEngine;

/// <summary>
/// Loginf BTW Window.
/// </summary>
public class LoginFBWindow : MonoBehaviour {
	/// <summary>
	/// The checkbox foreground game object.
	/// </summary>
	public GameObject checkboxForeground;

	/// <summary>
	/// This starts unchecked. While it is checked, both buttons call GDC.NeverAskForFB before
	/// closing.
	/// </summary>
	public bool checkedToggle = false;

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
	public static LoginFBWindow SetUp(Transform parent, GameDataContainer.VoidDelegate _onCloseCallback, float scale = 1)
	{
		var go = (GameObject)Instantiate(Resources.Load("ScreenPrefabs/LoginFBWindow"));
		LoginFBWindow fbWindow = go.GetComponent<LoginFBWindow>();
		
		fbWindow.transform.parent = parent;
		// The scale is the same on all three axes and defaults to 1.
		fbWindow.transform.localScale = new Vector3(scale, scale, scale);
		fbWindow.onCloseCallback = _onCloseCallback;
		
		// This runs after the window is parented, so the new window is part of the hierarchy
		// passed in.
		Utility.ChangeLayersRecursivelyInt(parent, parent.gameObject.layer);

		// Syncs the checkbox sprite with the starting unchecked value.
		fbWindow.UpdateToggleGraphics ();

		return fbWindow;
	}

	/// <summary>
	/// Destroies the screen.
	/// </summary>
	public void DestroyScreen()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Raises the FB login event.
	/// </summary>
	public void BtnEventLoginFB()
	{
		Debug.Log ("BtnEventLoginFB");

		// GDC is set in Start, so this expects Start to have run before any button is pressed.
		if(checkedToggle)
		{
			GDC.NeverAskForFB();
		}

		if(onCloseCallback != null)
		{
			onCloseCallback();
		}

		DestroyScreen();
	}

	/// <summary>
	/// Raises the skip event.
	/// </summary>
	public void BtnEventSkip()
	{
		Debug.Log ("BtnEventSkip");

		if(checkedToggle)
		{
			GDC.NeverAskForFB();
		}
		
		if(onCloseCallback != null)
		{
			onCloseCallback();
		}
		
		DestroyScreen();
	}

	/// <summary>
	/// Raises the toggle check event.
	/// </summary>
	public void BtnEventToggleCheck()
	{
		Debug.Log ("BtnEventToggleCheck");

		checkedToggle = !checkedToggle;

		UpdateToggleGraphics ();
	}

	/// <summary>
	/// Updates the toggle graphics.
	/// </summary>
	public void UpdateToggleGraphics()
	{
		Debug.Log ("UpdateToggleGraphics");

		if (checkedToggle) {
			checkboxForeground.SetActive (true);
		}
		else {
			checkboxForeground.SetActive (false);
		}
	}
}
