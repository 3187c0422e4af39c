/*
 * Runs a number-pairing board built from rows of nine tiles, where the player clears two tiles
 * whose values are equal or add up to ten when nothing still available lies between them in
 * reading order or down their shared column. New numbers are appended at a cursor made of lastRow
 * and lastRowElement, and AddNewRow creates rows on demand. A click toggles a tile into one of two
 * selection slots; when both slots are filled, CheckForElementPairs validates the pair and starts
 * a disable coroutine for each tile. Disabling raises the checkEmptyLines and checkCombinableLines
 * flags, and the next running Update loops on them to drop empty rows and pull tiles up into gaps.
 * Per-digit clear counters trigger timed foreground notices that double a pair's score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class FieldTracker : MonoBehaviour
{
	/// <summary>
	/// Row width. It is also passed as w for a line bomb so the cleared area spans the whole row,
	/// and it is the cursor value at which AddNewNumber starts a new row.
	/// </summary>
	const int elementsInRow = 9;
	const int powerNegPointsSingle = 5;
	const int powerNegPoints3x3 = 15;
	const int powerNegPointsLine = 20;
	/// <summary>
	/// Row cap checked by ElementsCanBeAdded. With 10 rows, lastRowElement 9 and 25 active tiles,
	/// 25/9 rounds up to 3 more rows, giving 13, so copying is refused.
	/// </summary>
	const int maxLegalRows = 12;
	/// <summary>
	/// Seconds a triggered digit keeps its notice before UpdateElementNotice removes it.
	/// </summary>
	const float elementNoticeTime = 5.0f;
	
	/// <summary>
	/// Next free slot in the last row. It starts at 9 so the first AddNewNumber call treats the row
	/// as full and creates row 0. TrimFinalEmptyElements resets it to one past the last available
	/// tile.
	/// </summary>
	private int lastRowElement = 9;
	/// <summary>
	/// Index of the last row in gridElements, where -1 means no rows. AddNewRow pre-increments it
	/// and RemoveRow decrements it, so it stays equal to Count - 1.
	/// </summary>
	private int lastRow = -1;
	
	[HideInInspector]
	public int activeElements = 0;
	[HideInInspector]
	public bool clickHappened = false;
	public ExplosionAnimationHolder eah;
	private GameDataContainer GDC;
	public ComboCounter comboC;
	
	[HideInInspector]
	public bool moveDoneBeforeElementCopy = false;
	public UISprite addElementsSprite;
	
	public enum AnimationToPlay {
		RegularNumber, ExplosionSingle, ExplosionNxX, ExplosionLine
	}
	
	public enum ElementAction {
		DisableInstant, DisableAnimated, EnableInstant, EnableAnimated, ToggleOff, ToggleOn
	}
	
	/// <summary>
	/// Rows in display order. RemoveRow renumbers the rows so that each rowID equals its index,
	/// which CheckForEmptyLines relies on.
	/// </summary>
	readonly private List<GridRow> gridElements = new List<GridRow>();
	/// <summary>
	/// RemoveRow hides removed rows and adds them here.
	/// </summary>
	readonly private List<GridRow> unusedGridElements = new List<GridRow>();
	/// <summary>
	/// Selection slots. ToggleOn fills the first null slot and ToggleOff clears the slot holding
	/// that tile, while clickedElementAmount counts the filled slots.
	/// </summary>
	private readonly ElementIDPair[] clickedElements = new ElementIDPair[2];	
	/// <summary>
	/// 27 digits that GenerateInitialNumbers feeds to AddNewNumber in order, filling three full
	/// rows.
	/// </summary>
	private readonly int[] initialDigits = { 
			1, 2, 3, 4, 5, 6, 7, 8, 9,
		                                     		1, 1, 1,
		                                     		2, 1, 3,
		                                     		1, 4, 1,
													5, 1, 6,
													1, 7, 1,
													8, 1, 9 };
	/// <summary>
	/// Work flags that are raised whenever tiles are disabled or rows change, and consumed by the
	/// loop in Update.
	/// </summary>
	[HideInInspector]
	public bool checkCombinableLines = false;
	[HideInInspector]
	public bool checkEmptyLines = false;
	[HideInInspector]
	public bool trimLineEnd = false;
	
	private int clickedElementAmount = 0;
	
	public UIGrid theGrid;
	public GameObject rowElementPrefab;
	public GameObject rowPrefab;
	[HideInInspector]
	public GameScreenController GSC;
	
	private Ray ray;
	private RaycastHit hit;
	
	[HideInInspector]
	private readonly BonusElementInfo[] bElInfo = new BonusElementInfo[10];
	[HideInInspector]
	private readonly List<int> runningElements = new List<int>();
	/// <summary>
	/// Regular clears of one digit needed before its notice triggers. HalveCounterLimit lowers it
	/// once, from 20 to 10.
	/// </summary>
	private int elementCounterLimit = 20;
	private bool limitHalved = false;
	
	/// <summary>
	/// Raised when rows were removed, so Update moves the notice overlays back onto their shifted
	/// sprites.
	/// </summary>
	private bool moveBgrAnimation = false;
	
	/// <summary>
	/// Once AddNewRow finishes, elems holds exactly elementsInRow tiles, and parent is the row's
	/// own UIGrid used to lay those tiles out.
	/// </summary>
	public class GridRow
	{
		public UIGrid parent;
		public GameObject rowObject;
		public int rowID = -1;
		public List<RowElement> elems = new List<RowElement>();
	}
	
	/// <summary>
	/// A tile. While animating is true its disable coroutine is running, so clicks, pairing and
	/// copying skip it. A non-null fgrAnimation marks the notice overlay.
	/// </summary>
	public class RowElement
	{
		// gameobjects + components
		public GameObject parent;
		public tk2dSprite numberSprite;
		public tk2dSpriteAnimator numberAnimation;
		public tk2dSpriteAnimator fgrAnimation;
		// element data
		public int rowElemId = -1;
    	public int value = -1;
    	public bool available = false;
    	public bool elementToggled = false;
		// internal state
		public bool animating = false;
		public bool isAddElementsButton = false;
	}
	
	/// <summary>
	/// Keeps a tile together with its row, because pair checks and power areas need the row as
	/// well.
	/// </summary>
	public class ElementIDPair
	{
		public GridRow row;
		public RowElement rElem;
	}
	
	/// <summary>
	/// elementCounterTime stores Time.time when the digit's notice started. It begins far in the
	/// past so no notice counts as running.
	/// </summary>
	public class BonusElementInfo {
		public int elemSymbol;
		public int elementCount = 0;
		public float elementCounterTime = -1000.0f;
	}

	// Use this for initialization
	void Start ()
	{
		// Caches the data container that the power branches in ElementClicked query.
		GDC = GameDataContainer.Instance;
		// The inclusive bound fills all ten slots, one per digit. Update and the counter methods
		// index these slots, so Start must run first.
		for(int i = 0; i <= 9; i++) {
			bElInfo[i] = new BonusElementInfo();
			bElInfo[i].elemSymbol = i;
		}
	}

	// Update is called once per frame
	private void Update()
	{
		// While the game is not running, each start time is pushed forward by the frame time so
		// paused time is excluded from notice timers. For example, a notice started at t=10 and
		// paused for 3 seconds behaves as if it started at 13.
		if(GSC.currentState != GameScreenController.GameState.GameIsRunning) {
			try {
				foreach(BonusElementInfo bei in bElInfo) {
					bei.elementCounterTime += Time.deltaTime;
				}
			}
			catch(Exception e) {
				Debug.Log("fail runningElements" + e.ToString());
			}
		}
		else {
			
			clickHappened = false;
			
			// Each check clears its own flag but may raise the other: a row removal asks for a
			// merge check, and a merge asks for an empty-row check. Passes therefore alternate
			// until the grid stops changing within this frame.
			while(checkCombinableLines || checkEmptyLines) {
				// Marks that the grid changed, so the tail of the last row is re-trimmed below.
				trimLineEnd = true;
				if(checkEmptyLines) {
					CheckForEmptyLines();
				}

				if(checkCombinableLines) {
					CheckForOverlappingLines();
				}
			}
			
			if(moveBgrAnimation) {
				UpdateBackgroundAnimations(0);
			}
			
			if(trimLineEnd) {
				TrimFinalEmptyElements();	// hides the empty elements at the end of the last row
			}
			
			// The plus button's sprite reflects ElementsCanBeAdded on every running frame.
			addElementsSprite.spriteName = ElementsCanBeAdded() ? "plus" : "plusDisabled";
			
			UpdateElementNotice();
		}
	}
	
	/// <summary>
	/// Only the first call has any effect. Integer division turns 20 into 10.
	/// </summary>
	public void HalveCounterLimit() {
		if(!limitHalved) {
			limitHalved = true;
			elementCounterLimit /= 2;
		}
	}
	
	/// <summary>
	/// Subtracting the limit keeps any overflow, so a count of 21 against a limit of 20 leaves 1.
	/// The start time is stamped for the notice timer.
	/// </summary>
	private void CheckElementCounter() {
		for(int i = 0; i < bElInfo.Length; i++) {
			BonusElementInfo bei = bElInfo[i];
			if(bei.elementCount >= elementCounterLimit) {
				runningElements.Add(i);
				bei.elementCount -= elementCounterLimit;
				bei.elementCounterTime = Time.time;
				SetUpElementNotice(i);
			}
		}
	}
	
	/// <summary>
	/// The notice is removed once more than elementNoticeTime has passed since its stamp.
	/// </summary>
	public void UpdateElementNotice() {
		for(int i = 0; i < runningElements.Count; i++) {
			try {
				float diff = Time.time - bElInfo[runningElements[i]].elementCounterTime;
				if(diff > elementNoticeTime) {
					DesetElementNotice(runningElements[i]);
					// Decrementing i keeps the index on the entry that shifted into position i
					// after the removal.
					runningElements.RemoveAt(i--);
				}
			} catch (Exception e) {
				Debug.LogError("FAIL @ UpdateElementNotice: " + i + " "+ bElInfo.Length + " " + runningElements.Count + " | " + e.ToString());
			}
		}
	}
	
	
	/// <summary>
	/// Only regular pair clears reach this method, from the DisableAnimated case with
	/// RegularNumber. Bomb clears do not count.
	/// </summary>
	private void UpdateElementCounter(int elem) {
		try {
			bElInfo[elem].elementCount++;
			Debug.Log("Updating element count: " + elem + " ["+ bElInfo[elem].elementCount +"]");
		}
		catch(Exception e) {
			Debug.LogError("FAIL [UpdateElementCounter]: " + bElInfo.Length + " " + elem + " | " + e.ToString());
		}
	}
	

	/// <summary>
	/// Attaches an overlay to every available, non-animating tile showing num that has none yet.
	/// </summary>
	private void SetUpElementNotice(int num) {
		foreach(GridRow gr in gridElements) {
			foreach(RowElement rE in gr.elems) {
				if(rE.available && rE.value == num && !rE.animating) {
					if(rE.fgrAnimation == null) {
						rE.fgrAnimation = eah.PlayAnimation(ExplosionAnimationHolder.animationType.foregroundNotifier, rE.numberSprite.transform);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Tiles that are still animating are skipped here; their overlay is stopped by the disable
	/// coroutine instead.
	/// </summary>
	private void DesetElementNotice(int num) {
		foreach(GridRow gr in gridElements) {
			foreach(RowElement rE in gr.elems) {
				if(rE.available && rE.value == num && !rE.animating) {
					if(rE.fgrAnimation != null) {
						rE.fgrAnimation.Stop();
						rE.fgrAnimation = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// x is a column and y a row, while w and h are half-extents clamped to the grid. A 3x3 bomb at
	/// column 0, row 4 covers columns 0 to 1 and rows 3 to 5.
	/// </summary>
	public void DisableElementsInArea(int x, int y, int w, int h, AnimationToPlay animType)
	{
		int startRow = Math.Max(y - h, 0);
		int endRow = Math.Min(y + h, gridElements.Count - 1);
		int startEl = Math.Max(x - w, 0);
		int endEl = Math.Min(x + w, elementsInRow - 1);
		Debug.Log("Do power: " + x + " " + y + " " + w + " " + h + " | " + startEl + " " + endEl + " " + startRow + " " + endRow);
		for(int rowC = startRow; rowC <= endRow; rowC++) {
			for(int elC = startEl; elC <= endEl; elC++) {
				Debug.Log("Disabling: " + rowC + " " + elC);
				GridRow actRow = gridElements[rowC];
				RowElement actEl = gridElements[rowC].elems[elC];
				if(!actEl.animating) {
					// A line bomb passes w = elementsInRow and h = 0, so each column is delayed by
					// 0.05 s times its index and the row bursts from left to right.
					if(w == elementsInRow && h == 0) {
						ManipulateElement(actRow, actEl, ElementAction.DisableAnimated, 0, animType, 0.05f * elC);
					}
					else {
						ManipulateElement(actRow, actEl, ElementAction.DisableAnimated, 0, animType);
					}
				}				
			}
		}
		GSC.lastMoveTime = Time.time;
		DisableHints();
	}

	/// <summary>
	/// Single entry point for changing tile state. EnableInstant only flips availability and the
	/// count. Both disable cases defer to the coroutine, and the two toggles keep the selection
	/// slots and sprites in step.
	/// </summary>
	private void ManipulateElement(GridRow row, RowElement rElem, ElementAction action, int scoreAmount = 0, AnimationToPlay animType = 0, float delay = 0)
	{
		switch(action) {
			case ElementAction.EnableInstant:
				if(!rElem.available) {
					rElem.available = true;
					activeElements++;
				}
				break;
			case ElementAction.DisableInstant:
				if(rElem.available) {
					StartCoroutine(TurnOffNumberAfterRotate(rElem, true));
				}
				break;
			case ElementAction.DisableAnimated:
				if(rElem.available) {
					if(animType == FieldTracker.AnimationToPlay.RegularNumber) {
						UpdateElementCounter(rElem.value);
					}
					
					StartCoroutine(TurnOffNumberAfterRotate(rElem, false, scoreAmount, animType, delay));
				}
				break;
			case ElementAction.ToggleOff:
				// Clears whichever slot holds this tile; the count is lowered first, whether or
				// not a slot matched.
				clickedElementAmount--;
				rElem.elementToggled = false; 
				SetElementUnclicked(rElem);
				if(clickedElements[0] != null && clickedElements[0].rElem == rElem) {
					clickedElements[0] = null;
				}
				else if(clickedElements[1] != null && clickedElements[1].rElem == rElem) {
					clickedElements[1] = null;
				}
				else {
					Debug.LogError("Houston problem!");
				}
				break;
			case ElementAction.ToggleOn:
				clickedElementAmount++;
				rElem.elementToggled = true;
				SetElementClicked(rElem);
				if(clickedElements[0] == null) {
					clickedElements[0] = new ElementIDPair { rElem = rElem, row = row};
				}
				else if(clickedElements[1] == null) {
					clickedElements[1] = new ElementIDPair { rElem = rElem, row = row}; 
				}
				else {
					Debug.LogError("Houston problem22!");
				}
				break;
		}
	}
	
	private void SetElementClicked(RowElement rE) {
		rE.numberSprite.SetSprite("longflip_" + rE.value + "_01");
	}
	
	private void SetElementUnclicked(RowElement rE) {
		rE.numberSprite.SetSprite("inactive_" + rE.value);
	}

	/// <summary>
	/// Applies the score, then either hides the tile at once or hides it after the animation chosen
	/// by animType. The instant path is used when a tile is moved up a row.
	/// </summary>
	System.Collections.IEnumerator TurnOffNumberAfterRotate(RowElement rElem, bool doInstant, int scoreAmount = 0, AnimationToPlay animType = 0, float delay = 0)
	{
		// The multiplier is the combo count plus one, but Classic forces it to 1. With scoreAmount
		// 5 and comboCount 2, the tile adds 15.
		int currentComboLevel = comboC.comboCount + 1;
		if(GameDataContainer.Instance.nextGameType == GameDataContainer.GameType.Classic) {
			currentComboLevel = 1;
		}
		
		// Lowered before any wait, so ElementsCanBeAdded already ignores a tile that is still
		// animating.
		activeElements--;
		int additionalScore = currentComboLevel * scoreAmount;
		if(scoreAmount > 0) {
			GSC.moveIntervalScore += additionalScore;
			GSC.UpdateScoreValue(additionalScore);
		}
		
		if(!doInstant) {
			rElem.numberAnimation.enabled = true;
			rElem.animating = true;
			switch(animType) {
				case AnimationToPlay.RegularNumber:
					rElem.numberAnimation.Play("num_" + rElem.value);
					yield return new WaitForSeconds(0.5f);
					break;
				case AnimationToPlay.ExplosionSingle:
					yield return new WaitForSeconds(delay);
					rElem.numberAnimation.Play("expl_num_" + rElem.value);
					yield return new WaitForSeconds(1.0f);
					if(rElem.fgrAnimation != null) {
						rElem.fgrAnimation.Stop();
					}
					break;
				case AnimationToPlay.ExplosionNxX:
					yield return new WaitForSeconds(delay);
					rElem.numberAnimation.Play("expl_num_" + rElem.value);
					yield return new WaitForSeconds(1.0f);
					if(rElem.fgrAnimation != null) {
						rElem.fgrAnimation.Stop();
					}
					break;
				case AnimationToPlay.ExplosionLine:
					yield return new WaitForSeconds(delay);
					rElem.numberAnimation.Play("expl_num_" + rElem.value);
					yield return new WaitForSeconds(1.0f);
					if(rElem.fgrAnimation != null) {
						rElem.fgrAnimation.Stop();
					}
					break;
			}
		}
		// Reached after the animation. Clearing animating lets later checks see the tile as
		// unavailable instead of skipping it.
		rElem.numberSprite.gameObject.SetActive(false);
		rElem.animating = false;
		rElem.available = false;
		if(rElem.fgrAnimation != null) {
			rElem.fgrAnimation.Stop();
			rElem.fgrAnimation = null;
		}
		// Only animated removals trigger line checks and the bonus counter check; instant moves
		// are bookkeeping and leave both alone.
		if(!doInstant) {
			checkEmptyLines = true;
			checkCombinableLines = true;
			CheckElementCounter();
		}
		
	}
	
	/// <summary>
	/// A row is empty when none of its tiles is available.
	/// </summary>
	public void CheckForEmptyLines()
	{
		for(int i = 0; i < gridElements.Count; i++) {
			// a line is empty if all elements are not available
			bool empty = gridElements[i].elems.All(t => !t.available);
			if(empty) {
				// RemoveRow matches by rowID, which equals the index here, and decrementing i
				// re-examines the row that shifted into position i.
				RemoveRow(gridElements[i].rowID);
				i--;
				checkCombinableLines = true;
				moveBgrAnimation = true;
			}
		}
		checkEmptyLines = false;
	}
	
	/// <summary>
	/// Reinitialises the target tile for the value and moves the notice overlay under the target's
	/// sprite so the overlay follows it. The source loses its reference, so the instant disable
	/// that follows does not stop the overlay.
	/// </summary>
	private void CopyOverFieldElement(RowElement newEl, RowElement oldEl) {
		Debug.Log("The value: " + oldEl.value);
		ResetRowElementForNumber(oldEl.value, newEl);
		newEl.fgrAnimation = oldEl.fgrAnimation;
		oldEl.fgrAnimation = null;
		Debug.Log("copying");
		if(newEl.fgrAnimation != null) {
			newEl.fgrAnimation.transform.parent = newEl.numberSprite.transform;
			newEl.fgrAnimation.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// firstEl is the last available column of row i, and secondEl is the end of the leading empty
	/// run in row i + 1. If firstEl is 3 and row i + 1 is empty through column 5, columns 5 to 8 of
	/// row i + 1 move up into the same columns of row i.
	/// </summary>
	public void CheckForOverlappingLines()
	{
		for(int i = 0; i < gridElements.Count - 1; i++)
		{
			// first is the last available element of this row
			int firstEl = -1;
			for(int o = 0; o < gridElements[i].elems.Count; o++) {
				if(gridElements[i].elems[o].available) {
					firstEl = o;
				}
			}
			// second is the last empty element before the first available one in the next row
			int secondEl = -1;
			for(int p = i+1, o = 0; o < gridElements[p].elems.Count; o++) {
				if(!gridElements[p].elems[o].available) {
					secondEl = o;
				}
				else {
					break;
				}
			}
			
			// check if there is overlap
			if(firstEl <= secondEl && firstEl >= 0 && secondEl >= 0) {
				//transfer numbers from the second shifted right to the first; emptying the second
				for(int k = secondEl; k < gridElements[i].elems.Count; k++) {
					// Animating tiles are left in place; copying them would lose their pending
					// disable.
					if(gridElements[i + 1].elems[k].available && !gridElements[i + 1].elems[k].animating) {
						ManipulateElement(gridElements[i], gridElements[i].elems[k], ElementAction.EnableInstant);
						gridElements[i].elems[k].value = gridElements[i + 1].elems[k].value;
						CopyOverFieldElement(gridElements[i].elems[k], gridElements[i + 1].elems[k]);
						ManipulateElement(gridElements[i + 1], gridElements[i + 1].elems[k], ElementAction.DisableInstant);
					}
					else if(!gridElements[i + 1].elems[k].parent.activeInHierarchy) {
						gridElements[i].elems[k].parent.SetActive(false);
						gridElements[i].elems[k].fgrAnimation = null;
					}
				}
				// Moving tiles out of row i + 1 may empty it.
				checkEmptyLines = true;
				
			}
		}
		checkCombinableLines = false;
	}

	/// <summary>
	/// Hides unavailable tiles at the end of the last row and sets lastRowElement just past the
	/// last available tile, so appended numbers continue right after it. Nothing happens while no
	/// tile is active.
	/// </summary>
	public void TrimFinalEmptyElements()
	{
		// remove empty numbers in last line
		if(gridElements.Count >= 0 && activeElements > 0) {
			int lastRow = gridElements.Count - 1;
			for(int k = gridElements[lastRow].elems.Count - 1; k >= 0; k--)
			{
				if(!gridElements[lastRow].elems[k].available) {
					gridElements[lastRow].elems[k].parent.SetActive(false);
				}
				else {
					lastRowElement = (k + 1);
					break;
				}
			}
		}
		
	}
	
	
	/// <summary>
	/// On mouse down, every row whose collider the ray hits receives the click. The column is
	/// computed from the world x using a fixed offset and element width, then truncated to an int.
	/// </summary>
	public void CheckIfElementClicked()
	{
		if(Input.GetMouseButtonDown(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			foreach(GridRow row in gridElements) {
				if(row.rowObject.GetComponent<Collider>().Raycast(ray, out hit, 100.0f)) {
								Vector3 m = Camera.main.ScreenToWorldPoint(Input.mousePosition);
								float xFl = ((m.x + 0.545f) / 0.1208f);
								int xI = (int)xFl;
								Debug.Log(m.x + " " + xFl + "  " + xI);
								ElementClicked(row, row.elems[xI]);
				}
			}
		}
	}
	
	/// <summary>
	/// Rotates the two hinted tiles when both hint slots are set; otherwise it rotates the plus
	/// button.
	/// </summary>
	public void EnableHints() {
		hintEnabled = true;
		if(hint[0] != null && hint[1] != null) {
			TweenRotation tR0 = hint[0].rElem.numberSprite.GetComponent<TweenRotation>();
			TweenRotation tR1 = hint[1].rElem.numberSprite.GetComponent<TweenRotation>();
			
			tR0.enabled = true;
			tR0.ResetToBeginning();
			tR0.PlayForward();
			
			tR1.enabled = true;
			tR1.ResetToBeginning();
			tR1.PlayForward();
		}
		else {
			TweenRotation tR = addElementsSprite.GetComponent<TweenRotation>();
			tR.enabled = true;
			tR.ResetToBeginning();
			tR.PlayForward();
		}
	}
	
	/// <summary>
	/// Stops the tweens and restores rotation. The hint slots are cleared only in the pair branch.
	/// </summary>
	public void DisableHints() {
		hintEnabled = false;
		if(hint[0] != null && hint[1] != null) {
			TweenRotation tR0 = hint[0].rElem.numberSprite.GetComponent<TweenRotation>();
			TweenRotation tR1 = hint[1].rElem.numberSprite.GetComponent<TweenRotation>();
		
			tR0.enabled = false;
			tR1.enabled = false;
			
			hint[0].rElem.numberSprite.transform.localRotation = Quaternion.identity;
			hint[1].rElem.numberSprite.transform.localRotation = Quaternion.identity;
			hint[0] = null;
			hint[1] = null;
		}
		else {
			TweenRotation tR = addElementsSprite.GetComponent<TweenRotation>();
			tR.enabled = false;
			tR.transform.localRotation = Quaternion.identity;
		}
	}
	
	public bool hintEnabled = false;
	
	public ElementIDPair[] hint = new ElementIDPair[2];
	/// <summary>
	/// Brute-force search in which the second tile starts from the first tile's row, and the first
	/// good pair found stops every loop. If no pair exists, both entries stay null.
	/// </summary>
	public ElementIDPair[] FindValidMove()
	{
		bool found = false;
		ElementIDPair[] el = new ElementIDPair[2];

		for(int i = 0; i < gridElements.Count && !found; i++) {
			for(int j = 0; j < gridElements[i].elems.Count && !found; j++) {
				for(int k = i; k < gridElements.Count && !found; k++) {
					for(int l = 0; l < gridElements[i].elems.Count && !found; l++) {
						// Lookup errors are logged and the search continues with the next
						// candidate.
						try {
							if(AreElementsGoodPair(gridElements[i], gridElements[i].elems[j], gridElements[k], gridElements[k].elems[l])) {
								el[0] = new ElementIDPair { rElem = gridElements[i].elems[j], row = gridElements[i]};
								el[1] = new ElementIDPair { rElem = gridElements[k].elems[l], row = gridElements[k]};
								found = true;
							}
						} catch(Exception e) {
							Debug.LogError("Failed FieldTracker FindValidMove:" + e.ToString());
						}
					}				
				}
			}
		}
		
		return el;
	}

	/// <summary>
	/// First orders the two tiles by row, then by column, so frE comes earlier in reading order.
	/// Values match when they are equal or add up to ten, such as 3 and 7, and both tiles must be
	/// available and not animating.
	/// </summary>
	private bool AreElementsGoodPair(GridRow fR, RowElement frE, GridRow sR, RowElement srE)
	{
		if (fR.rowID > sR.rowID)
		{
			Swap (ref fR, ref sR);
			Swap (ref frE, ref srE);
		}
		else if (fR.rowID == sR.rowID && frE.rowElemId > srE.rowElemId) {
			Swap (ref fR, ref sR);
			Swap (ref frE, ref srE);
		}

		bool found = false;
		if(frE.value == srE.value || frE.value + srE.value == 10) {
			if(frE.available && srE.available && !frE.animating && !srE.animating) {
				// Same column: walks down from the first row and succeeds on reaching the second
				// row with no available tile in between in that column. Pairing a tile with itself
				// never succeeds, because only later rows are searched.
				if(frE.rowElemId == srE.rowElemId) {
					bool foundBetween = false;
					for(int ind = 0; ind < gridElements.Count && !foundBetween; ind++)
					{
						if(gridElements[ind] == fR) {
							int nInd = ind + 1;
							while(nInd < gridElements.Count && !foundBetween)
							{
								if(gridElements[nInd] == sR) {
									found = true;
									foundBetween = true;
									break;
								}
								if(gridElements[nInd].elems[frE.rowElemId].available) {
									found = false;
									foundBetween = true;
								}
								nInd++;
							}
						}
					}
				}
				else {
					// Different columns: scans in reading order from the first tile's row and
					// fails on any available tile between frE and srE. Row ends wrap, so column 8
					// of one row and column 0 of the next are adjacent.
					bool foundFirst = false, foundSecond = false, rowBflag = false;
					found = true;
					for(int ind = 0; ind < gridElements.Count && !foundFirst; ind++) {
						if(gridElements[ind] == fR) {
							rowBflag = true;
						}
						for(int i3 = 0; i3 < gridElements[ind].elems.Count && !foundFirst && rowBflag; i3++) {
							if(foundSecond) {
								if(gridElements[ind].elems[i3] == srE) {
									foundFirst = true;
									break;
								}
								if(gridElements[ind].elems[i3].available) {
									found = false;
									foundFirst = true;
									break;
								}
							}
							else if(gridElements[ind].elems[i3] == frE) {
								foundSecond = true;
							}
						}
					}
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Runs only when both selection slots are filled.
	/// </summary>
	private void CheckForElementPairs()
	{
		GridRow[] rowObjs = { clickedElements[0].row, clickedElements[1].row };
		RowElement[] rowElems = { clickedElements[0].rElem, clickedElements[1].rElem };
		bool found = AreElementsGoodPair(rowObjs[0], rowElems[0], rowObjs[1], rowElems[1]);

		
		if(!found) {
			ManipulateElement(rowObjs[0], rowElems[0], ElementAction.ToggleOff);
			ManipulateElement(rowObjs[1], rowElems[1], ElementAction.ToggleOff);
			AudioStuff.PlaySoundWrongMove();
		}
		else {
			int moveScore = 0;
			// Equal values score 5 and values adding to ten score 10. Because the equality test
			// comes first, 5 and 5 score 5. A notice overlay on either tile doubles the score.
			if(rowElems[0].value == rowElems[1].value) {
				moveScore += 5;
				if(rowElems[0].fgrAnimation != null || rowElems[1].fgrAnimation != null) {
					moveScore *= 2;
				}
				AudioStuff.PlaySoundElementClick();
			}
			else {
				moveScore += 10;
				if(rowElems[0].fgrAnimation != null || rowElems[1].fgrAnimation != null) {
					moveScore *= 2;
				}
				AudioStuff.PlaySoundElementClickEnhanced();
			}

			// Toggling off restores the inactive sprites and empties the slots before the tiles
			// are disabled.
			ManipulateElement(rowObjs[0], rowElems[0], ElementAction.ToggleOff);
			ManipulateElement(rowObjs[1], rowElems[1], ElementAction.ToggleOff);

			// The score is split between the two tiles: 5 becomes 2 and 3, and 10 becomes 5 and 5.
			// The coroutine then multiplies each share by the combo level.
			int eScore0 = (int)Math.Floor(moveScore/2.0f);
			int eScore1 = (int)Math.Ceiling(moveScore/2.0f);
			
			ManipulateElement(rowObjs[0], rowElems[0], ElementAction.DisableAnimated, eScore0);
			ManipulateElement(rowObjs[1], rowElems[1], ElementAction.DisableAnimated, eScore1);

			checkEmptyLines = true;			
			checkCombinableLines = true;
			
			moveDoneBeforeElementCopy = true;
			GSC.MakeMove();
			GSC.lastMoveTime = Time.time;
			DisableHints();
			if(Singleton<GameDataContainer>.Instance.nextGameType == GameDataContainer.GameType.Endless) {
				// The combo indicator is placed at the midpoint of the two sprites.
				comboC.IncreaseCombo(((rowElems[0].numberSprite.transform.position + rowElems[1].numberSprite.transform.position) / 2));
			}
		}
	}
	
	/// <summary>
	/// Deselects whichever slots are filled.
	/// </summary>
	public void ToggleClickedElements()
	{
		if(clickedElementAmount > 0) {
			if(clickedElements[0] != null) {
				ManipulateElement(clickedElements[0].row, clickedElements[0].rElem, ElementAction.ToggleOff);
			}
			if(clickedElements[1] != null) {
				ManipulateElement(clickedElements[1].row, clickedElements[1].rElem, ElementAction.ToggleOff);
			}
		}
	}

	/// <summary>
	/// Handles a click in one of three ways. The plus tile copies numbers. An active power disables
	/// an area around the clicked tile when stock remains and is toggled off either way. Otherwise
	/// the tile is selected or deselected, and a second selection triggers the pair check.
	/// </summary>
	public void ElementClicked(GridRow row, RowElement rElem)
	{
		if(!clickHappened) {	// prevent many touches simultaniously
			if(!rElem.available || rElem.animating) {
				return;
			}
			AudioStuff.PlaySoundButtonClickGame();
			clickHappened = true;
			if(rElem.isAddElementsButton) {
				BeAddUnusedElements();
			}
			else {
				if(GSC.powerEnabled) {
					switch(GSC.powerID) {
						case 0:
							if(GDC.GetPowerAmount(GameDataContainer.GamePower.SingleBomb) > 0) {
								// The single bomb uses zero extents, so only the clicked tile is
								// disabled.
								DisableElementsInArea(rElem.rowElemId, row.rowID, 0, 0, FieldTracker.AnimationToPlay.ExplosionSingle);									
								GDC.UsePower(GameDataContainer.GamePower.SingleBomb);
								AudioStuff.PlaySoundExplosion_1();
							}
							else {
								Debug.Log("Buy more 0!");
							}
							GSC.TogglePower(0);
							break;
						case 1:
							if(GDC.GetPowerAmount(GameDataContainer.GamePower.LineBomb) > 0) {
								DisableElementsInArea(rElem.rowElemId, row.rowID, elementsInRow, 0, FieldTracker.AnimationToPlay.ExplosionLine);
								GDC.UsePower(GameDataContainer.GamePower.LineBomb);
								AudioStuff.PlaySoundExplosion_2();
							}
							else {
								Debug.Log("Buy more 1!");
							}
							GSC.TogglePower(1);
							break;
						case 2:
							if(GDC.GetPowerAmount(GameDataContainer.GamePower.SquareBomb_3x3) > 0) {
								// Extents of 1 give a 3x3 block centred on the click, clipped at
								// the edges.
								DisableElementsInArea(rElem.rowElemId, row.rowID, 1, 1, FieldTracker.AnimationToPlay.ExplosionNxX);
								GDC.UsePower(GameDataContainer.GamePower.SquareBomb_3x3);
								AudioStuff.PlaySoundExplosion_3();
							}
							else {
								Debug.Log("Buy more 2!");
							}
							GSC.TogglePower(2);							
							break;
						default:
							Debug.LogError("FFAIL POWER");
							break;
					}
					checkEmptyLines = true;
					checkCombinableLines = true;
					GSC.MakeMove();
				}
				else if(rElem.available) {
					if(!rElem.elementToggled) {	
				        if(clickedElementAmount < 2) {
							ManipulateElement(row, rElem, ElementAction.ToggleOn);
							if(clickedElementAmount == 2) {
								CheckForElementPairs();
							}
						}
					}
					else {
					 	ManipulateElement(row, rElem, ElementAction.ToggleOff);
					}
				}
			}
		}
	}

	private static void Swap<T>(ref T lhs, ref T rhs)
	{
	    T temp;
	    temp = lhs;
	    lhs = rhs;
	    rhs = temp;
	}
	
	/// <summary>
	/// First checks whether copies of all active tiles fit in the free slots of the last row.
	/// Otherwise the overflow is rounded up to whole rows: with 5 rows, lastRowElement 4 and 30
	/// active tiles, 5 fit, 25 remain, ceil(25/9) is 3, and 8 is within the cap.
	/// </summary>
	public bool ElementsCanBeAdded() {
		int rows = gridElements.Count;
		if(rows > maxLegalRows || !moveDoneBeforeElementCopy) {
			return false;
		}
		int el = elementsInRow - lastRowElement;
		if(el >= activeElements) {
			return true;
		}
		int remainingEl = activeElements - el;
		float divided = (float)remainingEl / elementsInRow;
		if((rows + Mathf.Ceil(divided)) <= maxLegalRows) {
			return true;
		}
		return false;
	}
	
	public void BeAddUnusedElements()
	{
		// Ignored while the game is paused.
		if (!GSC.gamePaused && ElementsCanBeAdded()) {
			AudioStuff.PlaySoundButtonClickGame();
			AddUnusedNumbers();
			theGrid.Reposition();
			moveDoneBeforeElementCopy = false;
			GSC.lastMoveTime = Time.time;
			DisableHints();
		}
	}
	
	/// <summary>
	/// Moves overlays back onto their number sprites after rows have shifted.
	/// </summary>
	private void UpdateBackgroundAnimations(int startingRow) {
		for(int i = startingRow; i < gridElements.Count; i++) {
			foreach(RowElement rE in gridElements[i].elems) {
				if(rE.fgrAnimation != null) {
					rE.fgrAnimation.transform.position = rE.numberSprite.transform.position;
				}
			}
		}
		moveBgrAnimation = false;
	}
	
	/// <summary>
	/// Hides the row and renumbers every following row so rowID keeps matching the index, naming
	/// each row with four digits such as "0003". Only the first matching row is removed.
	/// </summary>
	private void RemoveRow(int rowID) {
		bool reposition = false;
		for(int i = 0; i < gridElements.Count; i++) {
			if (gridElements [i].rowID == rowID) {
				unusedGridElements.Add (gridElements [i]);
				gridElements [i].parent.gameObject.SetActive (false);
				gridElements.RemoveAt (i);
				lastRow--;
				for (int j = i; j < gridElements.Count; j++) {
					gridElements [j].rowID = j;
					gridElements [j].rowObject.name = j.ToString ("0000");
				}
				reposition = true;
				theGrid.Reposition ();
				break;
			}
		}
		if(reposition) {
			moveBgrAnimation = true;
		}
	}
	
	public void AddUnusedNumbers() {
		try {
			// The cursor is snapshotted because AddNewNumber advances it; without the snapshot,
			// the loop would also copy the numbers it has just added.
			int tempLastRow = lastRow;
			int tempLastEl = lastRowElement;
			for(int i = 0; i <= tempLastRow; i++) {
				for(int j = 0; j < gridElements[i].elems.Count; j++) {
					// In the old last row, copying stops at the old cursor.
					if(i == tempLastRow && j >= tempLastEl) break;
					if(gridElements[i].elems[j].available)
						AddNewNumber(gridElements[i].elems[j].value);
				}
			}
		}
		catch(Exception e) {
			Debug.LogError(e.ToString());
			throw;
		}
	}
	
	public void GenerateInitialNumbers() {
		foreach(int i in initialDigits) {
			AddNewNumber(i);
		}
	}
	
	/// <summary>
	/// Makes the tile visible and available with its inactive sprite, and resets the number
	/// animation to its first frame with the animator disabled. activeElements is left to the
	/// callers.
	/// </summary>
	private void ResetRowElementForNumber(int num, RowElement rElem) {
		rElem.value = num;
		rElem.parent.SetActive(true);
		rElem.available = true;
		rElem.numberSprite.gameObject.SetActive(true);
		rElem.numberAnimation.enabled = false;
		rElem.numberAnimation.Play("num_" + num.ToString("0"));
		rElem.numberAnimation.StopAndResetFrame();
		rElem.numberSprite.SetSprite("inactive_" + num.ToString("0"));
	}
	
	private void AddNewNumber(int num) {
		// A cursor of 9 means the row is full, so a fresh row is created and shown.
		if(lastRowElement >= elementsInRow) {	// end of line reached -> in that case need a new row
			AddNewRow();
			lastRowElement = 0;
			gridElements[lastRow].parent.gameObject.SetActive(true);
			theGrid.Reposition();	
		}
		// The post-increment writes into the current slot, then advances the cursor.
		RowElement rElem = gridElements[lastRow].elems[lastRowElement++];
		ResetRowElementForNumber(num, rElem);
		gridElements[lastRow].parent.Reposition();
		activeElements++;
	}
	
	/// <summary>
	/// Appends a row whose rowID equals its new index. The row and all nine tiles start inactive,
	/// and AddNewNumber activates them as they are filled.
	/// </summary>
	private void AddNewRow() 
	{
		GridRow row = new GridRow();
		gridElements.Add(row);
		row.rowID = ++lastRow;
		GameObject rObj = Instantiate (rowPrefab) as GameObject;
		Transform rObjT = rObj.transform;
		rObjT.parent = theGrid.transform;
		rObjT.localPosition = Vector3.zero;
		rObjT.localScale = Vector3.one;
		rObj.name = row.rowID.ToString ("0000");		
		row.parent = rObj.GetComponent<UIGrid>();
		row.rowObject = rObj;
		rObj.SetActive (false);
		
		for(int j = 0; j < elementsInRow; j++) {
			// -- creating new element --			
			GameObject iObj = Instantiate(rowElementPrefab) as GameObject;
			Transform iObjT = iObj.transform;
			RowElementGlue rEG = iObj.GetComponent<RowElementGlue>();
			
			RowElement rElem = new RowElement {
				parent = iObj,
				numberSprite = rEG.numberSprite,
				numberAnimation = rEG.numberAnimation,
				rowElemId = j
			};
			
			// Logs when the tile prefab's NumberSprite child has no sprite animator.
			if (iObjT.FindChild("NumberSprite").GetComponent<tk2dSpriteAnimator>() == null)
			{
				Debug.LogError ("FAIL");	
			}
			row.elems.Add(rElem);
			iObj.SetActive(false);
			iObjT.parent = rObjT;
			iObjT.localPosition = Vector3.zero;
			iObjT.localScale = Vector3.one;
		}
	}
}
