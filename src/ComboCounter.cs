/*
 * Tracks a combo level from 0 to 4 that rises on each IncreaseCombo call and falls by one step
 * after a period with no new combo. A repeating coroutine checks the time since the last refresh
 * every 0.05 seconds. Each rise or fall shows a moving, fading multiplier sprite, and two fill
 * sprites show how much time is left before the next drop.
 */
using UnityEngine;
using System.Collections;

public class ComboCounter : MonoBehaviour {

	private const int maxCombo = 5;
	
	private const float tickTimes = 5f;
	private const float tickTimesLong = 7f;

	public UISprite texture;

	private Transform cachedTransform;

	public bool BoosterEnabled = false;
	
	public Transform comboHolder;
	
	public UISprite comboLineSpriteLeft;
	public UISprite comboLineSpriteRight;
	
	public int comboCount = 0;
	
	/// <summary>
	/// Time.time of the last rise or fall. The coroutine measures the decay time from this value.
	/// </summary>
	private float timeComboRefresh = 0f;
	
	public bool gamePaused = false;
	
	void Start () {
		
		StartCoroutine(CheckCombo());
		
		cachedTransform = transform;
		UpdateTexture();
	}
	
	void Update () {
		
	}
	
	bool checking = true;
	
	public void IncreaseCombo(Vector3 labelPos)
	{
		timeComboRefresh = Time.time;
		
		// Caps the level at 4, which is the highest case with a sprite in MakeComboIndicatorMove.
		if(comboCount < 4)
			comboCount++;
		
		Debug.Log("Increase combo: " + comboCount);
		
		MakeComboIndicatorMove(labelPos, new Vector3(0, 50), comboCount);
	
		UpdateTexture();
	}
	
	void MakeComboIndicatorMove(Vector3 globalPos, Vector3 posDelta, int comboVal)
	{
		Debug.Log(comboVal);
		
		texture.gameObject.SetActive(true);
		
		// Level 0 maps to "x1" and level 4 to "x5", so the sprite shows the level plus one.
		switch(comboVal)
		{
			case 0:
				texture.spriteName = "x1";
				break;
			case 1:
				texture.spriteName = "x2";
				break;
			case 2:
				texture.spriteName = "x3";
				break;
			case 3:
				texture.spriteName = "x4";
				break;
			case 4:
				texture.spriteName = "x5";
				break;
			default:
				Debug.LogError("Fail combo value");
				break;
		}
		
		texture.transform.position = globalPos;
		
		TweenAlpha ta = texture.gameObject.GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.PlayForward();
		
		TweenPosition tp = texture.gameObject.GetComponent<TweenPosition>();
		// The move starts from the local position that results from the global position just set,
		// so the tween always rises 50 units up, or falls 50 units down, from the new point.
		tp.from = texture.transform.localPosition;
		tp.to = texture.transform.localPosition + posDelta;
		tp.ResetToBeginning();
		tp.PlayForward();
	}
	
	void UpdateTexture()
	{
		float timeDelta = Time.time - timeComboRefresh;
		
		float size;
		
		// Without the booster the bar loses 2 extra seconds: at 0 s it shows 5/7, about 0.71, and
		// it reaches 0 at 5 s, which matches tickTimes. With the booster it starts full and
		// reaches 0 at 7 s.
		if(BoosterEnabled)
			size = (tickTimesLong - timeDelta)/tickTimesLong;
		else
			size = (tickTimesLong - timeDelta - 2f)/tickTimesLong;
		
		if(comboCount == 0)
			size = 0;
		
		comboLineSpriteLeft.fillAmount = size;
		comboLineSpriteRight.fillAmount = size;
	}
	
	IEnumerator CheckCombo()
	{
		do
		{
			yield return new WaitForSeconds(0.05f);
			
			if(gamePaused)
			{
				// Moving the reference time forward by one tick keeps the elapsed combo time
				// frozen while paused.
				timeComboRefresh += 0.05f;
			}
			else
			{
					float timeDelta = Time.time - timeComboRefresh;
					
					if(comboCount > 0)
					{
						// The drop happens after 5 seconds, or after 7 seconds with the booster.
						// The reference time is then reset, so a combo of 3 takes three more such
						// periods to reach 0.
						if(!BoosterEnabled && timeDelta >= tickTimes || BoosterEnabled && timeDelta >= tickTimesLong)
						{
							if(comboCount > 0)
							{
								Debug.Log("Decrease combo");
								
								comboCount--;
								
								timeComboRefresh = Time.time;
								
								MakeComboIndicatorMove(comboHolder.position, new Vector3(0, -50), comboCount);
							}
						}
					
						UpdateTexture();
					}
			}
		}while(checking);
	}
}
