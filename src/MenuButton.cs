/*
 * Animates a slide-down pause menu and handles its buttons. Start lays out the child buttons:
 * three on the game screen, only the sound button otherwise. It records the menu's resting
 * position and starts UpDateButtonPosition, which moves and fades the menu every 0.01 s based on
 * the time since movementStart. BEToggleMenuButton flips buttonPressed, reports the new state
 * through OnPausingGame and restarts the animation if it had finished. Restart and back ask for
 * confirmation through a message box, then send statistics and load a scene.
 */
using UnityEngine;
using System.Collections;

public class MenuButton : MonoBehaviour {
	/// <summary>
	/// These totals are divided evenly among the buttons shown.
	/// </summary>
	private const float movementOffsetGame = -500;
	private const float movementOffsetMenu = -300;
	private const float movementTime = 0.5f;

	public bool gameScreenMenu = true;

	public UISprite spriteMain;
	public UISprite spriteSound;
	public UISprite spriteBack;
	public UISprite spriteRestart;
	public UISprite spriteFacebook;

	private Transform[] buttonList;
	private float[] spriteTargetOffset;
	private float movementStart;
	private bool buttonsMoving = true;
	private bool buttonPressed;
	private bool facebookLoggedIn;

	/// <summary>
	/// The whole menu slides down this far when opened and back up when closed.
	/// </summary>
	private float menuDistance = 500;
	private float menuStartY;
	private float menuStartX;
	private Transform menuTransform;

	public GameDataContainer.VoidDelegateBool OnPausingGame;

	public GameScreenController GSC;
	private GameDataContainer GDC;
	private StatisticsHandler SH;

	// Use this for initialization
	void Start () {
		// Link to Game Data Container
		GDC = Singleton<GameDataContainer>.Instance;

		// Link to statistics
		SH = Singleton<StatisticsHandler>.Instance;

		// Starting a full movement time before zero means the first tick finds the motion already
		// finished, so the menu snaps to its closed resting position with the buttons faded out.
		movementStart = -movementTime;

		if(gameScreenMenu){
			buttonList = new Transform[3];
			buttonList[0] = spriteSound.transform;
			buttonList[1] = spriteBack.transform;
			buttonList[2] = spriteRestart.transform;

			// For example, -500/3 is about -166.7, so the three target offsets are about -166.7,
			// -333.3 and -500.
			float oneSpriteOffset = movementOffsetGame/buttonList.Length;
			spriteTargetOffset = new float[3];
			spriteTargetOffset[0] = oneSpriteOffset;
			spriteTargetOffset[1] = oneSpriteOffset*2;
			spriteTargetOffset[2] = oneSpriteOffset*3;
		}else{
			buttonList = new Transform[1];
			buttonList[0] = spriteSound.transform;

			float oneSpriteOffset = movementOffsetMenu/buttonList.Length;
			spriteTargetOffset = new float[1];
			spriteTargetOffset[0] = oneSpriteOffset;

			spriteRestart.gameObject.SetActive(false);
			spriteBack.gameObject.SetActive(false);
		}

		for(int i = 0; i < buttonList.Length; i++){
			// Each button's y is -(offset + 15), since 30/2 is integer division. That puts the
			// game buttons at about 151.7, 318.3 and 485, and the menu screen's sound button at
			// 285.
			buttonList[i].localPosition = new Vector3(0,-(spriteTargetOffset[i]+30/2));
		}

		// Setup menu position
		menuTransform = gameObject.transform;
		menuStartX = menuTransform.localPosition.x;
		menuStartY = menuTransform.localPosition.y;

		StartCoroutine(UpDateButtonPosition());

		StartCoroutine(UpdateData());
	}

	void Update(){
	}

	private IEnumerator UpdateData(){
		while(true){
			yield return new WaitForSeconds(0.3f);
		}
	}

	private IEnumerator UpDateButtonPosition(){
		while(buttonsMoving){
			if(buttonsMoving){
				spriteFacebook.alpha = 0;
				float timeDelta = Time.time - movementStart;
				// Progress from 0 to 1 over movementTime. For example, 0.2 s into a move gives
				// 0.4.
				float mDelta = Mathf.Clamp(timeDelta/movementTime, 0, 1);
				// Opening fades the buttons in while the menu moves down by menuDistance·mDelta;
				// closing fades them out while moving back up from the lowered position.
				if(buttonPressed){
					spriteSound.alpha = mDelta;
					spriteBack.alpha = mDelta;
					spriteRestart.alpha = mDelta;
				}else{
					spriteSound.alpha = 1-mDelta;
					spriteBack.alpha = 1-mDelta;
					spriteRestart.alpha = 1-mDelta;
				}

				// Colliders stay off while moving, so buttons cannot be clicked mid-slide.
				if(timeDelta < movementTime){
					for(int i = 0; i < buttonList.Length; i++){
						buttonList[i].GetComponent<Collider>().enabled = false;

						if(buttonPressed){
							menuTransform.localPosition = new Vector3(menuStartX,menuStartY-menuDistance*mDelta,0);
						}else{
							menuTransform.localPosition = new Vector3(menuStartX,menuStartY-menuDistance+menuDistance*mDelta,0);
						}
					}
				}else{
					// Snapping to the exact end position removes any leftover from the last
					// partial step.
					if(!buttonPressed){
						menuTransform.localPosition = new Vector3(menuStartX,menuStartY,0);
					}else{
						menuTransform.localPosition = new Vector3(menuStartX,menuStartY-menuDistance,0);
					}

					buttonsMoving = false;
				}
			}

			yield return new WaitForSeconds(0.01f);
		}

		// Colliders come back only after opening; after closing, they stay disabled until the next
		// open completes.
		for(int i = 0; i < buttonList.Length; i++){
			if(buttonPressed){
				buttonList[i].GetComponent<Collider>().enabled = true;
			}
		}
	}
	
