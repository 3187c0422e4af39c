/*
 * Checks the pairing rule, saved arrays, winning lives with ads, and the 2D Toolkit tween, spinner
 * and reload components. Send invokes a private parameterless method by reflection, as a button
 * would trigger it.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths the game rests on, and the 2D Toolkit parts.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void PairsMustMatchAndBeNeighboursInReadingOrderOrInAColumn()
	{
		StartGame(false);
		// Each pair is rejected: 2 beside 3 neither match nor sum to ten, the 1s at (1,1) and
		// (2,2) are diagonal, and the 9s in column 9 have the uncleared 1 of row 2 between them.
		foreach (var (r1, c1, r2, c2) in new[] { (1, 2, 1, 3), (1, 1, 2, 2), (1, 9, 3, 9) }) {
			Tap(r1, c1);
			Tap(r2, c2);
			Host.Wait(0.6f);
			Assert.Equal(0, Score);
			Assert.DoesNotContain(Host.BoardText(), "[");
		}
		Tap(2, 1);
		Tap(2, 2);
		Host.Wait(0.6f);
		// With the 1s at (2,1) and (2,2) cleared, the 9 ending row 1 and the 1 at (2,3) are
		// neighbours in reading order: 5 + 10 = 15.
		Tap(1, 9);
		Tap(2, 3);
		Host.Wait(0.6f);
		Assert.Equal(15, Score);
		Assert.Equal(new[] { "1 2 3 4 5 6 7 8 .", ". . . 2 1 3 1 4 1" }, BoardRows()[..2]);
	}

	[Fact]
	public void SavedArraysReadBackAfterAChange()
	{
		ToMenu();
		SGI.gameBoosters = new[] { 5, 4, 3, 2, 1, 0, 0, 0, 0, 0 };
		SGI.freeBonusIncomeTimes = new[] { 1.5, 2.25 };
		SGI.powerExplanation = new[] { true, false };
		Assert.Equal(new[] { 5, 4, 3, 2, 1, 0, 0, 0, 0, 0 }, SGI.gameBoosters);
		Assert.Equal(new[] { 1.5, 2.25 }, SGI.freeBonusIncomeTimes);
		Assert.Equal(new[] { true, false }, SGI.powerExplanation);
		Assert.Equal(new[] { 3, 3, 3 }, SGI.gamePowers[..3]);
	}

	[Fact]
	public void ALifeTakesTwoAdsThenWaits1800SecondsAndAnInterstitialGrantsNothing()
	{
		ToMenu();
		GDC.ChangeLifeCount(-1, GameDataContainer.GameType.Classic);
		Press("Life");
		// One life down, the window asks for two ads; the first watch leaves the count at 2, and
		// the second, 11 seconds later, makes it 3.
		Assert.Equal("To get this, you have to watch 2 video ad's", Text("Text"));
		Press("Watch");
		Assert.Equal(2, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Host.Wait(11f);
		Press("Life");
		Assert.Equal("To get this, you have to watch 1 video ad", Text("Text"));
		Press("Watch");
		Assert.Equal(3, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		// Reaching the cap clears the ad count and stops free-life ads for Classic only, until
		// entry 9 of freeBonusIncomeTimes is moved one freeIncomeInterval into the past.
		Assert.Equal(0, GDC.AdsWatchedForLife(false));
		Assert.False(GDC.FreeLifeAdsAvailable(GameDataContainer.GameType.Classic, false));
		Assert.True(GDC.FreeLifeAdsAvailable(GameDataContainer.GameType.Endless, false));
		double[] times = SGI.freeBonusIncomeTimes;
		times[9] -= GameDataContainer.freeIncomeInterval;
		SGI.freeBonusIncomeTimes = times;
		Assert.True(GDC.FreeLifeAdsAvailable(GameDataContainer.GameType.Classic, false));

		GDC.ChangeLifeCount(-1, GameDataContainer.GameType.Classic);
		int[] boosters = SGI.gameBoosters, powers = SGI.gamePowers;
		// AdFinished called directly, as after an interstitial, changes no boosters, powers, lives
		// or ad count.
		AdHandler.Instance.AdFinished(true);
		Assert.Equal(boosters, SGI.gameBoosters);
		Assert.Equal(powers, SGI.gamePowers);
		Assert.Equal(2, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Assert.Equal(0, GDC.AdsWatchedForLife(false));
	}

	private static void Send(Component target, string message)
	{
		target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
	}

	[Fact]
	public void Tk2dTweenAlphaFadesTheDemoSpinsAndStopsAndReloadReloadsTheScene()
	{
		ToMenu();
		GameObject sprite = new GameObject("Faded");
		sprite.AddComponent<tk2dSprite>();
		tk2dTweenAlpha.Begin(sprite, 1f, 0.25f);
		Host.Wait(0.5f);
		// Half a second in, alpha lies between 0.55 and 0.7; a second later it has settled at
		// 0.25.
		Assert.InRange(sprite.GetComponent<tk2dSprite>().color.a, 0.55f, 0.7f);
		Host.Wait(1f);
		Assert.Equal(0.25f, sprite.GetComponent<tk2dSprite>().color.a, 3);

		tk2dDemoButtonController spinner = new GameObject("Spinner").AddComponent<tk2dDemoButtonController>();
		Send(spinner, "SpinLeft");
		Host.Wait(1f);
		float turned = spinner.transform.localRotation.eulerAngles.y;
		// SpinLeft turns the object about 4 degrees in a second, and StopSpinning then holds the
		// angle still.
		Assert.InRange(turned, 3.5f, 4.5f);
		Send(spinner, "StopSpinning");
		Host.Wait(1f);
		Assert.Equal(turned, spinner.transform.localRotation.eulerAngles.y);

		Host.Swipe("left");
		Assert.Equal("Endless", Text("GameMode"));
		Send(new GameObject("Reload").AddComponent<tk2dDemoReloadController>(), "Reload");
		// Two frames let the reload finish; the reloaded menu is back at Classic and the Spinner
		// object is gone.
		Host.Frame();
		Host.Frame();
		Assert.Equal("UpdatedMenu", Scene);
		Assert.Null(GameObject.Find("Spinner"));
		Assert.Equal("Classic", Text("GameMode"));
	}
}
