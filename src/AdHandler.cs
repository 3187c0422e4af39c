using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main class for AD operations
/// </summary>
public class AdHandler : Singleton<AdHandler>, AdInterface
{
	public const int interstitialAdInterval = 120;

	private AdsUnity	aun;                		/// Ad system
	private AdInterface[] activeAdProviders;	/// Handles multiple providers

	public GameDataContainer.VoidDelegate OnCashInIncome;
	private GameDataContainer GDC;

	public bool afterStart = false;
	private int lastInterstitialTime;

	void Awake() {
	}

	/// <summary>
	/// Initializes the Ad handler
	/// </summary>
	void Start() {
		GDC = GameDataContainer.Instance;                       // Get game data container
        aun = AdsUnity.Instance;                                // Get singleton instance for AdsUnity
		aun.AH = this;                                          // Assign AdsUnity handler to this (just in case)
		activeAdProviders = new AdInterface[] { aun };          // Init provider storage
		// Starting the clock here makes the first interstitial wait the full interval after
		// startup.
		lastInterstitialTime = GetCurrentTime();
		Init();
		PreloadAd();                                            // Preload ad
		StartCoroutine(AdPreloader());
		afterStart = true;
	}

	private int GetCurrentTime() {
		// Whole seconds since the Unix epoch in UTC; the cast drops any fraction of a second.
		return (int)Utility.GetUnixTimestamp();
	}

	public int SecondsSinceLastInterstitial
	{
		get { return GetCurrentTime() - lastInterstitialTime; }
	}

	public bool AdIntervalIsOk() {
		// Example: if the last interstitial was at 1000 s, this passes from 1120 s on.
		return SecondsSinceLastInterstitial >= interstitialAdInterval;
	}

	IEnumerator AdPreloader() {
		Debug.Log("Ad Handler starting ad preloader");
		while(true) {
			try {
				PreloadAd();                                    // Check ads, load next..
			} catch (Exception e) {
				Debug.LogError("Failed AdHandler AdPreloader:" + e.ToString());
			}

			// Each pass catches its own failure, so polling continues every 10 seconds.
			yield return new WaitForSeconds(10);                // Wait 10sec
		}
	}

	/// <summary>
	/// Ad finished, collect reward etc.
	/// </summary>
	/// <param name="adShown">Whether ad was shown or not</param>
	public void AdFinished(bool adShown) {
		Debug.Log("Ad finished, adShown: [" + adShown + "]");
		try {
			// Income is paid only when the ad was actually shown.
			if(adShown)
				OnCashInIncome();                           // Show ad, gain income

		} catch (Exception e) {
			Debug.LogError("Failed AdHandler AdFinished:" + e.ToString());
		}
	}
	public void Init() {                                        // Initialization
		Debug.Log("Initing ADS");
		try {
			foreach(AdInterface ai in activeAdProviders)
				ai.Init();
		} catch (Exception e) {
			Debug.LogError("Failed AdHandler Init:" + e.ToString());
		}
	}

	public void ShowAd() {                                      // Show Ad
		Debug.Log("Trying to show Ad");
		try {
			// Providers are tried in array order, and only the first ready one shows.
			foreach(AdInterface ai in activeAdProviders) {
				if(ai.AdAvailable()) {
					// Set before showing, so the interval restarts even if this provider throws.
					lastInterstitialTime = GetCurrentTime();
					ai.ShowAd();                                        // Show ad
					break;                                              // From first available
				}
			}
		} catch (Exception e) {
			Debug.LogError("Failed AdHandler ShowAd:" + e.ToString());
		}
	}
	public void PreloadAd() {                                   // Preload Ad
		Debug.Log("Trying to preload ads");
		try {
			// If one provider throws, the providers after it are not preloaded in this pass.
			foreach(AdInterface ai in activeAdProviders)
				ai.PreloadAd();
		} catch (Exception e) {
			Debug.LogError("Failed AdHandler PreloadAd:" + e.ToString());
		}
	}
	public bool AdAvailable() {                                 // Is Ad available
		Debug.Log("Testing if ad available");
		try {
			foreach(AdInterface ai in activeAdProviders) {
				if(ai.AdAvailable()) {
					return true;
				}
			}
		} catch (Exception e) {
			Debug.LogError("Failed AdHandler AdAvailable:" + e.ToString());
		}
		Debug.Log("No ads available");
		return false;
	}
}
