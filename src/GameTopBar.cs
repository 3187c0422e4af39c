using UnityEngine;

public class GameTopBar : MonoBehaviour {
	
	// Power buttons
	public UISprite powerButton_1;
	public UISprite powerButton_2;
	public UISprite powerButton_3;

	public UILabel powerButtonCount_1;
	public UILabel powerButtonCount_2;
	public UILabel powerButtonCount_3;

	// Score, moves and time info
	public UILabel scoreLabel;
	public UILabel movesLabel;
	public UILabel timeLabel;

	public UISpriteAnimation scoreSA;

	private GameDataContainer GDC;

	public GameDataContainer.VoidDelegateInt TogglePowerDelegate;

	private void Awake(){
		// Get link to game data consainer
		GDC = Singleton<GameDataContainer>.Instance;
	}

	// Use this for initialization
	void Start () {
		// Disable powers for classic game
		if(GDC.nextGameType == GameDataContainer.GameType.Classic){
			powerButton_1.transform.parent.parent.gameObject.SetActive(false);
		}

		UpdateScoreLabel(0);
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Update top bar info and highlight chosen power up
	/// </summary>
	/// <param name="score">Current score</param>
	/// <param name="movesLeft">Current moves</param>
	/// <param name="elapsedTime">Elapsed time</param>
	public void UpdateTopBarInfo(int score, int movesLeft, float elapsedTime){
		// Update power count
		UpdatePowerCount();

		// Update score label
		UpdateScoreLabel(score);

		// Update moves left label
		movesLabel.text = movesLeft.ToString();
		
		// Update time label
		int minutes = ((int)elapsedTime) / 60;
		int seconds = ((int)elapsedTime) % 60;
		timeLabel.text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}

	public void UpdateScoreLabel(int score){
		// Update score label
		scoreLabel.text = score.ToString();
	}

	public void AnimateScoreIcon(){
		if(scoreSA != null){
			scoreSA.Reset();
			scoreSA.enabled = true;
		}
	}

	/// <summary>
	/// Clicked button
	/// </summary>
	public void TogglePower_1(){
		AudioStuff.PlaySoundButtonClickGame();
		TogglePowerDelegate(0);
	}

	public void TogglePower_2(){
		AudioStuff.PlaySoundButtonClickGame();
		TogglePowerDelegate(1);
	}

	public void TogglePower_3(){
		AudioStuff.PlaySoundButtonClickGame();
		TogglePowerDelegate(2);
	}

	private void UpdatePowerCount(){
		int bombCount = GDC.GetPowerAmount(GameDataContainer.GamePower.SingleBomb);
		int lineBombCount = GDC.GetPowerAmount(GameDataContainer.GamePower.LineBomb);
		int squareBombCount = GDC.GetPowerAmount(GameDataContainer.GamePower.SquareBomb_3x3);

		if(bombCount > 0){
			powerButtonCount_1.text = bombCount.ToString();
		}else{
			powerButtonCount_1.text = "+";
		}

		if(lineBombCount > 0){
			powerButtonCount_2.text = lineBombCount.ToString();
		}else{
			powerButtonCount_2.text = "+";
		}

		if(squareBombCount > 0){
			powerButtonCount_3.text = squareBombCount.ToString();
		}else{
			powerButtonCount_3.text = "+";
		}
	}

	public UISprite GetPowerButtonBgr(int id){
		switch(id){
		case 0:
			return powerButton_1;
		case 1:
			return powerButton_2;
		case 2:
			return powerButton_3;
		default:
			Debug.LogError("WATT: "+id);
			return null;
		}
	}
}
