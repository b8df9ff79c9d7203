/*
 * Runs the single-player board screen: it creates the preset blocks, turns touches into dragging,
 * placing and rotating, and drives the scoring, popups, ads, face icons and a four-step tutorial.
 * The per-frame Update loop either steers a held block or, while sEventController.touchBlock is
 * set, only handles taps on the popup mask. Grid checks, line breaking and block building are
 * delegated to the sibling eventController. Score and counters come from interfaceData1P. After
 * each placement or rotation, breakCheck calls back into breakAnimationAfterAction, which
 * refreshes the UI and either moves the tutorial on or refills the presets and tests for game
 * over. nextBlockObjArray, nextBlockObjCopyArray and nextBlockObjActive are parallel arrays
 * indexed by preset slot and must be kept in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class eventController1P : MonoBehaviour {

	public GameObject bestScoreText;
	private int gameStatus;

	/// <summary>
	/// Preset block currently held by the finger; set on TouchPhase.Began and null when the touch
	/// missed a usable preset.
	/// </summary>
	private GameObject selectedObject;
	private GameObject selectedObjectCopy;

	/// <summary>
	/// When false, the score face and pop-up text coroutines are skipped; resetFaceIcon sets it
	/// depending on whether an animator controller exists for the chosen icon.
	/// </summary>
	public bool faceAnimation;
	public GameObject faceChangeButton;
	public GameObject faceChangeButton2;

	private eventController sEventController;
	private interfaceData1P sInterfaceData1P;

	public Scrollbar FISB;
	public Slider FISR;

	public GameObject btnSet1;
	public GameObject btnSet2;

	public bool isTutorial;
	/// <summary>
	/// Current tutorial step, 1 to 3 in practice; nextTutorial increments it and anything above 3
	/// ends the tutorial.
	/// </summary>
	private int tutorialType;
	public GameObject fadeOutMask;
	/// <summary>
	/// Times the tutorial rotate dot at (2,4) was used; it only counts once tutorialRot2 has
	/// reached 2.
	/// </summary>
	private int tutorialRot1;
	/// <summary>
	/// Times the tutorial rotate dot at (4,4) was used; step 3 unlocks the block when both counters
	/// reach 2.
	/// </summary>
	private int tutorialRot2;

	/// <summary>
	/// Last grid cell reported under the dragged block, so FieldOnHand recomputes the preview only
	/// when the finger crosses into a new cell.
	/// </summary>
	private int beforePositionX=-1;
	private int beforePositionY=-1;
	public float blockZoomSize = 0.5f;
	public int rotateAddScore = 1;

	/// <summary>
	/// Set on a Began touch while input is blocked, so that only a touch that both started and
	/// ended in that mode counts as a tap on the popup mask.
	/// </summary>
	private bool pressTrigger;
	/// <summary>
	/// Set after a drop so that a further Ended phase without a new Began cannot place the same
	/// block twice.
	/// </summary>
	private bool touchEndTrigger;
	/// <summary>
	/// Set by the popup buttons so the Ended phase of the touch that pressed the button is
	/// swallowed rather than read as a tap outside the popup.
	/// </summary>
	private bool buttonPressTrigger;
	private int pressFingerID;

	/// <summary>
	/// True for 1.5 seconds after an interstitial ad so that a stray tap cannot close the game over
	/// popup through the mask.
	/// </summary>
	private bool touchBlockByADS;
	private bool adView;
	/// <summary>
	/// Whether the game over popup offers a rewarded ad; decided from network reachability in
	/// refreshAll and checked again in viewRewardedAd.
	/// </summary>
	private bool rewardedADActive;

	/// <summary>
	/// Visible preset blocks per slot; a null entry means that slot's block has been placed, and
	/// all slots null triggers a refill.
	/// </summary>
	private GameObject[] nextBlockObjArray = new GameObject[interfaceData1P.nextBlockArraySize];
	/// <summary>
	/// Hidden copy per slot, shown as a ghost at the snapped grid position while dragging.
	/// </summary>
	private GameObject[] nextBlockObjCopyArray = new GameObject[interfaceData1P.nextBlockArraySize];
	/// <summary>
	/// Whether each slot's block fits somewhere on the field; getClickedObj refuses to pick up a
	/// slot that is false.
	/// </summary>
	private bool[] nextBlockObjActive = new bool[interfaceData1P.nextBlockArraySize];


	// Use this for initialization
	void Start () {

		// Only touch 0 is read in Update, so multitouch is turned off to keep a second finger from
		// being treated as the first.
		Input.multiTouchEnabled = false;

		// Both components must be fetched before interfaceStart and the tutorial setup, which use
		// them straight away.
		sEventController = this.GetComponent<eventController>();
		sInterfaceData1P = this.GetComponent<interfaceData1P>();

		adController.instance.ADInitialize ();
		adController.instance.gameField = this.gameObject;

		// gameReady runs before interfaceStart, which then calls gameStart and builds the first
		// interface state.
		sEventController.gameReady (1);

		interfaceStart ();

		// Scrollbar starts at the top; scrollSynchro1 and scrollSynchro2 then keep the slider
		// matched to it.
		FISB.value = 0;
		if (isTutorial) {
			setTurorialField (1);
		} else {
			resetFaceIcon ();	
		}
	}
		
	/// <summary>
	/// Builds one tutorial board: each step fills the grid with a fixed pattern, gives slot 1 a
	/// fixed block type and points the hint at a fixed cell. Cells get -2 outside the pattern, 0
	/// for the gap to fill, and Random.Range(1, 6), a colour from 1 to 5, elsewhere. For example,
	/// step 1 fills rows 2 to 5 except column 3, so the vertical block of type 7 fits at the hint
	/// cell (3,3).
	/// </summary>
	private void setTurorialField(int stage){
		int blockIdx;
		int blockType = 1;
		int hintX = 0;
		int hintY = 0;
		Vector3 blockPos;

		tutorialType = stage;

		// gameStart runs before any setFieldData call so that the field it prepares is then filled
		// by the pattern below.
		sEventController.gameStart ();

		switch (stage) {
		case 1:
			for (int gameY = 0; gameY < fieldData.defaultIdxY; gameY++) {
				for (int gameX = 0; gameX < fieldData.defaultIdxX; gameX++) {
					if (gameY >= 2 && gameY < 6) {
						if (gameX != 3) {
							sEventController.setFieldData (gameX, gameY, Random.Range (1, 6));
						} else {
							sEventController.setFieldData (gameX, gameY, 0);
						}
					} else {
						sEventController.setFieldData (gameX, gameY, -2);
					}
				}
			}
			blockIdx = 1;
			blockType = 7;
			hintX = 3;
			hintY = 3;
			blockPos = this.transform.TransformDirection (sEventController.newBlockPos [blockIdx].transform.position);
			nextBlockObjArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, false);
			nextBlockObjArray [blockIdx].transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
			nextBlockObjCopyArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, true);
			nextBlockObjCopyArray [blockIdx].SetActive (false);
			nextBlockObjActive [blockIdx] = true;
			break;
		case 2:
			for (int gameY = 0; gameY < fieldData.defaultIdxY; gameY++) {
				for (int gameX = 0; gameX < fieldData.defaultIdxX; gameX++) {
					// Step 2 fills row 4 and column 3, but leaves the 3x3 area of columns 2 to 4
					// and rows 3 to 5 empty, which is where block type 8 must go.
					if (gameY == 4 || gameX==3) {
						if(gameX < 2 || gameX > 4 || gameY < 3 || gameY > 5)
							sEventController.setFieldData (gameX, gameY, Random.Range (1, 6));
					} else {
						sEventController.setFieldData (gameX, gameY, -2);
					}
				}
			}
			blockIdx = 1;
			blockType = 8;
			hintX = 3;
			hintY = 4;
			blockPos = this.transform.TransformDirection (sEventController.newBlockPos [blockIdx].transform.position);
			nextBlockObjArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, false);
			nextBlockObjArray [blockIdx].transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
			nextBlockObjCopyArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, true);
			nextBlockObjCopyArray [blockIdx].SetActive (false);
			nextBlockObjActive [blockIdx] = true;
			break;
		case 3:
			for (int gameY = 0; gameY < fieldData.defaultIdxY; gameY++) {
				for (int gameX = 0; gameX < fieldData.defaultIdxX; gameX++) {
					// Step 3 fills rows 4 and 5 but leaves columns 2 and 5 empty in both rows, so
					// the player has to rotate before the type 4 block fits.
					if (gameY >= 4 && gameY < 6) {
						if ((gameY==4 && (gameX == 2 || gameX == 5)) || (gameY==5 && (gameX == 2 || gameX == 5))) {
							sEventController.setFieldData (gameX, gameY, 0);
						} else {
							sEventController.setFieldData (gameX, gameY, Random.Range (1, 6));
						}
					} else {
						sEventController.setFieldData (gameX, gameY, -2);
					}
				}
			}
			blockIdx = 1;
			blockType = 4;
			hintX = 3;
			hintY = 4;
			blockPos = this.transform.TransformDirection (sEventController.newBlockPos [blockIdx].transform.position);
			nextBlockObjArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, false);
			nextBlockObjArray [blockIdx].transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
			nextBlockObjCopyArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, true);
			nextBlockObjCopyArray [blockIdx].SetActive (false);
			// In step 3 the block starts greyed (colour -2) and inactive; rotateAfterFunction
			// turns it back on after both tutorial rotations have been done twice.
			notMoveAction (true, 1);
			nextBlockObjActive [blockIdx] = false;
			break;
		case 4:
			for (int gameY = 0; gameY < fieldData.defaultIdxY; gameY++) {
				for (int gameX = 0; gameX < fieldData.defaultIdxX; gameX++) {
					// Step 4 fills row 5 and column 4 outside the 3x3 area of columns 2 to 4 and
					// rows 3 to 5; unlike the other steps, no cell is set to -2 here.
					if (gameY == 5 || gameX==4) {
						if(gameX < 2 || gameX > 4 || gameY < 3 || gameY > 5)
							sEventController.setFieldData (gameX, gameY, Random.Range (1, 6));
					}
				}
			}
			blockIdx = 1;
			blockType = 9;
			hintX = 3;
			hintY = 4;
			blockPos = this.transform.TransformDirection (sEventController.newBlockPos [blockIdx].transform.position);
			nextBlockObjArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, false);
			nextBlockObjArray [blockIdx].transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
			nextBlockObjCopyArray [blockIdx] = sEventController.makeBlock (blockPos, blockType, blockIdx, true);
			nextBlockObjCopyArray [blockIdx].SetActive (false);
			nextBlockObjActive [blockIdx] = true;
			break;
		}
		StartCoroutine (fingerAniSetting());
		// Only step 3 uses rotation, so only there are the rotate stars computed; the other steps
		// switch them all off after the hint is shown.
		if (stage == 3) {
			sEventController.rotateStarCheck();
		}
		sEventController.refreshField ();
		sEventController.showHint (true, hintX, hintY, blockType, false);
		if (stage == 3) {
			sEventController.helpShadow.SetActive (false);
		} else {
			sEventController.rotateStarAllOff ();
		}
	}

	/// <summary>
	/// Points the finger animator at the current step: steps 1 and 2 play a drag motion, and step 3
	/// shows a tap on dot 1 until tutorialRot2 reaches 2, then on dot 2 until tutorialRot1 reaches
	/// 2, then the drag. The stay flag is held for 0.1 s and then cleared, giving the animator a
	/// short pulse.
	/// </summary>
	private IEnumerator fingerAniSetting(){
		GameObject finger = GameObject.Find ("finger");
		Animator fingerAni = finger.GetComponent <Animator>();
		fingerAni.SetBool("stay",true);
		fingerAni.SetInteger("sceneType",tutorialType);
		if (tutorialType < 3) {
			fingerAni.SetBool("move",true);	
		}else{
			fingerAni.SetBool("move",false);
			if (tutorialRot2 < 2) {
				fingerAni.SetInteger("touchType",1);
			} else if(tutorialRot1 < 2){
				fingerAni.SetInteger("touchType",2);
			}else{
				fingerAni.SetBool("move",true);
			}
		}
		yield return new WaitForSeconds(0.1f);
		fingerAni.SetBool("stay",false);
	}
	
	/// <summary>
	/// Starts a round: resets the game state, shows the stored best score and then refreshAll,
	/// which also creates new preset blocks outside the tutorial because every slot is empty at
	/// this point.
	/// </summary>
	private void interfaceStart(){

		sEventController.gameStart ();

		GameObject gameCanvas = GameObject.Find ("gameCanvas");
		int bestScore = sInterfaceData1P.getBestScore ();
		GameObject bestNumber = gameCanvas.transform.FindChild ("bestNumber").gameObject;
		Text bestNumberT = bestNumber.GetComponent<Text> ();
		bestNumberT.text = bestScore.ToString ();

		sInterfaceData1P.gameStart ();
		refreshAll ();

	}

	// Update is called once per frame
	void Update () {

		// Back key: opens the pause popup when nothing blocks input, otherwise closes whichever
		// popup is open; it is ignored in the tutorial.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isTutorial) {
				if (!sInterfaceData1P.isShowPopup () && !sEventController.touchBlock) {
					showPausePopup ();			
				} else {
					if (sInterfaceData1P.isShowFaceIconPopup ()) {
						hideFaceIconPopup ();
					}
					if (sInterfaceData1P.isShowPausePopup ()) {
						hidePausePopup ();
					}
				}
			}
		}
		// While input is blocked by a popup, only a complete tap counts, and it is passed to
		// getClickedObj just to test for a mask tap outside the popup.
		if (sEventController.touchBlock) {
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch (0);
				if (touch.phase == TouchPhase.Began) {
					pressTrigger = true;
				} else if (touch.phase == TouchPhase.Ended) {
					if (pressTrigger && !buttonPressTrigger) {
						Vector3 touchPosition = touch.position;
						getClickedObj (touchPosition);
						pressTrigger = false;
					}else{
						buttonPressTrigger = false;
					}
				}
			}
		}

		else{
			// Normal play: Began picks up a preset, Moved or Stationary drags it while the same
			// finger holds, and Ended tries to place it.
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch (0);
				Vector3 touchPosition = touch.position;
				if (touch.phase == TouchPhase.Began) {
                    selectedObject = getClickedObj(touchPosition);
                    blockSelectAction (touch, touchPosition);
                    touchEndTrigger = false;
				} else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					if (selectedObject != null && pressFingerID == touch.fingerId) {
						FieldOnHand (selectedObject,touchPosition);		
					}
				} else if (touch.phase == TouchPhase.Ended) {
					blockSetAction (selectedObject,touchPosition);
					touchEndTrigger = true;
				}
			}
		}
	}

	/// <summary>
	/// Runs on pickup: it records the finger ID, lifts the block by addYPosition so it sits off the
	/// fingertip, scales it from blockZoomSize up to full size and hides the help shadow.
	/// </summary>
	private void blockSelectAction (Touch touch, Vector3 interfacePosition)
	{
		if (selectedObject != null) {
			pressFingerID = touch.fingerId;	
			soundController.instance.playTouchSE ();
			interfacePosition = sEventController.addYPosition (selectedObject, interfacePosition, true);
			selectedObject.transform.position = sEventController.getTouchworldPosition (interfacePosition);
			selectedObject.transform.localScale = new Vector3 (1, 1, 1);
			if (sEventController.helpShadow != null) {
				sEventController.helpShadow.SetActive (false);
			}
		}	
	}

	/// <summary>
	/// Tests what lies under a touch using a circle of radius sEventController.LD on its layer
	/// mask. While input is blocked, it only closes all popups on a mask tap outside the active
	/// popup, and not while an ad lock is on or the game over popup is showing. Otherwise it
	/// returns a usable preset block or starts a rotation; the return value is null in every case
	/// except a usable preset.
	/// </summary>
	private GameObject getClickedObj(Vector3 touchPosition){	
		Vector3 worldPosition = sEventController.getTouchworldPosition (touchPosition);
		GameObject resultObj = null;
		Collider2D hit2D = Physics2D.OverlapCircle (worldPosition, sEventController.LD, sEventController.layerMask);
		if (hit2D != null) {
			if (sEventController.touchBlock) {
				if (hit2D.tag == "popupMask" && sInterfaceData1P.isShowPopup () && !touchBlockByADS && !sInterfaceData1P.isShowGameoverPopup()) {
					if (isPopupOutTouch (worldPosition)) {
						sInterfaceData1P.hideAllPopup ();
						sEventController.touchBlock = false;
						Debug.Log ("closeAllPopup");
					}					
				}								
			} else if (hit2D.tag == "presetBlock") {
				// Slot index is the single character after "newBlock" in the collider name, e.g.
				// "newBlock17" gives slot 1.
				int nextBlockidx = int.Parse (hit2D.name.Substring ("newBlock".Length, 1));
				if (nextBlockObjActive [nextBlockidx]) {
			    	resultObj = hit2D.gameObject;
				} else {
					Debug.Log ("움직일 수 없는 블럭");
				}
			} else if (hit2D.tag == "rotateButton") {
				// Rotations use up the rotate counter, so a button does nothing once the counter
				// is 0.
				if (sInterfaceData1P.getRotateCount () > 0) {
					bool nextProcess = true;
					if (isTutorial) {
						// Button name and row name carry half the dot coordinates; doubling gives
						// the grid position, e.g. rotateButton2 in RTDotRow2 becomes (4,4).
						int rotDotPosX = int.Parse (hit2D.name.Substring ("rotateButton".Length));
						int rotDotPosY = int.Parse (hit2D.transform.parent.name.Substring ("RTDotRow".Length));
						rotDotPosX *= 2;
						rotDotPosY *= 2;
						// In the tutorial, dot (2,4) is refused until dot (4,4) has been used
						// twice, which forces the rotations into the order the finger hint shows.
						if (rotDotPosX == 2 && rotDotPosY == 4) {
							if (tutorialRot2 >= 2) {
								tutorialRot1++;
							} else {
								nextProcess = false;
							}
						}
						if (rotDotPosX == 4 && rotDotPosY == 4) {
							tutorialRot2++;
						}
					}
					if (nextProcess) {
						sEventController.blockRotateAction (hit2D, rotateAfterFunction, null);
					}
				}
			} 
		}
		return resultObj;
	}
	
	/// <summary>
	/// Callback from blockRotateAction once a rotation finishes: it takes one rotation and, outside
	/// the tutorial, adds rotateAddScore and then checks the rotated spot for line breaks.
	/// </summary>
	private void rotateAfterFunction(int rotDotPosX,int rotDotPosY){
		sInterfaceData1P.addRotateCount (-1);
		if (!isTutorial) {
			sInterfaceData1P.addScore (rotateAddScore);
		}
		checkAndPlayFaceAnimation ();
		refreshInterface ();
		sEventController.refreshField ();

		if (isTutorial ) {
			//회전체크용
			if(tutorialType==3){
				GameObject finger = GameObject.Find ("finger");
				Animator fingerAni = finger.GetComponent <Animator>();
				// Same finger selection as fingerAniSetting, so the hint moves on to the next dot
				// as soon as each counter reaches 2.
				if (tutorialRot2 < 2) {
					fingerAni.SetInteger("touchType",1);
				} else if(tutorialRot1 < 2){
					fingerAni.SetInteger("touchType",2);
				}else{
					fingerAni.SetBool("move",true);
				}
				// A dot that has been used twice is hidden so it cannot be pressed again.
				if(tutorialRot1 >= 2){
					GameObject ts2 = GameObject.Find ("RTDotRow2");
					Transform rot2 = ts2.transform.FindChild ("rotateButton1");
					rot2.gameObject.SetActive (false);
				}
				if(tutorialRot2 >= 2){
					GameObject ts2 = GameObject.Find ("RTDotRow2");
					Transform rot2 = ts2.transform.FindChild ("rotateButton2");
					rot2.gameObject.SetActive (false);
				}
				if(tutorialRot1 >= 2 && tutorialRot2 >=2){
					sEventController.helpShadow.SetActive(true);
					nextBlockObjActive [1] = true;
					notMoveAction(false,1);
				}
			}
		} else {
			// The lifetime count is read before it is incremented, so each achievement receives
			// one increment per rotation while the stored count is at or below its threshold. For
			// example, Aries gets increments at counts 0 to 10 (11 rotations), and Pisces keeps
			// receiving them up to count 2240.
			int totalRotateCount = PlayerPrefs.GetInt("totalRotateCount",0);
			if(totalRotateCount<=2240){incrementAchievement ("Pisces");}
			if(totalRotateCount<=1920){incrementAchievement ("Aquarius");}
			if(totalRotateCount<=1600){incrementAchievement ("Capricorn");}
			if(totalRotateCount<=1280){incrementAchievement ("Sagittarius");}
			if(totalRotateCount<=960){incrementAchievement ("Scorpio");}
			if(totalRotateCount<=640){incrementAchievement ("Libra");}
			if(totalRotateCount<=320){incrementAchievement ("Virgo");}
			if(totalRotateCount<=160){incrementAchievement ("Leo");}
			if(totalRotateCount<=80){incrementAchievement ("Cancer");}
			if(totalRotateCount<=40){incrementAchievement ("Gemini");}
			if(totalRotateCount<=20){incrementAchievement ("Taurus");}
			if(totalRotateCount<=10){incrementAchievement ("Aries");}
			totalRotateCount++;
			PlayerPrefs.SetInt("totalRotateCount",totalRotateCount);

			int[] breakCheckArray = new int[2];
			// A rotation is checked for breaks at the rotated dot with the rotate flag set; the
			// result arrives in breakAnimationAfterAction.
			sEventController.breakCheck (ref breakCheckArray, rotDotPosX, rotDotPosY, true,null,breakAnimationAfterAction,1,false);
		}
	}

	private void incrementAchievement(string achievementName){
		googlePlay.instance.incrementAchievementByName(achievementName);
	}

	/// <summary>
	/// Drag step: it moves the held block under the lifted finger and updates the ghost and break
	/// preview only when the grid cell under the finger changes. If the position is valid, the
	/// slot's hidden copy is shown snapped to the verified cell and the lines that would break are
	/// highlighted; if not, the copy is hidden.
	/// </summary>
	private void FieldOnHand(GameObject selectedObject, Vector2 interfacePosition){
		if (selectedObject != null) {
			interfacePosition = sEventController.addYPosition (selectedObject, interfacePosition, true);
			selectedObject.transform.position = sEventController.getTouchworldPosition (interfacePosition);
			int[] fingerPos = new int[2];
			// Block type is everything after the first nine characters of the name, e.g.
			// "newBlock17" gives type 7.
			int typeValue = int.Parse(selectedObject.name.Substring ("newBlock0".Length));
			sEventController.getBlockPosition (ref fingerPos, interfacePosition,typeValue,false);
			if (fingerPos [0] != this.beforePositionX || fingerPos [1] != this.beforePositionY) {
				this.beforePositionX = fingerPos [0];
				this.beforePositionY = fingerPos [1];
				eventController.positionCheckValue positionCheck = sEventController.isPosiotionVerification (selectedObject, interfacePosition,false);
				// Field refresh comes before previewBreakLine, so the old preview is cleared and
				// the new one is drawn on a fresh field.
				sEventController.refreshField ();
				if (positionCheck.PosiotionVerification) {
					GameObject resignBlock = nextBlockObjCopyArray [positionCheck.blockIdx];
					if (!resignBlock.activeSelf) {
						resignBlock.SetActive (true);
					}
					
					fingerPos [0] = positionCheck.posx;
					fingerPos [1] = positionCheck.posy;
					resignBlock.transform.position = sEventController.getBlockPositionVector (ref fingerPos, positionCheck.blockType,false);
					
					sEventController.previewBreakLine (positionCheck.posx, positionCheck.posy, positionCheck.blockType,false);
				} else {
					GameObject newObjectCopy = nextBlockObjCopyArray [positionCheck.blockIdx];
					if (newObjectCopy.activeSelf) {
						newObjectCopy.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Drop step: when the position is valid it writes the block's cells into the field as
	/// blockType + 1, scores by block type, destroys the slot's block and its copy and runs the
	/// break check. When the position is invalid, the block goes back to its slot at preset scale
	/// and the ghost is hidden.
	/// </summary>
	private void blockSetAction(GameObject selectedObject, Vector2 interfacePosition){
		if (selectedObject != null && !touchEndTrigger) {
			soundController.instance.playTouchSE ();
			interfacePosition = sEventController.addYPosition (selectedObject, interfacePosition, true);
			
			eventController.positionCheckValue positionCheck = sEventController.isPosiotionVerification (selectedObject, interfacePosition,false);

			if (positionCheck.PosiotionVerification) {
				for (int y = 0; y < 4; y++) {
			 		for (int x = 0; x < 4; x++) {
						if (positionCheck.blockShape [y, x]) {
							// Cells are stored as blockType + 1, so field value 0 stays distinct
							// from a block of type 0.
							sEventController.setFieldData (positionCheck.posx - 1 + y, positionCheck.posy - 1 + x, positionCheck.blockType + 1);
						}
					}	
				}
				int addScore = 0;
				// Score per placed block by type, e.g. types 4 to 7 give 4 and type 9 gives 9;
				// types not listed give 0.
				switch (positionCheck.blockType) {
				case 0: addScore = 1; break;
				case 1: addScore = 2; break;
				case 2: case 3: addScore = 3; break;
				case 4: case 5: case 6: case 7: addScore = 4; break;
				case 8:addScore = 5; break;
				case 9: addScore = 9; break;
				}
				if (!isTutorial) {
					sInterfaceData1P.addScore (addScore);
				}
				checkAndPlayFaceAnimation ();
				
				GameObject.Destroy (nextBlockObjArray [positionCheck.blockIdx]);
				GameObject.Destroy (nextBlockObjCopyArray [positionCheck.blockIdx]);
				// Clearing the slot to null lets refreshNextBlock and isNotMove skip it, and
				// refill once every slot is empty.
				nextBlockObjArray [positionCheck.blockIdx] = null;
				
				
				int[] breakCheckArray = new int[2];
				sEventController.hideHint ();
				sEventController.breakCheck (ref breakCheckArray, positionCheck.posx, positionCheck.posy, false,null,breakAnimationAfterAction,addScore,false);
			} else {
				selectedObject.transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
				int nextblockidx = int.Parse (selectedObject.name.Substring ("newBlock".Length, 1));
				selectedObject.transform.position = sEventController.newBlockPos [nextblockidx].transform.position;
				nextBlockObjCopyArray [nextblockidx].SetActive (false);
				if (sEventController.helpShadow != null) {
					// In tutorial step 3 the help shadow comes back only after both rotations are
					// done, so it is not shown while the block is still locked.
					if (isTutorial) {
						if(tutorialType==3){
							if(tutorialRot1>=2 && tutorialRot2 >=2){
								sEventController.helpShadow.SetActive(true);
							}
						}else{
							sEventController.helpShadow.SetActive(true);
						}
					} else {
						sEventController.helpShadow.SetActive(true);
					}
				}
			}
			selectedObject = null;
		}		
	}
	
	/// <summary>
	/// Result of a break check: element 0 is score to add and element 1 is rotations earned. In the
	/// tutorial, any result moves on to the next step; in normal play, refreshAll refills the
	/// presets and checks for game over.
	/// </summary>
	private void breakAnimationAfterAction(ref int[] breakCheckArr){
		if (breakCheckArr [0] > 0) {
			if (!isTutorial) {
				sInterfaceData1P.addScore (breakCheckArr [0]);	
			}
			checkAndPlayFaceAnimation ();
			checkAndPlayTextAnimation (breakCheckArr [0]);
		}
		if (breakCheckArr [1] > 0) {
			sInterfaceData1P.addRotateCount (breakCheckArr [1]);
		}														
		if (isTutorial) {
			refreshInterface ();
			StartCoroutine (nextTutorial());
		} else {
			refreshAll ();
		}
	}

	/// <summary>
	/// Tutorial transition: the mask fades in for 0.5 s, the next step is built behind it, and the
	/// mask then fades out. After step 3, firstPlay is stored as 0 and the game returns to the
	/// title instead.
	/// </summary>
	IEnumerator nextTutorial(){
		if (fadeOutMask != null) {
			fadeOutMask.transform.position = Vector3.zero;
			Animator fadeOutMaskAM = fadeOutMask.GetComponent<Animator> ();
			fadeOutMaskAM.SetBool ("hideTrigger", false);
			fadeOutMask.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			tutorialType++;			
			if (tutorialType <= 3) {
				setTurorialField (tutorialType);
			}
			fadeOutMaskAM.SetBool ("hideTrigger", true);
			if(tutorialType>3){
				PlayerPrefs.SetInt("firstPlay",0);
				sEventController.backToTitle ();
			}else{
				yield return new WaitForSeconds (0.5f);
				fadeOutMask.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Touch position is in world units and the popup is treated as centred on the origin. The
	/// board size is scaled by the popup canvas scale and halved; for example, a 600x400 board at
	/// scale 0.01 gives half sizes 3 and 2, so a touch at (3.5, 0) is outside. A zero board size
	/// counts every touch as outside.
	/// </summary>
	private bool isPopupOutTouch(Vector3 touchPosition){
		bool result = false;
		Vector2 boardSize = sInterfaceData1P.getActivePopupSize ();
		if (boardSize == Vector2.zero) {
			result = true;
		} else {
			GameObject popupCanvas = GameObject.Find ("popupCanvas");
			float popupCanvasScale = popupCanvas.transform.localScale.x;
			boardSize *= popupCanvasScale;
			float xSize = boardSize.x / 2;
			float ySize = boardSize.y / 2;
			bool xcheck = touchPosition.x < xSize * -1 || touchPosition.x > xSize;
			bool ycheck = touchPosition.y < ySize * -1 || touchPosition.y > ySize;
			result = xcheck || ycheck;

		}
		return result;	
	}

	/// <summary>
	/// Maps an index from 0 to 9 to a fixed colour; any other index gives white.
	/// </summary>
	private Color getColorToIndex(int idx){
		Color returnValue = Color.white;
		switch (idx) {
		case 0:
			returnValue = Color.red;
			break;
		case 1:
			returnValue = new Color (1, 0.5f, 0f, 1);
			break;
		case 2:
			returnValue = Color.yellow;
			break;
		case 3:
			returnValue = Color.green;
			break;
		case 4:
			returnValue = Color.blue;
			break;
		case 5:
			returnValue = new Color (0.33f, 0, 0.7f, 1);
			break;
		case 6:
			returnValue = new Color (0.5f, 0f, 0.5f, 1.0f);
			break;
		case 7:
			returnValue = new Color (0, 0.5f, 0.5f, 1);
			break;
			
		case 8:
			returnValue = new Color (0, 0.7f, 0.3f, 1);
			break;
			
		case 9:
			returnValue = new Color (0.5f, 0.3f, 0.7f, 1);
			break;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Fills every preset slot with a random type from 0 to blockPresetCount - 1, with a visible
	/// block at blockZoomSize and a hidden copy. When a roll repeats the previous slot's type, the
	/// loop counter steps back and the slot is rolled again; e.g. rolls 3, 3, 5 become 3, 5, ...
	/// Only adjacent repeats are rejected.
	/// </summary>
	public void makeBlockAction(){
		int beforeBlockValue=0;
		for (int nextblock = 0; nextblock < interfaceData1P.nextBlockArraySize; nextblock++) {
			int blockType = UnityEngine.Random.Range (0, sEventController.blockPresetCount);
			if (nextblock == 0 || beforeBlockValue != blockType) {
				beforeBlockValue = blockType;
				Vector3 blockPos = this.transform.TransformDirection (sEventController.newBlockPos [nextblock].transform.position);
				nextBlockObjArray [nextblock] = sEventController.makeBlock (blockPos, blockType, nextblock, false);
				nextBlockObjArray [nextblock].transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
				nextBlockObjCopyArray [nextblock] = sEventController.makeBlock (blockPos, blockType, nextblock, true);
				nextBlockObjCopyArray [nextblock].SetActive (false);
			} else {
				nextblock--;
			}
		}
	}

	/// <summary>
	/// Writes the rotate count and score to the canvas and shrinks the score text above 9999, when
	/// it has five digits. A new best score is stored and shown straight away, and rotate stars are
	/// computed in normal play and in tutorial step 3.
	/// </summary>
	private void refreshInterface(){
		GameObject gameCanvas = GameObject.Find ("gameCanvas");

		GameObject rotateCountNumber = gameCanvas.transform.FindChild ("rotateCountText").gameObject;
		Text rotateCountNumberT = rotateCountNumber.GetComponent<Text> ();
		rotateCountNumberT.text = sInterfaceData1P.getRotateCount ().ToString ();

		GameObject scoreNumber = gameCanvas.transform.FindChild ("scoreNumber").gameObject;
		Text scoreNumberT = scoreNumber.GetComponent<Text> ();
		int score = sInterfaceData1P.getScore ();
		int bestScore = sInterfaceData1P.getBestScore ();
		scoreNumberT.text = score.ToString ();
		if (score > 9999) {
			scoreNumberT.gameObject.transform.localScale = new Vector3 (1.4f, 1.4f, 1);
		} else {
			scoreNumberT.gameObject.transform.localScale = new Vector3 (1.7f, 1.7f, 1);	
		}

		if (bestScore > 9999) {
			bestScoreText.transform.localPosition = new Vector3 (0.79f, 4.96f, 0);			
		} else {
			bestScoreText.transform.localPosition = new Vector3 (1.02f, 4.96f, 0);		
		}

		if (score > bestScore) {
			sInterfaceData1P.setBestScore (score);
			GameObject bestNumber = gameCanvas.transform.FindChild ("bestNumber").gameObject;
			Text bestNumberT = bestNumber.GetComponent<Text> ();
			bestNumberT.text = score.ToString ();
		}

		if (!isTutorial || tutorialType == 3) {
			sEventController.rotateStarCheck ();
		}
	}


	/// <summary>
	/// Refreshes the UI and field; outside the tutorial it refills empty presets and shows game
	/// over when no preset fits anywhere and no rotations are left. The rewarded ad is offered only
	/// if the device reports internet reachability.
	/// </summary>
	private void refreshAll(){
		refreshInterface ();
		sEventController.refreshField ();
			
		if (!isTutorial) {
			refreshNextBlock ();
			
			bool nextCheck = isNotMove ();
			
			if (nextCheck) {
				int rotateValue = sInterfaceData1P.getRotateCount ();
				if (rotateValue <= 0) {
					adCheckAndPlay(true);
					adController.instance.netWorkCheck();
					if(Application.internetReachability == NetworkReachability.NotReachable){
						rewardedADActive = false;
					}else{
						rewardedADActive = true;
					}
					sInterfaceData1P.showGameoverPopup(rewardedADActive);				
				}
			}
		}else{
			// In the tutorial this is still called, to update the usable flags, greying and hint
			// for the tutorial block.
			isNotMove ();
		}
	}

	/// <summary>
	/// New blocks are made only after every slot has been used, never one slot at a time.
	/// </summary>
	private void refreshNextBlock(){

		bool newBlockMake = true;
		for (int nextblock = 0; nextblock < interfaceData1P.nextBlockArraySize; nextblock++) {
			if(nextBlockObjArray[nextblock]!=null){
				newBlockMake=false;
			}
		}
		if(newBlockMake){
			makeBlockAction();	
		}
	}

	/// <summary>
	/// Ends the current round and starts a new one: it reports the score, may show an interstitial
	/// (only from the pause popup with a nonzero score), resets the ad buttons and destroys all
	/// presets. interfaceStart then rebuilds everything, and input is unblocked last.
	/// </summary>
	public void restart(bool callPausePopup){
		soundController.instance.playButtonSE ();

		googlePlay.instance.reportScore (sInterfaceData1P.getScore ());

		if (callPausePopup) {
			if (sInterfaceData1P.getScore () != 0) {
				adCheckAndPlay (false);	
			}
		}
		adView = false;
		btnSet1.SetActive (true);
		btnSet2.SetActive (false);
		
		for (int newObjectidx = 0; newObjectidx < interfaceData1P.nextBlockArraySize; newObjectidx++) {
			if (nextBlockObjArray [newObjectidx] != null) {
				GameObject.Destroy (nextBlockObjArray [newObjectidx]);
				GameObject.Destroy (nextBlockObjCopyArray [newObjectidx]);
				nextBlockObjArray [newObjectidx] = null;
				nextBlockObjCopyArray [newObjectidx] = null;
			}	
		}
		interfaceStart ();
		sEventController.touchBlock = false;
	}

	/// <summary>
	/// Recolours every child of a slot's block, using colour -2 when activeType is true to show it
	/// cannot be used, and otherwise its own type parsed from the name.
	/// </summary>
	private void notMoveAction(bool activeType, int nextBlockidx){
		GameObject nextObj = nextBlockObjArray [nextBlockidx];
		if (nextObj != null) {
			int childCount = nextObj.transform.childCount;
			int typeValue = 0;
			if (activeType) {
				typeValue = -2;
			} else {
				typeValue = int.Parse (nextObj.name.Substring ("newBlock0".Length));
			}
			for (int i = 0; i < childCount; i++) {
				GameObject childObj = nextObj.transform.GetChild (i).gameObject;
				sEventController.setBlockColor (childObj, typeValue, false);
			}
		}
	}

	/// <summary>
	/// Tests each remaining preset against every grid cell in row order, stopping at the second
	/// fit. possibleBlocks[i,0] is 0 for no fit, 1 for exactly one fit (with its row and column)
	/// and 2 for more. A hint is shown only when exactly one slot has any fit and that slot has
	/// exactly one; for example, states {1,0,0} give a hint and {1,1,0} or {1,2,0} do not. Returns
	/// true when no preset fits anywhere; as a side effect it also updates usability and greying.
	/// </summary>
	private bool isNotMove(){
		bool result = false;
		bool searching = true;
		int[,] possibleBlocks = new int[interfaceData1P.nextBlockArraySize,3];
		for(int nextBlockCount=0;nextBlockCount<interfaceData1P.nextBlockArraySize;nextBlockCount++){
			if(nextBlockObjArray[nextBlockCount]!=null){
				bool calResult = false;
				bool blockAvailable = false;
				bool foundOnce = false;
				bool[,] blockShape = new bool[4,4];
				int[] posXY = new int[2];
				int typeValue = int.Parse(nextBlockObjArray[nextBlockCount].name.Substring("newBlock0".Length));
				sEventController.getBlockData(ref blockShape,typeValue,false);
				searching = true;
				for(int gameY=0;gameY<fieldData.defaultIdxY;gameY++){
					if(searching){
						posXY[1] = gameY;
						for(int gameX=0;gameX<fieldData.defaultIdxX;gameX++){
							posXY[0] = gameX;
							// isVerification receives posXY as column then row.
							calResult = sEventController.isVerification (ref blockShape, ref posXY);
							if(calResult){
								if(foundOnce){
									searching=false;
									possibleBlocks[nextBlockCount,0]=2;
									break;
								}
								foundOnce=true;
								possibleBlocks[nextBlockCount,0]=1;
								possibleBlocks[nextBlockCount,1]=gameY;
								possibleBlocks[nextBlockCount,2]=gameX;
								result=true;
								blockAvailable=true;
							}
						}					
					}
					else{
						break;
					}
				}
				nextBlockObjActive[nextBlockCount] = blockAvailable;
				notMoveAction( !blockAvailable,nextBlockCount);
			}
		}
		bool resultEndCheck = false;
		int resultCount = 0;
		for (int notMoveCheckValue = 0; notMoveCheckValue < interfaceData1P.nextBlockArraySize; notMoveCheckValue++) {
			if(possibleBlocks[notMoveCheckValue,0]==2){
				resultEndCheck = false;
				break;
			}else if(possibleBlocks[notMoveCheckValue,0]==1){	
				if(resultEndCheck){
					resultEndCheck=false;
					break;
				}else{
					resultEndCheck=true;
					resultCount=notMoveCheckValue;
				}
			}
		}
		if (resultEndCheck) {
			Debug.Log (possibleBlocks [resultCount, 1] + "," + possibleBlocks [resultCount, 2] + "확인");
			int nextBlockidx = int.Parse (nextBlockObjArray [resultCount].name.Substring ("newBlock0".Length));
			// showHint takes column then row, so the stored indices 2 and 1 are passed in that
			// order.
			sEventController.showHint (true, possibleBlocks [resultCount, 2], possibleBlocks [resultCount, 1],nextBlockidx,false);			
		}
		return !result;
	}

	/// <summary>
	/// Public entry point that reruns the fit check and hint without a full refresh.
	/// </summary>
	public void notMoveCheckAction(){
		Debug.Log ("reCheck");
		isNotMove ();
	}

	public void checkBestScore(int score){
		int beforeBest = sInterfaceData1P.getBestScore ();
		if (beforeBest < score) {
			sInterfaceData1P.setBestScore (score);
		}
	}


	/// <summary>
	/// buttonPressTrigger is set before the check, so the touch that pressed the button is
	/// swallowed even if a popup is already open.
	/// </summary>
	public void showPausePopup(){
		buttonPressTrigger = true;
		if (!sInterfaceData1P.isShowPopup ()) {
			adController.instance.netWorkCheck ();
			sEventController.touchBlock = true;
			sInterfaceData1P.showPausePopup ();
		}
	}

	public void hidePausePopup(){
		sInterfaceData1P.hidePausePopup ();
		sEventController.touchBlock = false;
	}

	//faceAnimiation
	public void showFaceIconPopup(){
		buttonPressTrigger = true;
		if (!sInterfaceData1P.isShowPopup ()) {
			sInterfaceData1P.resetFaceIcon ();
			sInterfaceData1P.showFaceIconPopup ();
			sEventController.touchBlock = true;
		}
	}

	public void hideFaceIconPopup(){
		sInterfaceData1P.hideAllPopup ();
		sEventController.touchBlock = false;
	}

	/// <summary>
	/// Locked icons are ignored; choosing one stores it as nowFaceIcon, reloads the button and
	/// closes the popup.
	/// </summary>
	public void faceIconTouchEvent(int IconIdx){
		if (sInterfaceData1P.isfaceIconUnlock (IconIdx)) {
			Debug.Log ("faceChange");
			soundController.instance.playButtonSE ();
			PlayerPrefs.SetInt ("nowFaceIcon", IconIdx);
			resetFaceIcon ();
			hideFaceIconPopup ();
		}
	}

	/// <summary>
	/// Loads an animator controller for the chosen icon (default 1) from Resources. If none exists,
	/// a static sprite button is shown instead and faceAnimation is turned off, which disables the
	/// score face and text animations.
	/// </summary>
	public void resetFaceIcon(){
		int nowNum = PlayerPrefs.GetInt ("nowFaceIcon", 1);
		string fileName = "faceAnimation/faceChangeButton" + nowNum.ToString ();
		RuntimeAnimatorController runtimeAni = Resources.Load<RuntimeAnimatorController> (fileName);
		if (runtimeAni == null) {
			faceAnimation = false;
			string spriteFileName = "Sprites/face_icon/face_icon_" + nowNum.ToString ();
			faceChangeButton.SetActive (false);
			faceChangeButton2.SetActive (true);
			Sprite spriteFile = Resources.Load<Sprite> (spriteFileName);
			Image changeButtonImage2 = faceChangeButton2.GetComponent<Image> ();
			changeButtonImage2.sprite = spriteFile;
		} else {
			faceAnimation = true;
			faceChangeButton.SetActive (true);
			faceChangeButton2.SetActive (false);
			Animator faceButtonAnimator = faceChangeButton.GetComponent <Animator> ();
			faceButtonAnimator.runtimeAnimatorController = runtimeAni;
		}
	}

	/// <summary>
	/// The scrollbar and slider mirror each other; each method copies in one direction and writes
	/// only when the values differ.
	/// </summary>
	public void scrollSynchro1(){
		if (FISB.value != FISR.value) {
			FISB.value = FISR.value;
		}
	}
	public void scrollSynchro2(){
		if (FISB.value != FISR.value) {
			FISR.value = FISB.value;
		}
	}

	/// <summary>
	/// Shows a rewarded ad only when the game over popup offered one. adView marks it, so the next
	/// adCheckAndPlay does not count towards an interstitial, and the button sets are swapped.
	/// </summary>
	public void viewRewardedAd(){
		if (rewardedADActive) {
			adController.instance.ShowRewardedAd();
			adView = true;
			btnSet1.SetActive (false);
			btnSet2.SetActive (true);		
		}
	}

	/// <summary>
	/// Reward for watching: 10 extra rotations, and play resumes with the game over popup closed.
	/// </summary>
	public void showRewardedAdAfeter(){
		sInterfaceData1P.addRotateCount (10);
		sInterfaceData1P.hideGameoverPopup ();
		refreshInterface ();
	}

	public void backToTitle(){
		soundController.instance.playButtonSE ();
		if (sInterfaceData1P.getScore () != 0) {
			adCheckAndPlay (false);	
		}
		googlePlay.instance.reportScore (sInterfaceData1P.getScore ());
		sEventController.backToTitle ();
	}

	/// <summary>
	/// Counts ad opportunities in PlayerPrefs, but only when no rewarded ad was seen this round. On
	/// the third count an interstitial is shown and the count resets, e.g. 2 becomes 3, the ad is
	/// shown and 0 is stored. At game over, touches on the popup mask are also locked briefly.
	/// </summary>
	private void adCheckAndPlay(bool gameoverFlag){
		int adCount = PlayerPrefs.GetInt ("adCount", 0);
		if (!adView) {
			adCount += 1;	
		}
		if(adCount >= 3){
			adController.instance.showAD (1,gameoverFlag);
			if (gameoverFlag) {
				StartCoroutine (lockAndUnlock());
			}
			adCount = 0;
		}
		PlayerPrefs.SetInt("adCount",adCount);
	}

	/// <summary>
	/// Blocks mask taps for 1.5 s; getClickedObj checks touchBlockByADS before closing popups.
	/// </summary>
	private IEnumerator lockAndUnlock(){
		touchBlockByADS = true;
		yield return new WaitForSeconds (1.5f);
		touchBlockByADS = false;
	}

	/// <summary>
	/// Unlocks an icon at most once, saving "faceIconUnlock" plus the index as 1 and playing the
	/// unlock animation.
	/// </summary>
	public void unlockFaceIcon(int index){
		if (!sInterfaceData1P.isfaceIconUnlock (index)) {
			soundController.instance.playGetFaceIconSE ();
			sInterfaceData1P.setfaceIconUnlock (index, true);
			PlayerPrefs.SetInt ("faceIconUnlock" + index.ToString (), 1);
			StartCoroutine (playFaceGetIcon (index));
		}
	}

	/// <summary>
	/// Same as unlockFaceIcon, but without the already-unlocked check or the sound, so it replays
	/// every time it is called.
	/// </summary>
	public void unlockFaceIconTest(int index){
		sInterfaceData1P.setfaceIconUnlock (index, true);
		PlayerPrefs.SetInt ("faceIconUnlock" + index.ToString (), 1);
		StartCoroutine (playFaceGetIcon (index));
	}

	/// <summary>
	/// Unlock animation: faceSet holds the new icon and faceSet2 the current one. The popup is
	/// shown under the mask for 1.3 s, the mask is then removed and the two animators start 0.3 s
	/// apart, stop after 0.5 s more, and the popup closes about 2.1 s after it opened.
	/// </summary>
	private IEnumerator playFaceGetIcon(int iconIndex){
		GameObject faceSet = sInterfaceData1P.faceGetPopup.transform.FindChild ("faceSet").gameObject;
		faceSet.transform.position = Vector2.zero;
		faceSet.transform.localScale = new Vector3 (1, 1, 1);
		SpriteRenderer faceset1 = faceSet.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ();
		SpriteRenderer faceset2 = faceSet.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ();
		faceset1.color = new Color (1, 1, 1, 1);
		faceset2.color = new Color (1, 1, 1, 1);

		GameObject faceSet2 = sInterfaceData1P.faceGetPopup.transform.FindChild ("faceSet2").gameObject;
		faceSet2.SetActive (false);
		SpriteRenderer faceicon2 = faceSet2.transform.FindChild ("face_icon").gameObject.GetComponent<SpriteRenderer> ();
		string spriteName = "Sprites/face_icon/face_icon_" + PlayerPrefs.GetInt ("nowFaceIcon", 1);
		faceicon2.sprite = Resources.Load<Sprite> (spriteName);

		GameObject faceIcon = sInterfaceData1P.faceGetPopup.transform.FindChild ("faceSet/face_icon").gameObject;
		SpriteRenderer faceIconRenderer = faceIcon.GetComponent<SpriteRenderer> ();
		spriteName = "Sprites/face_icon/face_icon_" + iconIndex.ToString ();
		faceIconRenderer.sprite = Resources.Load<Sprite> (spriteName);

		Animator faceSetAnimator = faceSet.GetComponent<Animator> ();
		Animator faceSet2Animator = faceSet2.GetComponent<Animator> ();
		sInterfaceData1P.popupMask.SetActive (true);
		sInterfaceData1P.faceGetPopup.SetActive (true);
		yield return new WaitForSeconds (1.3f);
		sInterfaceData1P.popupMask.SetActive (false);
		faceSet2.SetActive (true);
		faceSetAnimator.SetBool ("play", true);
		yield return new WaitForSeconds (0.3f);
		faceSet2Animator.SetBool ("play", true);
		yield return new WaitForSeconds (0.5f);
		faceSetAnimator.SetBool ("play", false);
		faceSet2Animator.SetBool ("play", false);

		sInterfaceData1P.faceGetPopup.SetActive (false);
	}

	private void checkAndPlayFaceAnimation(){
		if (faceAnimation) {
			StartCoroutine (playAddScoreFace ());		
		}
	}
	private void checkAndPlayTextAnimation(int addscore){
		if (faceAnimation) {
			StartCoroutine (playAddScoreText (addscore));		
		}
	}

	/// <summary>
	/// Pulses the face button's getScore flag for 0.5 s.
	/// </summary>
	private IEnumerator playAddScoreFace(){
		Animator faceButtonAnimator = faceChangeButton.GetComponent<Animator>();
		faceButtonAnimator.SetBool("getScore",true);
		yield return new WaitForSeconds(0.5f);
		faceButtonAnimator.SetBool("getScore",false);
	}


	/// <summary>
	/// Shows one of four praise texts at random (Random.Range(0, 4) gives 0 to 3) under the first
	/// child of textSetP for 1.5 s, then hides both the text and its set.
	/// </summary>
	private IEnumerator playAddScoreText (int addscore) {
		GameObject textSetP = GameObject.Find("textSetP");
		GameObject textSet = textSetP.transform.GetChild (0).gameObject;
		if (textSet != null) {
			string textName = string.Empty;
			int textType = UnityEngine.Random.Range(0, 4);
			switch (textType) {
			case 0: // cool
				textName = "text_cool"; break;
			case 1: // good
				textName = "text_good"; break;
			case 2: // nice
				textName = "text_nice"; break;
			case 3: // wow
				textName = "text_wow"; break;
			}

			string objName = "texts/" + textName;
			var inText = textSet.transform.FindChild (objName);
			inText.gameObject.SetActive (true);
			textSet.SetActive (true);

			yield return new WaitForSeconds (1.5f);

			textSet.SetActive (false);
			inText.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows a test ad with the same 1.5 s mask lock used after a game over ad.
	/// </summary>
	public void testADSMaskMode(){
		adController.instance.showTestAD ();
		StartCoroutine (lockAndUnlock());
	}
}
