/*
 * Plays the game scene as a player would and checks the board, the top bar, the bottom menu,
 * bombs, boosters, the combo and the end-of-game window. Each test reaches a game through
 * StartGame and taps cells by one-based row and column. After a pair it waits about 0.6 seconds,
 * so the clearing has finished before the board or the score is read. Some tests write saved data
 * or controller fields first, so a rule is reached without playing up to it. In printed rows "."
 * is a cleared cell and brackets mark the selected one.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game screen, played through the host.
/// </summary>
public class GameTests : Play
{
	/// <summary>
	/// The opening board as BoardRows prints it; several tests compare against it or its slices, so
	/// it must match the layout a new game deals.
	/// </summary>
	private static readonly string[] startBoard = { "1 2 3 4 5 6 7 8 9", "1 1 1 2 1 3 1 4 1", "5 1 6 1 7 1 8 1 9" };

	private static string SpriteName(string name)
	{
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void PairsScoreAndUseAMoveAWrongPairIsUnselectedAndEmptyRowsGo()
	{
		StartGame(false);
		Assert.Equal(startBoard, BoardRows());
		// Both cells hold 1, one above the other, so they pair: equal digits score 5, and
		// Classic's 50 moves drop to 49.
		Tap(1, 1);
		Tap(2, 1);
		Host.Wait(0.6f);
		Assert.Equal(5, Score);
		Assert.Equal("49", Text("MovesLeft"));
		Tap(1, 9);
		Tap(2, 9);
		Host.Wait(0.6f);
		Assert.Equal(15, Score);
		Assert.Equal(new[] { ". 2 3 4 5 6 7 8 .", ". 1 1 2 1 3 1 4 ." }, BoardRows().Take(2));
		// 2 and 3 neither match nor sum to ten: the first tap brackets the 2, and the second drops
		// the selection without scoring.
		Tap(1, 2);
		Assert.Equal(". [2] 3 4 5 6 7 8 .", BoardRows()[0]);
		Tap(1, 3);
		Host.Wait(0.6f);
		Assert.Equal(". 2 3 4 5 6 7 8 .", BoardRows()[0]);
		Assert.Equal(15, Score);
		bool rowWent = false;
		// Plays up to 40 moves until the row count falls, checking after each one that no row made
		// only of cleared cells is left.
		for (int i = 0; i < 40 && !rowWent; i++) {
			int rows = BoardRows().Length;
			PlayOn();
			rowWent = BoardRows().Length < rows;
			Assert.DoesNotContain(BoardRows(), r => r.Split(' ').All(c => c == "."));
		}
		Assert.True(rowWent);
	}

	[Fact]
	public void AddNumbersCopiesTheRestAfterAMoveWhileTheyFitInTwelveRows()
	{
		StartGame(false);
		Assert.Equal("plusDisabled", SpriteName("AddNumbers"));
		Press("AddNumbers");
		Assert.Equal(3, BoardRows().Length);
		Tap(1, 1);
		Tap(2, 1);
		Host.Wait(0.6f);
		Assert.Equal("plus", SpriteName("AddNumbers"));
		// The 25 numbers still uncleared (2 to 9 of row 1, the eight left in row 2 and all of row
		// 3) are copied in reading order from row 4 on, nine a row, so the last copied row holds
		// seven.
		Press("AddNumbers");
		Assert.Equal(new[] { "2 3 4 5 6 7 8 9 1", "1 2 1 3 1 4 1 5 1", "6 1 7 1 8 1 9" }, BoardRows()[3..]);
		Assert.Equal("plusDisabled", SpriteName("AddNumbers"));
		while (PlayValidPair() && SpriteName("AddNumbers") == "plus")
			Press("AddNumbers");
		Assert.Equal("plusDisabled", SpriteName("AddNumbers"));
		int rows = BoardRows().Length;
		Assert.InRange(rows, 10, 12);
		Press("AddNumbers");
		Assert.Equal(rows, BoardRows().Length);
	}

	[Fact]
	public void TopBarShowsScoreMovesTimeAndPowerCounts()
	{
		// The first three entries are the Bomb, LineBomb and SquareBomb counts in that order; a
		// zero count shows "+".
		SGI.gamePowers = new[] { 0, 2, 3, 0, 0, 0, 0, 0, 0, 0 };
		StartGame(true);
		Host.Wait(2f);
		Assert.Equal("0", Text("Score"));
		Assert.Equal("100", Text("MovesLeft"));
		Assert.Equal("00:02", Text("Time"));
		Assert.Equal(new[] { "+", "2", "3" }, new[] { Text("BombCount"), Text("LineBombCount"), Text("SquareBombCount") });
		LeaveGame();
		Press("Mode");
		Press("Play");
		Press("Start");
		Assert.Equal("50", Text("MovesLeft"));
		Assert.Null(GameObject.Find("Powers"));
	}

	[Fact]
	public void BombsClearACellARowAndASquareAndNoneLeftOpensTheBuyWindow()
	{
		StartGame(true);
		Press("LineBomb");
		Tap(1, 3);
		Host.Wait(2f);
		Assert.Equal(startBoard[1..], BoardRows());
		Press("Bomb");
		Tap(1, 1);
		Host.Wait(1.5f);
		// With the top row gone, the Bomb clears only the first 1, and the SquareBomb on the row-2
		// centre clears columns 4 to 6 of both remaining rows.
		Press("SquareBomb");
		Tap(2, 5);
		Host.Wait(1.5f);
		Assert.Equal(new[] { ". 1 1 . . . 1 4 1", "5 1 6 . . . 8 1 9" }, BoardRows());
		Assert.Equal(new[] { 2, 2, 2 }, SGI.gamePowers[..3]);
		Assert.Equal("97", Text("MovesLeft"));
		// With no powers left, Bomb opens the buy window instead; watching grants one single bomb
		// and leaves power mode off.
		SGI.gamePowers = new int[10];
		Press("Bomb");
		Assert.Equal("one", SpriteName("Item"));
		Press("Watch");
		Assert.Equal(1, GDC.GetPowerAmount(GameDataContainer.GamePower.SingleBomb));
		Assert.False(GSC.powerEnabled);
	}

	[Fact]
	public void QuickMatchesMultiplyTheScoreUpToFiveAndTheComboDecaysAfterFiveSeconds()
	{
		StartGame(true);
		Tap(1, 1);
		Tap(2, 1);
		Host.Wait(0.6f);
		Assert.Equal(5, Score);
		// A second pair right after the first gains 10 for two equal digits worth 5, and the
		// indicator then reads x3.
		Tap(2, 2);
		Tap(2, 3);
		Host.Wait(0.6f);
		Assert.Equal(15, Score);
		Assert.Equal("x3", SpriteName("ComboIndicator"));
		for (int i = 0; i < 10 && Field.comboC.comboCount < 4; i++)
			PlayOn();
		Assert.Equal(4, Field.comboC.comboCount);
		Assert.Equal("x5", SpriteName("ComboIndicator"));
		// The last loop step was a pair, already followed by a 0.6-second wait, so after 4.6
		// seconds the count holds and after 5.2 it falls by one.
		Host.Wait(4f);
		Assert.Equal(4, Field.comboC.comboCount);
		Host.Wait(0.6f);
		Assert.Equal(3, Field.comboC.comboCount);
	}

	[Fact]
	public void ClearingTenOfADigitWithFasterBonusMarksItAndMarkedPairsScoreDouble()
	{
		StartGame(false, "Booster3");
		bool doubled = false;
		for (int i = 0; i < 100 && !doubled; i++) {
			FieldTracker.ElementIDPair[] pair = Field.FindValidMove();
			if (pair[0] != null && (pair[0].rElem.fgrAnimation != null || pair[1].rElem.fgrAnimation != null)) {
				Assert.Contains(BoardRows(), r => r.Contains('*'));
				int before = Score;
				int pairScore = pair[0].rElem.value == pair[1].rElem.value ? 5 : 10;
				Assert.True(PlayValidPair());
				Assert.Equal(2 * pairScore, Score - before);
				doubled = true;
			}
			else {
				PlayOn();
			}
		}
		Assert.True(doubled);
		Host.Wait(5.5f);
		Assert.DoesNotContain(BoardRows(), r => r.Contains('*'));
	}

	[Fact]
	public void BoostersGiveMovesAutohintAndALongerCombo()
	{
		StartGame(false, "Booster1", "Booster2");
		Assert.Equal("100", Text("MovesLeft"));
		Assert.Equal(2, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.autohint));
		// No '~' hint after 9 seconds, one after 12.5, and playing a pair removes it.
		Host.Wait(9f);
		Assert.DoesNotContain(BoardRows(), r => r.Contains('~'));
		Host.Wait(3.5f);
		Assert.Contains(BoardRows(), r => r.Contains('~'));
		Assert.True(PlayValidPair());
		Assert.DoesNotContain(BoardRows(), r => r.Contains('~'));
		LeaveGame();
		Press("Mode");
		Press("Play");
		// The menu shows Classic as last played, so Mode above chose Endless: its 100 moves become
		// 200 with Booster1.
		Press("Booster1");
		Press("Booster3");
		Press("Start");
		Assert.Equal("200", Text("MovesLeft"));
		Assert.True(PlayValidPair());
		// With Booster3 the combo still stands 6.1 seconds after the pair (0.6 + 5.5) and is gone
		// by 7.6.
		Host.Wait(5.5f);
		Assert.Equal(1, Field.comboC.comboCount);
		Host.Wait(1.5f);
		Assert.Equal(0, Field.comboC.comboCount);
	}

	[Fact]
	public void EachTwentyMovesGiveFiveMovesFor700To800PointsAndTenAbove()
	{
		StartGame(false);
		foreach (var (interval, movesLeft) in new[] { (750, 54), (801, 63), (690, 62) }) {
			// 19, 39 and 59 moves made make the next pair the 20th, 40th and 60th. From 50: 50 - 1
			// + 5 = 54 for 750 points, 54 - 1 + 10 = 63 for 801, and 63 - 1 = 62 for 690.
			GSC.movesMade = movesLeft == 54 ? 19 : movesLeft == 63 ? 39 : 59;
			GSC.moveIntervalScore = interval;
			Assert.True(PlayValidPair());
			Assert.Equal(movesLeft.ToString(), Text("MovesLeft"));
			Assert.Equal(0, GSC.moveIntervalScore);
		}
	}

	[Fact]
	public void BottomMenuPausesTogglesSoundRestartsForALifeAndGoesBackForFree()
	{
		StartGame(false);
		Press("Menu");
		Host.Wait(1f);
		Assert.Equal("Pause", Text("PauseText"));
		string time = Text("Time");
		Host.Wait(2f);
		Assert.Equal(time, Text("Time"));
		Press("Sound");
		Assert.Contains("Sound off, music off", Host.Screen());
		Press("Sound");
		Assert.Contains("Sound on, music on", Host.Screen());
		Press("Restart");
		Assert.Equal("This will cost you a life, do you want to continue?", Text("Message"));
		Press("No");
		Press("Restart");
		Press("Yes");
		Assert.Equal("Game", Scene);
		Assert.Null(GameObject.Find("PauseText"));
		// StartGame spent one of the three Classic lives and the confirmed restart a second; going
		// Back afterwards costs none.
		Assert.Equal(1, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
		Press("Menu");
		Host.Wait(1f);
		Press("Back");
		Assert.Equal("You will not be able to continue this match, do you want to continue?", Text("Message"));
		Press("Yes");
		Assert.Equal("UpdatedMenu", Scene);
		Assert.Equal(1, GDC.GetCurrentLifeCount(GameDataContainer.GameType.Classic));
	}

	[Fact]
	public void GameWonShowsScoreAndReasonAndEndReportsAndGoesToTheMenu()
	{
		StartGame(true);
		// Each LineBomb on row 1 removes the top row, so three of them empty the three-row board
		// with the score still 0.
		for (int i = 0; i < 3; i++) {
			Press("LineBomb");
			Tap(1, 1);
			Host.Wait(2f);
		}
		Assert.Equal("YourScore", Text("Header"));
		Assert.Equal("You won the game!", Text("Reason"));
		Assert.Equal("0", GameObject.Find("GameOverWindow").GetComponent<GameOverWindow>().scoreLabel.text);
		Assert.Null(GameObject.Find("Continue"));
		Press("End");
		Assert.Equal("UpdatedMenu", Scene);
		Assert.Equal(new[] { "score 0 Endless", "moves 3 Endless" }, StatisticsHandler.Instance.sent.Take(2));
		Assert.StartsWith("time ", StatisticsHandler.Instance.sent[2]);
	}

	[Fact]
	public void OutOfMovesContinuesWithAPlusMovesBoosterAndNoMovesPossibleEnds()
	{
		StartGame(false);
		SetPrivate(GSC, "movesLeft", 1);
		Assert.True(PlayValidPair());
		Assert.Equal("You are out of moves!", Text("Reason"));
		Assert.Equal(3, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_50));
		Press("Continue");
		Host.Wait(0.6f);
		Assert.Equal("50", Text("MovesLeft"));
		Assert.Equal(2, GDC.GetBoosterAmount(GameDataContainer.GameBoosters.plusMoves_50));
		Assert.Equal(GameScreenController.GameState.GameIsRunning, GSC.currentState);

		SGI.gameBoosters = new int[10];
		SetPrivate(GSC, "movesLeft", 1);
		Assert.True(PlayValidPair());
		Assert.Null(GameObject.Find("Continue"));
		Press("End");

		// Back at the menu, Mode picks Endless with two LineBombs; the second also hits row 2,
		// which is now the old row 3, leaving only the first row.
		SGI.gamePowers = new[] { 0, 2, 0, 0, 0, 0, 0, 0, 0, 0 };
		Press("Mode");
		Press("Play");
		Press("Start");
		Press("LineBomb");
		Tap(2, 1);
		Host.Wait(2f);
		Press("LineBomb");
		Tap(2, 1);
		Host.Wait(4f);
		Assert.Equal(new[] { startBoard[0] }, BoardRows());
		Assert.Equal("No more moves possible!", Text("Reason"));
		Assert.Null(GameObject.Find("Continue"));
	}

	[Fact]
	public void SoundsAndMusicFollowThePlay()
	{
		StartGame(true);
		Assert.Equal("flow_game", MasterAudio.playlistClip);
		Tap(1, 1);
		Tap(1, 2);
		Assert.Contains(MasterAudio.SoundType.sfWrong, MasterAudio.PlayingSounds);
		Tap(1, 1);
		Tap(2, 1);
		Assert.Contains(MasterAudio.SoundType.sfPair, MasterAudio.PlayingSounds);
		LeaveGame();
		Assert.Equal("flow_menu", MasterAudio.playlistClip);
	}
}
