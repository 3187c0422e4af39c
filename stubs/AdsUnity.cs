// Stand-in for the ad network's plug-in: no ads are fetched or shown. Init readies it, PreloadAd
// loads one pretend ad, and ShowAd uses it up, logs it and reports it shown to the AdHandler.
using UnityEngine;

public class AdsUnity : Singleton<AdsUnity>, AdInterface
{
	public AdHandler AH;
	private bool ready;
	private bool loaded;

	public void Init()
	{
		ready = true;
	}

	public void PreloadAd()
	{
		loaded = ready;
	}

	public bool AdAvailable()
	{
		return loaded;
	}

	public void ShowAd()
	{
		bool shown = loaded;
		loaded = false;
		Debug.Log("AdsUnity: ad shown: " + shown);
		AH.AdFinished(shown);
	}
}
