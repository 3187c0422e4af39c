using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the game's scripts in a console. It loads the Splash scene,
/// then reads commands, one a line, and prints the screen after each.
/// </summary>
public static class Host
{
	/// <summary>
	/// Length of one frame, in seconds.
	/// </summary>
	public const float frameTime = 0.05f;
	private const int swipeFrames = 4;
	private const float swipeStep = 50f;

	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Start();
		Console.WriteLine(Screen());
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0)
				continue;
			string error = Run(line);
			if (error != null)
				Console.WriteLine(error);
			if (Engine.quitRequested) {
				Console.WriteLine("The game quit.");
				break;
			}
			Console.WriteLine(Screen());
		}
	}

	/// <summary>
	/// Starts afresh: the scenes and prefabs registered, Splash loading.
	/// </summary>
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel("Splash");
		Frame();
	}

	/// <summary>
	/// Runs one command; returns what was wrong with it, or null.
	/// </summary>
	public static string Run(string command)
	{
		string[] w = command.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0].ToLowerInvariant()) {
			case "wait":
				if (w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0) {
					Wait(seconds);
					return null;
				}
				return "Usage: wait SECONDS";
			case "press":
				if (w.Length != 2)
					return "Usage: press NAME";
				return Press(w[1]) ? null : "No button '" + w[1] + "' on screen.";
			case "tap":
				if (w.Length == 3 && int.TryParse(w[1], out int row) && int.TryParse(w[2], out int col))
					return Tap(row, col) ? null : "No board cell at row " + row + ", column " + col + ".";
				return "Usage: tap ROW COLUMN";
			case "swipe":
				if (w.Length == 2 && Swipe(w[1].ToLowerInvariant()))
					return null;
				return "Usage: swipe left|right|up|down";
			case "key":
				if (w.Length == 2 && w[1].ToLowerInvariant() == "escape") {
					Key(KeyCode.Escape);
					return null;
				}
				return "Usage: key escape";
			case "show":
				return null;
			default:
				return "Unknown command '" + w[0] + "'. Commands: wait S, press NAME, tap ROW COL, swipe DIR, key escape, show.";
		}
	}

	public static void Frame()
	{
		Engine.Frame(frameTime);
	}

	public static void Wait(float seconds)
	{
		int frames = (int)Math.Round(seconds / frameTime);
		for (int i = 0; i < frames && !Engine.quitRequested; i++)
			Frame();
	}

	/// <summary>
	/// A button a player can see and touch: active, visible, and with its collider on.
	/// </summary>
	private static bool Pressable(UIButton button)
	{
		Collider box = button.GetComponent<Collider>();
		UIWidget look = button.GetComponent<UIWidget>();
		return button.gameObject.activeInHierarchy && button.enabled && (box == null || box.enabled) && (look == null || look.alpha > 0);
	}

	private static List<UIButton> Buttons()
	{
		var found = new List<UIButton>();
		foreach (GameObject go in Engine.AllObjects()) {
			UIButton button = go.GetComponent<UIButton>();
			if (button != null && Pressable(button))
				found.Add(button);
		}
		return found;
	}

	/// <summary>
	/// Clicks the on-screen button so named (the newest, where windows share a name), then runs
	/// two frames, so that a scene it loads has started.
	/// </summary>
	public static bool Press(string name)
	{
		UIButton button = Buttons().FindLast(b => string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase));
		if (button == null)
			return false;
		button.onClick();
		Frame();
		Frame();
		return true;
	}

	private static Transform Board()
	{
		FieldTracker ft = UnityEngine.Object.FindObjectOfType<FieldTracker>();
		return ft == null ? null : ft.theGrid.transform;
	}

	private static List<Transform> Rows(Transform board)
	{
		var rows = new List<Transform>();
		if (board != null)
			foreach (Transform row in board)
				if (row.gameObject.activeSelf)
					rows.Add(row);
		return rows;
	}

	/// <summary>
	/// Touches a board cell (1-based, as printed): the mouse goes down on it for a frame, then up.
	/// </summary>
	public static bool Tap(int row, int col)
	{
		List<Transform> rows = Rows(Board());
		if (row < 1 || row > rows.Count || col < 1 || col > 9)
			return false;
		Vector3 cell = rows[row - 1].position + new Vector3((col - 1) * Scenes.cellSize, 0, 0);
		Vector3 point = Camera.main.WorldToScreenPoint(cell);
		Input.SetMouse(true, point);
		Frame();
		Input.SetMouse(false, point);
		Frame();
		return true;
	}

	/// <summary>
	/// Drags the mouse from the middle of the screen over a few frames, then lets go.
	/// </summary>
	public static bool Swipe(string direction)
	{
		Vector3 step;
		switch (direction) {
			case "left": step = new Vector3(-swipeStep, 0, 0); break;
			case "right": step = new Vector3(swipeStep, 0, 0); break;
			case "up": step = new Vector3(0, swipeStep, 0); break;
			case "down": step = new Vector3(0, -swipeStep, 0); break;
			default: return false;
		}
		Vector3 point = new Vector3(320, 480, 0);
		for (int i = 0; i <= swipeFrames; i++) {
			Input.SetMouse(true, point + step * i);
			Frame();
		}
		Input.SetMouse(false, point + step * swipeFrames);
		Frame();
		return true;
	}

	/// <summary>
	/// Holds a key down for one frame.
	/// </summary>
	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Frame();
		Input.SetKey(key, false);
	}

	/// <summary>
	/// The screen: labels and sprites on show, the buttons, the board, and the sound.
	/// </summary>
	public static string Screen()
	{
		var text = new StringBuilder("== " + Engine.SceneName(Application.loadedLevel) + " ==\n");
		var buttons = new List<string>();
		foreach (GameObject go in Engine.AllObjects()) {
			if (!go.activeInHierarchy)
				continue;
			UIButton button = go.GetComponent<UIButton>();
			UISprite sprite = go.GetComponent<UISprite>();
			UILabel label = go.GetComponent<UILabel>();
			if (button != null) {
				if (Pressable(button))
					buttons.Add("[" + go.name + (sprite != null && sprite.spriteName != string.Empty ? ": " + sprite.spriteName : string.Empty) + "]");
			} else if (label != null && label.alpha > 0) {
				text.Append(go.name + ": " + label.text + "\n");
			} else if (sprite != null && sprite.alpha > 0) {
				text.Append(go.name + ": " + sprite.spriteName + (sprite.fillAmount < 1 ? " (fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + ")" : string.Empty) + "\n");
			}
		}
		text.Append(BoardText());
		text.Append("Buttons: " + string.Join(" ", buttons) + "\n");
		text.Append("Sound " + (MasterAudio.MasterVolumeLevel > 0 ? "on" : "off") + ", music " + (PlaylistController.MasterVolume > 0 ? "on" : "off"));
		if (MasterAudio.playlistClip != string.Empty)
			text.Append(" (" + MasterAudio.playlistClip + ")");
		text.Append("; playing: " + string.Join(", ", MasterAudio.PlayingSounds));
		return text.ToString();
	}

	/// <summary>
	/// The board, a row a line: '.' a cleared cell, [n] selected, *n marked bonus, ~n hinted.
	/// </summary>
	public static string BoardText()
	{
		Transform board = Board();
		if (board == null)
			return string.Empty;
		List<Transform> rows = Rows(board);
		var text = new StringBuilder("Board:\n    ");
		for (int c = 1; c <= 9; c++)
			text.Append(c.ToString().PadLeft(4));
		text.Append("\n");
		for (int r = 0; r < rows.Count; r++) {
			text.Append((r + 1).ToString().PadLeft(2) + " |");
			foreach (Transform cell in rows[r]) {
				if (cell.gameObject.activeSelf)
					text.Append(CellText(cell.GetComponent<RowElementGlue>().numberSprite).PadLeft(4));
			}
			text.Append("\n");
		}
		return text.ToString();
	}

	private static string CellText(tk2dSprite number)
	{
		if (!number.gameObject.activeSelf)
			return ".";
		string[] parts = number.spriteName.Split('_');
		string value = parts.Length > 1 ? parts[1] : "?";
		if (parts[0] == "longflip")
			return "[" + value + "]";
		foreach (Transform child in number.transform) {
			tk2dSpriteAnimator notice = child.GetComponent<tk2dSpriteAnimator>();
			if (notice != null && notice.Playing && child.gameObject.activeSelf)
				return "*" + value;
		}
		Vector3 turn = number.transform.localRotation.eulerAngles;
		return turn.x != 0 || turn.y != 0 || turn.z != 0 ? "~" + value : value;
	}
}
