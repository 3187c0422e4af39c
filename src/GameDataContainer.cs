using System;
using UnityEngine;

/// <summary>
/// The game's hub: shared state between screens, and boosters, powers, lives and ad income,
/// kept in SavedGameInfo.
/// </summary>
public class GameDataContainer : Singleton<GameDataContainer>
{
	public const int maxLives = 3;
	public const double lifeRestoreTime = 1800;
	public const double freeIncomeInterval = 1800;
	private const int adsForLife = 2;
	private const int firstPowerItem = 6;
	private const int classicLifeItem = 9;
	private const int endlessLifeItem = 10;

	public delegate void VoidDelegate();
	public delegate void VoidDelegateInt(int value);
	public delegate void VoidDelegateBool(bool value);

	public enum GameType { Classic, Endless }
	public enum ChosenLanguage { English, Chinese }
	public enum Screen { Menu, Game }
	public enum GameBoosters { plusMoves_50, autohint, fasterBonus_classic, plusMoves_100, fasterBonus_endless, doubleCombo_endless }
	public enum GamePower { SingleBomb, LineBomb, SquareBomb_3x3 }

	public LanguageThings LT;
	public AdHandler AH;
	public StatisticsHandler SH;

	public GameType nextGameType = GameType.Classic;
	public Screen currentScreen = Screen.Menu;
	public bool pastSplash = false;
	public bool[] selectedBoosters = new bool[6];

	private SavedGameInfo SGI;
	/// <summary>
	/// Item the next shown ad pays for; -1 when none (an interstitial).
	/// </summary>
	private int pendingIncome = -1;

	void Awake() {
		LT = LanguageThings.Instance;
		AH = AdHandler.Instance;
		SH = StatisticsHandler.Instance;
		SGI = SavedGameInfo.Instance;
		AH.OnCashInIncome = CashInIncome;

		if(Application.systemLanguage == SystemLanguage.Chinese) {
			LanguageThings.currentLanguage = ChosenLanguage.Chinese;
		}
	}

	// Boosters and powers

	public int GetBoosterAmountByID(int id) {
		return SGI.gameBoosters[id];
	}

	public int GetBoosterAmount(GameBoosters booster) {
		return GetBoosterAmountByID((int)booster);
	}

	public void UseBooster(GameBoosters booster) {
		SGI.gameBoosters = ChangeAmount(SGI.gameBoosters, (int)booster, -1);
	}

	public void ClearSelectedBoosters() {
		for(int i = 0; i < selectedBoosters.Length; i++) {
			selectedBoosters[i] = false;
		}
	}

	public int GetPowerAmount(GamePower power) {
		return SGI.gamePowers[(int)power];
	}

	public void UsePower(GamePower power) {
		SGI.gamePowers = ChangeAmount(SGI.gamePowers, (int)power, -1);
	}

	/// <summary>
	/// Changes one amount, never below 0, and returns the array to store.
	/// </summary>
	private static int[] ChangeAmount(int[] amounts, int id, int change) {
		amounts[id] = Math.Max(0, amounts[id] + change);
		return amounts;
	}

	// Lives

	public int GetCurrentLifeCount(GameType type) {
		return RestoreLives(type);
	}

	/// <summary>
	/// Seconds until the next life comes back; 0 when lives are full.
	/// </summary>
	public double TimeLeftForLife(GameType type) {
		if(GetCurrentLifeCount(type) >= maxLives) {
			return 0;
		}
		return GetLastLifeTime(type) + lifeRestoreTime - Utility.GetUnixTimestamp();
	}

	public void ChangeLifeCount(int change, GameType type) {
		int lives = Math.Max(0, Math.Min(maxLives, GetCurrentLifeCount(type) + change));
		SetLives(type, lives, GetLastLifeTime(type));
	}

