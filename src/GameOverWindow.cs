using UnityEngine;

/// <summary>
/// Game-over pop-up that shows the final score. The left button continues the game and the right
/// button ends it. Instances are built by SetUp from a Resources prefab.
/// </summary>
public class GameOverWindow : MonoBehaviour
{
	// cosmetics
	public UILabel scoreLabel;

	public UILabel descLabel;

	public UILabel labelHeader;

	public UISprite leftButtonBgr;

	private int gameScore;

	private int gameMoves;

	public GameDataContainer.VoidDelegate OnContinueGame;

	public GameDataContainer.VoidDelegate OnEndGame;

	public GameDataContainer.VoidDelegate OnRestartGame;
	private GameDataContainer GDC;

	private GameScreenController.GameState goReason;

	private string modeName;

	/// <summary>
	/// The user clicked on the left button.
	/// </summary>
	public void LeftButton()
	{
		Debug.Log("Left button");

		SetDescLabelText();

		// Continuing uses one +moves booster of the current mode; UpdateGUI shows this button only
		// while one is left.
		GDC.UseBooster(GDC.nextGameType == GameDataContainer.GameType.Endless ? GameDataContainer.GameBoosters.plusMoves_100 : GameDataContainer.GameBoosters.plusMoves_50);

		if (OnContinueGame != null) {
			OnContinueGame();
		}

		DestroyScreen ();
	}

	/// <summary>
	/// The user clicked on the right button.
	/// </summary>
	public void RightButton()
	{
		Debug.Log("Right button");

		if (OnEndGame != null) {
			OnEndGame();
		}

		DestroyScreen();
	}

	/// <summary>
	/// Sets the up.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="onContinueGame">On continue game.</param>
	/// <param name="_goReason">Go reason.</param>
	/// <param name="score">Score.</param>
	/// <param name="movesMade">Moves made.</param>
	public static GameOverWindow SetUp(Transform parent, GameDataContainer.VoidDelegate onContinueGame, GameDataContainer.VoidDelegate onEndGame, GameDataContainer.VoidDelegate onRestartGame, GameScreenController.GameState _goReason, int score, int movesMade)
	{
		var go = (GameObject)Instantiate(Resources.Load("ScreenPrefabs/GameOverWindow"));
		GameOverWindow goWin = go.GetComponent<GameOverWindow>();
		
		goWin.transform.parent = parent;

		// The callbacks are added with += to the new instance's delegates. DestroyScreen clears
		// them again.
		goWin.OnContinueGame += onContinueGame;
		goWin.OnEndGame += onEndGame;
		goWin.OnRestartGame += onRestartGame;

		goWin.goReason = _goReason;
		goWin.gameScore = score;
		goWin.gameMoves = movesMade;

		// This runs inside SetUp, before Start, so SetupStrings has to fetch GDC itself.
		goWin.SetupStrings();

		// animate root! (TweenScale)
		var ts = goWin.GetComponent<TweenScale>();
		ts.from = Vector3.zero;
		ts.to = Vector3.one;
		// Rewinding to the start first makes the scale grow from zero to one every time the window
		// opens.
		ts.ResetToBeginning();
		ts.PlayForward();

		// In Classic mode the left button uses another sprite. The sprite name must exist in the
		// atlas.
		if (Singleton<GameDataContainer>.Instance.nextGameType == GameDataContainer.GameType.Classic) {
			goWin.leftButtonBgr.spriteName = "50+pilns";
		}

		return goWin;
	}

	/// <summary>
	/// Setups the strings.
	/// </summary>
	private void SetupStrings()
	{
		// GDC can still be null here because SetUp calls this before Start assigns it.
		if (GDC == null) GDC = Singleton<GameDataContainer>.Instance;

		labelHeader.text = GDC.LT.GetText(LanguageThings.StringID.YourScore);
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{		
		GDC = Singleton<GameDataContainer>.Instance;

		UpdateGUI();
	}

	/// <summary>
	/// Sets the desc label text.
	/// </summary>
	public void SetDescLabelText()
	{
		// Any other game state leaves descLabel unchanged.
		switch(goReason)
		{
			case GameScreenController.GameState.NoMovesPossible:
				descLabel.text = GDC.LT.GetText(LanguageThings.StringID.NoMoreMoves);
				break;
			case GameScreenController.GameState.GameWon:
				descLabel.text = GDC.LT.GetText(LanguageThings.StringID.YouWonTheGame);
				break;
			case GameScreenController.GameState.OutOfMoves:
				descLabel.text = GDC.LT.GetText(LanguageThings.StringID.OutOfMoves);
				break;
		}
	}

	/// <summary>
	/// Updates the GUI.
	/// </summary>
	private void UpdateGUI()
	{
		scoreLabel.text = gameScore.ToString();

		SetDescLabelText();

		switch(goReason)
		{
		case GameScreenController.GameState.NoMovesPossible:
			// NoMovesPossible and GameWon never offer to continue, so the left button's parent is
			// hidden.
			leftButtonBgr.transform.parent.gameObject.SetActive(false);
			break;
		case GameScreenController.GameState.GameWon:
			leftButtonBgr.transform.parent.gameObject.SetActive(false);
			break;
		case GameScreenController.GameState.OutOfMoves:
			// When moves run out, the continue button stays while the current mode has a +moves
			// booster left (LeftButton uses it). If the count is zero, the continue button is hidden.
			if (GDC.nextGameType == GameDataContainer.GameType.Endless && GDC.GetBoosterAmount (GameDataContainer.GameBoosters.plusMoves_100) > 0) {
			}
			else if (GDC.nextGameType == GameDataContainer.GameType.Classic && GDC.GetBoosterAmount (GameDataContainer.GameBoosters.plusMoves_50) > 0) {
			}
			else {
				leftButtonBgr.transform.parent.gameObject.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Destroies the window.
	/// </summary>
	public void DestroyScreen()
	{
		// Destroy only takes effect at the end of the frame. Clearing the delegates first stops a
		// later press in that frame from calling them.
		OnContinueGame = null;
		OnEndGame = null;
		OnRestartGame = null;

		Destroy(this.gameObject);
	}
}
