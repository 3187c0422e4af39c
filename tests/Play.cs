using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh through the host and plays it as a player would.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		Console.SetError(TextWriter.Null);
		MasterAudio.MasterVolumeLevel = 1f;
		PlaylistController.MasterVolume = 1f;
		MasterAudio.playlistClip = string.Empty;
		PlayerPrefs.DeleteAll();
		Host.Start();
	}

	protected static GameDataContainer GDC { get { return GameDataContainer.Instance; } }
	protected static SavedGameInfo SGI { get { return SavedGameInfo.Instance; } }
	protected static FieldTracker Field { get { return UnityEngine.Object.FindObjectOfType<FieldTracker>(); } }
	protected static GameScreenController GSC { get { return UnityEngine.Object.FindObjectOfType<GameScreenController>(); } }
	protected static string Scene { get { return Engine.SceneName(Application.loadedLevel); } }

	protected static void ToMenu()
	{
		Host.Wait(4f);
	}

	protected static void Press(string name)
	{
		Assert.True(Host.Press(name), "no button " + name + " on screen:\n" + Host.Screen());
	}

	/// <summary>
	/// From the start to a game of the mode, with the boosters pressed in the boosters window.
	/// </summary>
	protected static void StartGame(bool endless, params string[] boosters)
	{
		ToMenu();
		if (endless)
			Press("Mode");
		Press("Play");
		foreach (string b in boosters)
			Press(b);
		Press("Start");
		Host.Wait(0.5f);
		Assert.Equal("Game", Scene);
	}

	/// <summary>
	/// From a game back to the menu through the bottom menu.
	/// </summary>
	protected static void LeaveGame()
	{
		Press("Menu");
		Host.Wait(1f);
		Press("Back");
		Press("Yes");
	}

	/// <summary>
	/// The text of the label on screen with that name, or null.
	/// </summary>
	protected static string Text(string name)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	protected static int Score { get { return int.Parse(Text("Score")); } }

	/// <summary>
	/// The printed board, a row a string, cells one space apart.
	/// </summary>
	protected static string[] BoardRows()
	{
		string[] lines = Host.BoardText().Split('\n', StringSplitOptions.RemoveEmptyEntries)[2..];
		return Array.ConvertAll(lines, l => string.Join(" ", l.Substring(l.IndexOf('|') + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries)));
	}

	protected static void Tap(int row, int col)
	{
		Assert.True(Host.Tap(row, col));
	}

	protected static void Tap(FieldTracker.ElementIDPair e)
	{
		Tap(e.row.rowID + 1, e.rElem.rowElemId + 1);
	}

	/// <summary>
	/// Plays the pair the game's own hint finder offers; false when there is none.
	/// </summary>
	protected static bool PlayValidPair()
	{
		FieldTracker.ElementIDPair[] pair = Field.FindValidMove();
		if (pair[0] == null)
			return false;
		Tap(pair[0]);
		Tap(pair[1]);
		Host.Wait(0.6f);
		return true;
	}

	/// <summary>
	/// Plays on as a player would: the hinted pair, or else more numbers.
	/// </summary>
	protected static void PlayOn()
	{
		Assert.True(PlayValidPair() || Host.Press("AddNumbers"), Host.Screen());
	}

	protected static void SetPrivate(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