	/// <summary>
	/// Gives back one life for each lifeRestoreTime passed since the last; while lives are full,
	/// the clock stays at now. Returns the lives there are now.
	/// </summary>
	private int RestoreLives(GameType type) {
		int lives = type == GameType.Classic ? SGI.livesCountRegular : SGI.livesCountEndless;
		double now = Utility.GetUnixTimestamp();
		double last = GetLastLifeTime(type);
		int restored = (int)Math.Floor((now - last) / lifeRestoreTime);
		if(lives < maxLives && restored > 0) {
			lives = Math.Min(maxLives, lives + restored);
			last += restored * lifeRestoreTime;
		}
		SetLives(type, lives, lives >= maxLives ? now : last);
		return lives;
	}

	private double GetLastLifeTime(GameType type) {
		return type == GameType.Classic ? SGI.lastLifeTimeRegular : SGI.lastLifeTimeEndless;
	}

	private void SetLives(GameType type, int lives, double lastLifeTime) {
		if(type == GameType.Classic) {
			SGI.livesCountRegular = lives;
			SGI.lastLifeTimeRegular = lastLifeTime;
		}
		else {
			SGI.livesCountEndless = lives;
			SGI.lastLifeTimeEndless = lastLifeTime;
		}
	}

	// Items for ads: ids 0-5 boosters, 6-8 powers, 9 Classic life, 10 Endless life

	/// <summary>
	/// Shows an ad that pays for the item once it was shown.
	/// </summary>
	public void PlayAdForIncome(int itemID) {
		pendingIncome = itemID;
		AH.ShowAd();
	}

	/// <summary>
	/// Called when an ad was shown: grants the pending item once. A life takes adsForLife ads.
	/// </summary>
	private void CashInIncome() {
		int item = pendingIncome;
		pendingIncome = -1;
		if(item < 0) {
			return;
		}
		if(item < firstPowerItem) {
			SGI.gameBoosters = ChangeAmount(SGI.gameBoosters, item, 1);
		}
		else if(item < classicLifeItem) {
			SGI.gamePowers = ChangeAmount(SGI.gamePowers, item - firstPowerItem, 1);
		}
		else {
			bool forEndless = item == endlessLifeItem;
			int watched = AdsWatchedForLife(forEndless) + 1;
			if(watched >= adsForLife) {
				watched = 0;
				ChangeLifeCount(1, forEndless ? GameType.Endless : GameType.Classic);
			}
			if(forEndless) {
				SGI.LifeAdsTimesEndless = watched;
			}
			else {
				SGI.LifeAdsTimesClassic = watched;
			}
			if(watched > 0) {
				return;	// the life, not each ad for it, is what may be had once each interval
			}
		}
		FreeIncomeAvailable(item, true);
	}

	public int AdsWatchedForLife(bool forEndless) {
		return forEndless ? SGI.LifeAdsTimesEndless : SGI.LifeAdsTimesClassic;
	}

	public bool FreeBoosterAdsAvailable(GameBoosters booster, bool use) {
		return FreeIncomeAvailable((int)booster, use);
	}

	public bool FreePowerAdsAvailable(GamePower power, bool use) {
		return FreeIncomeAvailable(firstPowerItem + (int)power, use);
	}

	public bool FreeLifeAdsAvailable(GameType type, bool use) {
		return FreeIncomeAvailable(type == GameType.Classic ? classicLifeItem : endlessLifeItem, use);
	}

	/// <summary>
	/// Whether the item may be had by ad: once each freeIncomeInterval. use marks it had now.
	/// </summary>
	private bool FreeIncomeAvailable(int itemID, bool use) {
		double[] times = SGI.freeBonusIncomeTimes;
		double now = Utility.GetUnixTimestamp();
		bool available = now - times[itemID] >= freeIncomeInterval;
		if(use) {
			times[itemID] = now;
			SGI.freeBonusIncomeTimes = times;
		}
		return available;
	}

	// Facebook and rating

	public void NeverAskForFB() {
		SGI.FacebookLoginMode = 1;
	}

	public void RateGameIncrementUsage() {
		SGI.RateUsCount = SGI.RateUsCount + 1;
	}

	public bool RateGameShouldShowPlay() {
		return SGI.RateUsMode == 0 && SGI.RateUsCount >= 5;
	}

	public void RateGameChangeModeNever() {
		SGI.RateUsMode = 1;
	}

	public void RateGameClearUsage() {
		SGI.RateUsCount = 0;
	}
}
