/*
 * Plays the splash, the menu and its windows, and checks the life, ad and rating rules behind
 * them. Each test gets past the splash with ToMenu, acts through Press and swipes, and reads
 * labels with Text. To reach a state without playing up to it, tests write saved data through SGI,
 * call GameDataContainer methods or set private fields. Host.Start can be called again mid-test to
 * restart the program with its saved data, since PlayerPrefs are cleared only in the Play
 * constructor.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The splash, the menu and its windows, played through the host.
/// </summary>
public class MenuTests : Play
{
	[Fact]
	public void SplashGoesToTheMenuAfterThreeAndAHalfSeconds()
	{
		// The splash switches between 3.3 and 3.6 seconds; ToMenu waits 4 seconds to be past it.
		Host.Wait(3.3f);
		Assert.Equal("Splash", Scene);
		Host.Wait(0.3f);
		Assert.Equal("UpdatedMenu", Scene);
		Assert.Equal("Classic", Text("GameMode"));
	}

	[Fact]
	public void ModeSwitchesBySwipeOrButtonAndTheMenuShowsTheModeLastPlayed()
	{
		ToMenu();
		Host.Swipe("left");
		Assert.Equal("Endless", Text("GameMode"));
		// A left swipe flips the mode; an up swipe leaves it unchanged.
		Host.Swipe("up");
		Assert.Equal("Endless", Text("GameMode"));
		Press("Mode");
		Assert.Equal("Classic", Text("GameMode"));
		Press("Mode");
		Press("Play");
		Press("Start");
		LeaveGame();
		Assert.Equal("UpdatedMenu", Scene);
		Assert.Equal("Endless", Text("GameMode"));
	}

	[Fact]
	public void TutorialShowsHeaderAndTenTextsAndBackClosesIt()
	{
		ToMenu();
		Press("Tutorial");
		Assert.Equal("Tutorial", Text("Header"));
		// Relies on the ten tutorial string IDs being consecutive, since label Text i is compared
		// with Tutorial_0 + i.
		for (int i = 0; i < 10; i++)
			Assert.Equal(GDC.LT.GetText(LanguageThings.StringID.Tutorial_0 + i), Text("Text" + i));
		Assert.NotEqual(Text("Text6"), Text("Text7"));
		Press("Back");
		Assert.Null(GameObject.Find("TutorialWindow"));
		Press("Tutorial");
		Assert.NotNull(GameObject.Find("TutorialWindow"));
	}

	[Fact]
	public void BoostersWindowTogglesOnlyWhatIsLeftAndPlaySpendsALife()
	{
		ToMenu();
		SGI.gameBoosters = new[] { 2, 0, 3, 3, 3, 3, 0, 0, 0, 0 };
		Press("Play");
		Assert.Equal("X2", Text("Booster1Count"));
		Assert.Equal("X0", Text("Booster2Count"));
		// Index 0 of gameBoosters feeds Booster1 and index 1 feeds Booster2; with a count of 0,
		// Booster2 is not selected.
		Press("Booster1");
		Press("Booster2");
		Assert.Equal(new[] { true, false }, new[] { GDC.selectedBoosters[0], GDC.selectedBoosters[1] });
		Assert.Contains("[Booster1: 50+pilns]", Host.Screen());
		Assert.Contains("[Booster2: hint]", Host.Screen());
		Press("Back");
		Assert.Null(GameObject.Find("BoosterWindow"));
		Press("Play");
		Press("Start");
		Assert.Equal("Game", Scene);
		// Start spends one Classic life, not an Endless one, and one Booster1, which counts as
		// plusMoves_50.
		Assert.Equal(2, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Assert.Equal(3, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Endless));
		Assert.Equal(1, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_50));
	}

	[Fact]
	public void PlayWithNoLifeLeftStartsNothing()
	{
		ToMenu();
		// Zero lives with the last life time set to now, so none comes back during the test and
		// Start leaves the menu in place.
		SGI.livesCountRegular = 0;
		SGI.lastLifeTimeRegular = Utility.GetUnixTimestamp();
		Press("Play");
		Press("Start");
		Assert.Equal("UpdatedMenu", Scene);
	}

	[Fact]
	public void WatchingAnAdGrantsTheBoosterAndBackReturnsToTheBoosters()
	{
		ToMenu();
		Press("Play");
		Press("Buy1");
		Assert.Equal("50+", GameObject.Find("Item").GetComponent<UISprite>().spriteName);
		Assert.Equal("To get this, you have to watch 1 video ad", Text("Text"));
		Press("Back");
		Assert.NotNull(GameObject.Find("BoosterWindow"));
		Press("Buy1");
		Press("Watch");
		Assert.Null(GameObject.Find("BuyWindow"));
		Assert.Equal(4, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_50));
	}

	[Fact]
	public void WatchSaysTryAgainLaterWithNoAdOrWhenHadWithinTheInterval()
	{
		ToMenu();
		Press("Play");
		Press("Buy1");
		// The first watch succeeds; a second straight after, for another booster, finds no ad and
		// grants nothing, and 11 seconds later a further watch still does.
		Press("Watch");
		Press("Play");
		Press("Buy2");
		Press("Watch");
		Assert.Equal("No ads available, please try again later!", Text("Message"));
		Assert.Equal(3, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.autohint));
		Press("No");
		Press("Back");
		Host.Wait(11f);
		Press("Buy1");
		Press("Watch");
		Assert.Equal("No ads available, please try again later!", Text("Message"));
		Assert.Equal(4, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_50));
	}

	[Fact]
	public void ThreeLivesAModeAndOneComesBackEach1800Seconds()
	{
		ToMenu();
		Assert.Equal(3, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		GDC.ChangeLifeCount(-2, GameDataContainer.GameType.Classic);
		Assert.Equal(1, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Assert.Equal(3, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Endless));
		Host.Start();
		ToMenu();
		// The restart keeps the lowered count, and the next life is about 1800 seconds away.
		Assert.Equal(1, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Assert.InRange(GDC.TimeLeftForLife(GameDataContainer.GameType.Classic), 1790, 1800);
		// Moving the last life time back 1800 seconds returns one life and restarts the timer near
		// 1800.
		SGI.lastLifeTimeRegular -= 1800;
		Assert.Equal(2, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Assert.InRange(GDC.TimeLeftForLife(GameDataContainer.GameType.Classic), 1790, 1800);
		// Three more periods would give three lives, but the count stops at 3; at the cap, adding
		// one keeps 3 and no time is left.
		SGI.lastLifeTimeRegular -= 3 * 1800;
		Assert.Equal(3, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		GDC.ChangeLifeCount(1, GameDataContainer.GameType.Classic);
		Assert.Equal(3, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Assert.Equal(0, GDC.TimeLeftForLife(GameDataContainer.GameType.Classic));
	}

	[Fact]
	public void InterstitialOnComingBackToTheMenuAtMostEvery120Seconds()
	{
		ToMenu();
		int[] boosters = SGI.gameBoosters;
		foreach (int secondsAgo in new[] { 60, AdHandler.interstitialAdInterval }) {
			// Last interstitial 60 seconds ago, then a full interval ago: only the second shows
			// one on coming back, which restarts the count below 60 seconds.
			SetPrivate(AdHandler.Instance, "lastInterstitialTime", (int)Utility.GetUnixTimestamp() - secondsAgo);
			Press("Play");
			Press("Start");
			LeaveGame();
			Assert.Equal("UpdatedMenu", Scene);
			Assert.Equal(secondsAgo == 60, AdHandler.Instance.SecondsSinceLastInterstitial >= 60);
		}
		// Unchanged boosters show that the interstitial grants nothing.
		Assert.Equal(boosters, SGI.gameBoosters);
	}

	[Fact]
	public void RateWindowLaterClearsTheCountAndRateOrNeverStopsAsking()
	{
		ToMenu();
		for (int i = 0; i < 4; i++)
			GDC.RateGameIncrementUsage();
		Assert.True(GDC.RateGameShouldShowPlay());
		Press("RateUs");
		Assert.Equal("Rate our game!", Text("Text"));
		Press("Later");
		Assert.Null(GameObject.Find("RateWindow"));
		Assert.False(GDC.RateGameShouldShowPlay());
		Assert.Equal(0, SGI.RateUsMode);
		Press("RateUs");
		Press("Rate");
		Assert.Equal(1, SGI.RateUsMode);
		SGI.RateUsMode = 0;
		Press("RateUs");
		Press("Never");
		Assert.Equal(1, SGI.RateUsMode);
	}

	[Fact]
	public void FacebookWindowAsksAgainUnlessTheCheckboxIsTicked()
	{
		ToMenu();
		Press("Facebook");
		// The Check mark appears only after DontAsk; Skip without it leaves FacebookLoginMode at
		// 0, and Login with it sets 1.
		Assert.Null(GameObject.Find("Check"));
		Press("Skip");
		Assert.Equal(0, SGI.FacebookLoginMode);
		Press("Facebook");
		Press("DontAsk");
		Assert.NotNull(GameObject.Find("Check"));
		Press("Login");
		Assert.Null(GameObject.Find("LoginFBWindow"));
		Assert.Equal(1, SGI.FacebookLoginMode);
	}

	[Fact]
	public void TextsFollowTheSystemLanguage()
	{
		CultureInfo before = CultureInfo.CurrentUICulture;
		try {
			CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
			Host.Start();
			ToMenu();
			Assert.Equal("经典样式", Text("GameMode"));
			Assert.Equal("游戏", Text("PlayText"));
			Assert.Equal("你的分数", GDC.LT.GetText(LanguageThings.StringID.YourScore));
		} finally {
			// Restores the culture and the static language, since tests run one after another in
			// one process and would otherwise read Chinese texts.
			CultureInfo.CurrentUICulture = before;
			LanguageThings.currentLanguage = GameDataContainer.ChosenLanguage.English;
		}
	}

	[Fact]
	public void EscapeQuitsFromTheMenu()
	{
		ToMenu();
		Assert.False(Engine.quitRequested);
		Host.Key(KeyCode.Escape);
		Assert.True(Engine.quitRequested);
	}
}
