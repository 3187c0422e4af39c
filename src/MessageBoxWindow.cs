/*
 * Shows a yes/no message box built from a prefab and runs the caller's callback for whichever
 * button is pressed. SetUp loads and places the box, fills its labels, hides any button whose text
 * is empty and stores the two callbacks. EventYes or EventNo then calls its callback, plays the
 * click sound and destroys the box.
 */
using UnityEngine;

public class MessageBoxWindow : MonoBehaviour {

	public UILabel yesText;
	public UILabel noText;
	
	public UILabel descText;
	
	public GameObject yesButton;
	public GameObject noButton;
	
	private GameDataContainer.VoidDelegate onYesCallback;
	private GameDataContainer.VoidDelegate onNoCallback;

	public static Transform currentWindowTarget;

	void Start ()
	{
	
	}
	

	void Update ()
	{
	
	}

	/// <summary>
	/// Runs the callback first and destroys the box last. A null callback is skipped, and the box
	/// still closes.
	/// </summary>
	public void EventYes()
	{
		if (onYesCallback != null)
			onYesCallback ();

        AudioStuff.PlaySoundButtonClick();
        

		DestroyScreen ();
	}

	public void EventNo()
	{
		if (onNoCallback != null)
			onNoCallback ();

        AudioStuff.PlaySoundButtonClick();
        

		DestroyScreen ();
	}

	/// <summary>
	/// A null parent falls back to the static currentWindowTarget. Only an empty string, not null,
	/// hides a button. For example, passing "" for noText hides the no label's parent and moves the
	/// yes button to x = 0.
	/// </summary>
	public static MessageBoxWindow SetUp(Transform parent, string desc, string yesText, string noText, GameDataContainer.VoidDelegate _onYesCallback, GameDataContainer.VoidDelegate _onNoCallback, float scale = 1)
	{

		if (parent == null)
		    parent = currentWindowTarget;

		GameObject boxPrefab = Resources.Load("ScreenPrefabs/MessageBoxWindow") as GameObject;

		GameObject boxGO = MonoBehaviour.Instantiate(boxPrefab) as GameObject;

		MessageBoxWindow box = boxGO.GetComponent<MessageBoxWindow>();


		box.transform.parent = parent;
		box.transform.localScale = new Vector3(scale,scale,scale);

		box.yesText.text = yesText;
		box.noText.text = noText;
		box.descText.text = desc;

		if (yesText == string.Empty)
		{
			box.yesText.transform.parent.gameObject.SetActive(false);
			box.noButton.transform.localPosition = new Vector3(0, box.noButton.transform.localPosition.y, box.noButton.transform.localPosition.z);
		}
		
		if (noText == string.Empty)
		{
			box.noText.transform.parent.gameObject.SetActive(false);
			box.yesButton.transform.localPosition = new Vector3(0, box.yesButton.transform.localPosition.y, box.yesButton.transform.localPosition.z);
		}

		box.onNoCallback = _onNoCallback;
		box.onYesCallback = _onYesCallback;
		
		Utility.ChangeLayersRecursivelyInt(parent, parent.gameObject.layer);

		return box;

	}
	
	public void DestroyScreen()
	{
		onYesCallback = null;
		onNoCallback = null;

		Destroy (gameObject);
	}
	
}