	public void BEToggleMenuButton(){
		Debug.Log("Click");
		AudioStuff.PlaySoundButtonClick();
		
		if(buttonsMoving){
			// Reversing mid-motion mirrors the elapsed time so the animation continues from the
			// same spot. For example, 0.2 s into opening, movementStart becomes now − 0.3, so
			// closing starts at mDelta 0.6 with alpha 0.4, just as the fade-in had reached.
			movementStart = Time.time - ((movementTime-(Time.time-movementStart)));
		}else{
			movementStart = Time.time;
		}
		
		buttonPressed = !buttonPressed;

		// Pause game
		if(OnPausingGame != null){
			OnPausingGame(buttonPressed);
		}

		// A new coroutine starts only if the previous one has ended; otherwise the running loop
		// picks up the new direction.
		if(buttonsMoving == false){
			buttonsMoving = true;
			StartCoroutine(UpDateButtonPosition());
		}
	}
	
	// Toogle the sound on/off
	public void BEToggleSound(){
		AudioStuff.PlaySoundButtonClick();

		// Subtracting from 1 swaps 0 and 1; an in-between level such as 0.3 becomes 0.7 instead.
		MasterAudio.MasterVolumeLevel = 1-MasterAudio.MasterVolumeLevel;
		PlaylistController.MasterVolume = 1-PlaylistController.MasterVolume;
	}
	
	// Toogle the game restart button
	public void BEToggleRestart(){
		AudioStuff.PlaySoundButtonClick();

		// Only the in-game menu shows the confirmation dialog; on other screens this button does
		// nothing beyond the click sound.
		if(gameScreenMenu){
			string yesText = GDC.LT.GetText(LanguageThings.StringID.TextYes);
			string noText = GDC.LT.GetText(LanguageThings.StringID.TextNo);
			string questionText = GDC.LT.GetText(LanguageThings.StringID.CostLife);

			MessageBoxWindow.SetUp(GSC.cameraOverlayWindow.transform, questionText, yesText, noText, YesRestart, ()=>{return;}, 2.4f);
		}
	}

	void YesRestart () {
		// Send statistics
		if(GSC != null){
			// Score is always sent; moves and time are sent only when the game was won. A null GSC
			// skips all statistics.
			SH.SendScore(GSC.score, GDC.nextGameType);

			if(GSC.currentState == GameScreenController.GameState.GameWon){
				SH.SendMoves(GSC.movesMade, GDC.nextGameType);
				// The long cast drops the fractional seconds.
				SH.SendTime((long)GSC.elapsedTime, GDC.nextGameType);
			}
		}

		// Restarting needs at least one life left in the current mode; otherwise it returns to the
		// menu scene.
		if(GDC.GetCurrentLifeCount(GDC.nextGameType)>0){
			Application.LoadLevel("Game");
		}else{	// Go to main menu
			Application.LoadLevel("UpdatedMenu");
		}

		Debug.Log("Toggle restart");
	}

	// Toogle the game back button
	public void BEToggleBack(){
		AudioStuff.PlaySoundButtonClick();

		if(gameScreenMenu){
			string yesText = GDC.LT.GetText(LanguageThings.StringID.TextYes);
			string noText = GDC.LT.GetText(LanguageThings.StringID.TextNo);
			string questionText = GDC.LT.GetText(LanguageThings.StringID.ContinueMatch);

			MessageBoxWindow.SetUp(GSC.cameraOverlayWindow.transform, questionText, yesText, noText, YesBack, ()=>{return;}, 2.4f);
		}
	}

	private void YesBack(){
		// Music is switched to the menu track before the statistics are sent and the scene is
		// loaded.
		AudioStuff.ChangeMusicForMenu();
		AudioStuff.PlaySoundButtonClick();

		// Send statistics
		if(GSC != null){
			SH.SendScore(GSC.score, GDC.nextGameType);

			if(GSC.currentState == GameScreenController.GameState.GameWon){
				SH.SendMoves(GSC.movesMade, GDC.nextGameType);
				SH.SendTime((long)GSC.elapsedTime, GDC.nextGameType);
			}
		}

		Debug.Log("Toggle back");
		Application.LoadLevel("UpdatedMenu");
	}

	public void BEToggleFacebook(){
		AudioStuff.PlaySoundButtonClick();

		Debug.Log("Toggle facebook: "+facebookLoggedIn);
	}

}
