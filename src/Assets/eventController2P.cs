/*
 * Runs a two-player turn-based match on one shared grid, and sits on top of a shared
 * eventController that owns the field, the block building and the break checks. It keeps six "next
 * block" slots: slots 0–2 belong to 1P and slots 3–5 to 2P. Each player's blocks are drawn from
 * one shared random preset sequence through that player's own cursor. Update routes touches either
 * to popup handling or to pick, drag and drop of blocks. Placing, rotating and ending a turn all
 * end in refreshAll, which checks the win score and whether the current player has any move left.
 * The order of use is interfaceReady (lock input, show the battle popup), then ECgameStart (unlock
 * and deal blocks), then turns alternate until a score reaches winScore.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class eventController2P : MonoBehaviour {
	/// <summary>
	/// Points credited on each star/rotate use, added in rotateBeforeFunction alongside the -1
	/// rotation.
	/// </summary>
	public int rotateAddScore = 1;
	private int winScore;


	private eventController sEventController;
	private interfaceData2P sInterfaceData2P;

	public GameObject interface1P;
	public GameObject interface2P;
	public interfaceController interfaceController1P;
	public interfaceController interfaceController2P;


	private Vector3 beforePosition;

	/// <summary>
	/// Grid cell last seen while dragging; starting at -1 makes the first drag frame always
	/// recompute the preview.
	/// </summary>
	private int beforePositionX = -1;
	private int beforePositionY = -1;
	/// <summary>
	/// Scale of a block resting in its slot; a picked-up block is scaled to 1 and put back to this
	/// on drop or cancel.
	/// </summary>
	private float blockZoomSize = 0.4f;

	/// <summary>
	/// Slot objects indexed by slot number, null when the slot is empty; the Copy array holds a
	/// hidden twin per slot used as the snapped placement preview.
	/// </summary>
	private GameObject[] nextBlockObjArray = new GameObject[interfaceData2P.nextBlockArraySize];
	private GameObject[] nextBlockObjCopyArray = new GameObject[interfaceData2P.nextBlockArraySize];
	/// <summary>
	/// True only for slots whose block fits somewhere on the field for the current player;
	/// getClickedObj refuses to pick up a slot marked false.
	/// </summary>
	private bool[] nextBlockObjActive = new bool[interfaceData2P.nextBlockArraySize];

	/// <summary>
	/// Shared preset sequence of 100 entries; both players walk it independently via block1PIdx and
	/// block2PIdx, wrapping to 0 at the end.
	/// </summary>
	private int[] nextBlockIndexs = new int[100];
	private bool is1PTurn = true;
	/// <summary>
	/// Player who triggered the current placement or rotation, captured before breakCheck so the
	/// score and rotate rewards from its callbacks go to that player even if is1PTurn has changed
	/// by the time they run.
	/// </summary>
	private bool eventStartedTurn = true;//블럭을 놓아서 랭킹이 계산된 플레이어
	/// <summary>
	/// Set for the whole turn-change coroutine; while true Update only handles popup taps and
	/// getClickedObj ignores every hit.
	/// </summary>
	private bool touchBlock2P = false;

	private GameObject selectedObject;
	private GameObject selectedObjectCopy;
	private int block1PIdx;
	private int block2PIdx;
	/// <summary>
	/// When set, the next Update puts any held block back into its slot and hides its preview copy.
	/// </summary>
	private bool pressBreak;
	private bool pressTrigger;
	/// <summary>
	/// Set after a touch ends so blockSetAction runs once per drag; cleared again when a new block
	/// is picked up.
	/// </summary>
	private bool touchEndTrigger;

	//팝업버튼 모니터링 이벤트 처리
	private bool buttonPressTrigger;

	private int pressFingerID;
	/// <summary>
	/// Set for 1.5 seconds after the game-over popup opens, so a tap on the popup mask is ignored
	/// during that window.
	/// </summary>
	private bool touchBlockByADS;



	#region Default Event Method
	void Start(){
		// Startup order matters: gameReady(2) prepares the shared controller for two players
		// before interfaceReady builds slots and locks input behind the battle popup.
		adController.instance.ADInitialize ();
		adController.instance.hideBanner ();

		adController.instance.gameField = gameObject;

		sEventController = GetComponent<eventController>();
		sInterfaceData2P = this.GetComponent<interfaceData2P> ();

		sEventController.gameReady(2);

		interfaceReady();
	}

	void Update(){
		// GetKey fires every frame while Escape is held; the touchBlock check (also repeated
		// inside showPausePopup) keeps it from reopening an already shown pause.
		if(Input.GetKey(KeyCode.Escape)) {
			if(!sInterfaceData2P.isShowPopup() && !sEventController.touchBlock) {
				showPausePopup (is1PTurn);
			}
		}

		// Locked mode: only a Began followed by an Ended counts as a tap. buttonPressTrigger, set
		// by showPausePopup, swallows the release of the touch that opened the popup.
		if (sEventController.touchBlock || touchBlock2P) {
			//버튼 이벤트 처리만
			if (Input.touchCount > 0) {
				Touch info = Input.GetTouch (0);
				if (info.phase == TouchPhase.Began) {
					pressTrigger = true;
				} else if (info.phase == TouchPhase.Ended) {
					if (pressTrigger && !buttonPressTrigger) {
						Vector3 touchPosition = info.position;
						getClickedObj (touchPosition, 1);
						pressTrigger = false;
					} else {
						buttonPressTrigger = false;
					}
				}
			}
		} else {
			// Unlocked mode: Began picks up a block, Moved drags it, Ended tries to place it.
			if (Input.touchCount > 0) {
				Touch info = Input.GetTouch (0);
				Vector3 touchPosition = info.position;
				if (info.phase == TouchPhase.Began) {

						selectedObject = getClickedObj (touchPosition, 2);
						if (selectedObject != null) {
							soundController.instance.playTouchSE ();
							beforePosition = selectedObject.transform.position;
							// addYPosition shifts the touch point per player side before it is
							// converted to world space, and the same shift is applied on every
							// drag and drop.
							touchPosition = sEventController.addYPosition (selectedObject, touchPosition, is1PTurn);
							selectedObject.transform.position = sEventController.getTouchworldPosition (touchPosition);
							selectedObject.transform.localScale = new Vector3 (1, 1, 1);
							pressBreak = false;
							touchEndTrigger = false;
						}

				} else if (info.phase == TouchPhase.Moved) {
					//터치한 오브젝트가 특정 오브젝트가 맞는지 확인
					if (selectedObject != null && pressFingerID == info.fingerId) {
						FieldOnHand (selectedObject, touchPosition);
					}
				} else if (info.phase == TouchPhase.Ended) {
					blockSetAction (selectedObject, touchPosition);
					touchEndTrigger = true;
				}
			}
		}

		// Cancel path used while a turn change is running: restores the held block's slot scale
		// and position and re-runs refreshAll(false).
		if(pressBreak) {
			if(selectedObject != null) {
				//터치가 pressbreak 상태로 선택된 오브젝트를 취소시킨다
				selectedObject.transform.localScale = new Vector3(blockZoomSize, blockZoomSize, 1);
				selectedObject.transform.position = beforePosition;
				refreshAll(false);

				selectedObject = null;
				if (selectedObjectCopy != null) {
					selectedObjectCopy.SetActive(false);
				}
				selectedObjectCopy = null;
				pressBreak = false;
			}
		}
	}

	/// <summary>
	/// Returns true when the world-space point lies outside the active popup, which is treated as a
	/// rectangle centred on the origin. Its size is scaled by popupCanvas's x scale. For example,
	/// size 400×300 at scale 0.01 gives half extents 2×1.5, so x=2.5 counts as outside. A zero size
	/// means no popup is active, and that also returns true.
	/// </summary>
	private bool isPopupOutTouch (Vector3 touchPosition) {
		bool trigger = false;
		Vector2 popupSize = sInterfaceData2P.getActivePopupSize ();

		if (popupSize == Vector2.zero) {
			trigger = true;
		} else {
			GameObject popupCanvas = GameObject.Find ("popupCanvas");
			float popupCanvasScale = popupCanvas.transform.localScale.x;
			popupSize *= popupCanvasScale;

			float popupSizeHalfX = popupSize.x / 2;
			float popupSizeHalfY = popupSize.y / 2;

			bool popupXRange = touchPosition.x < popupSizeHalfX * -1 || touchPosition.x > popupSizeHalfX;
			bool popupYRange = touchPosition.y < popupSizeHalfY * -1 || touchPosition.y > popupSizeHalfY;
			trigger = popupXRange || popupYRange;
		}

		return trigger;
	}

	#endregion Default Event Method

	#region 게임 세팅 및 준비
	/// <summary>
	/// Second stage after interfaceReady: stores the target score, pushes it to both HUDs, deals
	/// blocks through interfaceStart, and starts the 1P turn timer, since interfaceStart leaves
	/// is1PTurn true.
	/// </summary>
	public void ECgameStart(int _winScore) {
		winScore = _winScore;
		interfaceController1P.SendMessage ("setWinScore", winScore);
		interfaceController2P.SendMessage ("setWinScore", winScore);

		interfaceStart ();
		if (is1PTurn) {
			interface1P.SendMessage ("turnStart");
		} else {
			interface2P.SendMessage ("turnStart");
		}
	}

	//게임을 재시작 요청(pausePopup -> restart 버튼)
	public void restart(bool callPausePopup) {
		// An ad is shown only on a restart from the pause popup and only if someone has scored;
		// afterwards the board is rebuilt through interfaceReady.
		if (callPausePopup) {
			int player1Score = sInterfaceData2P.getScore (true);
			int player2Score = sInterfaceData2P.getScore (false);
			//스코어 둘다 0 이면 광고 출력하지 않는다 Show Zero Score Playing 2 Player
			if (player1Score != 0 || player2Score != 0) {
				adController.instance.showAD (0, false);
			}
		}

		soundController.instance.playButtonSE ();
		interfaceReady ();
	}

	//각 예외처리에 대한 Lock을 처리한다(부정행위 방지용)
	private IEnumerator lockAndUnlock() {
		touchBlockByADS = true;
		yield return new WaitForSeconds (1.5f);
		touchBlockByADS = false;
	}
	#endregion 게임 세팅 및 준비


	#region 게임 상호작용

	//게임이 준비 상태가 됬을때(최초 게임 시작, 재시작)
	void interfaceReady(){
		// Builds a new preset sequence in which no entry equals the one before it: a repeated draw
		// is undone by i-- and drawn again. Because tempValue starts at 0, the first entry is
		// never 0. Random.Range with ints excludes its upper bound, so values run from 0 to
		// blockPresetCount-2.
		clearNextBlockArray ();
		//블럭 Random Preset 준비
		int tempValue = 0;
		for (int i = 0; i < nextBlockIndexs.Length; i++) {
			nextBlockIndexs [i] = Random.Range (0, sEventController.blockPresetCount-1);
			if (tempValue == nextBlockIndexs [i]) {
				i--;
			} else {
				tempValue = nextBlockIndexs [i];
			}
		}

		block1PIdx = 0;
		block2PIdx = 0;

		sInterfaceData2P.hideAllPopup ();
		sEventController.gameStart ();
		refreshInterface ();
		sEventController.refreshField ();
		// Input stays locked until interfaceStart runs after the battle popup.
		sEventController.touchBlock = true;	//블럭 이동 방지(Ready 상태에서)
		sInterfaceData2P.showBattlePopup ();
	}

	//게임이 시작되었을때(Battle BG 등장 시점에 해당)
	void interfaceStart() {
		sInterfaceData2P.gameStart ();
		sEventController.touchBlock = false;

		//1p 기본 세팅
		is1PTurn = true;
		initPlayerSetting ();
		//2p 기본 세팅
		is1PTurn = false;
		initPlayerSetting ();
		//1p 차례로 초기화
		is1PTurn = true;	

		if (is1PTurn) {
			interface1P.SendMessage ("setTurnButtonBlock", false);
			interface2P.SendMessage ("setTurnButtonBlock", true);
		} else {
			interface2P.SendMessage ("setTurnButtonBlock", false);
			interface1P.SendMessage ("setTurnButtonBlock", true);
		}

		// isNotMove greys unplaceable 1P blocks and may show a hint. flipUseBlockColor then greys
		// all 2P slots and marks them inactive.
		isNotMove ();
		flipUseBlockColor ();	//해당 턴의 유저가 사용할 수 없는 블럭 셋을 feedback 처리
		refreshInterface ();
	}

	//플레이어(턴) 별 초기 세팅
	void initPlayerSetting() {
		refreshNextBlock ();	//다음에 출력될 블럭을 미리 만들어놓는다
		sInterfaceData2P.setScore (is1PTurn, 0);
		sInterfaceData2P.setRotateCount (is1PTurn, 3);
	}

	/// <summary>
	/// Passes the achievement name straight to the googlePlay wrapper.
	/// </summary>
	private void incrementAchievement(string achievementName) {
		googlePlay.instance.incrementAchievementByName (achievementName);
	}


	//인터페이스 출력, 게임판 갱신(블럭을 놓았다는 전제의 메소드)
	void refreshAll(bool turnEnd = false) {
		refreshInterface ();
		sEventController.refreshField ();

		int nowScore = sInterfaceData2P.getScore (is1PTurn);
		if (nowScore >= winScore) {
			//게임 끝났으니 게임오버 팝업 출력
			showGameoverPopup ();
		} else if (!turnEnd) {	//블럭을 놓지 않은 상태로 턴이 넘어가는 경우는 제외
			//노무브 상태 검증
			bool isNotMove = this.isNotMove ();
			if (isNotMove) {
				//회전횟수가 0일때 턴이 넘어가야한다
				int rotateCount = sInterfaceData2P.getRotateCount (is1PTurn);
				// The turn ends automatically only when no block fits and no rotations remain,
				// because a rotation could still open space.
				if (rotateCount <= 0) {
					if (is1PTurn) {
						interface1P.SendMessage ("turnEnd");
					} else {
						interface2P.SendMessage ("turnEnd");
					}
				}
			}
		}
	}

	void refreshInterface() {
		//필요한 인터페이스에 데이터를 전송하는 위치(다른 곳에서 중앙 처리하던 것)
		interface1P.SendMessage ("setRotateCount", sInterfaceData2P.getRotateCount (true));
		interface2P.SendMessage ("setRotateCount", sInterfaceData2P.getRotateCount (false));

		interface1P.SendMessage ("setNowScore", sInterfaceData2P.getScore (true));
		interface2P.SendMessage ("setNowScore", sInterfaceData2P.getScore (false));	

		sEventController.rotateStarCheck ();
	}

	void refreshNextBlock() {
		makeBlockAction ();
	}


	//게임 판 위에 있는 하단의 0~5번 타겟 포지션에 필요한 블럭을 생성시키는 역할
	public void makeBlockAction() {	//Public(rotateBackCall & restart) / makeNewBlockEvent
		// Fills only empty slots of the current player. Each new block takes the next preset from
		// that player's cursor, so 1P and 2P get the same sequence at their own pace.
		int startIndex, endIndex;
		if (is1PTurn) {
			startIndex = 0;
			endIndex = 2;
		} else {
			startIndex = 3;
			endIndex = 5;
		}

		for (int i = startIndex; i <= endIndex; i++) {
			if (nextBlockObjArray [i] == null) {
				int blockPresetJumpCount = 0;
				if (is1PTurn) {
					blockPresetJumpCount = nextBlockIndexs [block1PIdx];
					block1PIdx++;
					if (block1PIdx >= nextBlockIndexs.Length) {
						block1PIdx = 0;
					}
				} else {
					blockPresetJumpCount = nextBlockIndexs [block2PIdx];
					block2PIdx++;
					if (block2PIdx >= nextBlockIndexs.Length) {
						block2PIdx = 0;
					}
				}

				Vector3 tempTargetObjectPos = gameObject.transform.TransformDirection (sEventController.newBlockPos [i].transform.position);

				nextBlockObjArray [i] = sEventController.makeBlock (tempTargetObjectPos, blockPresetJumpCount, i, false);
				nextBlockObjArray [i].transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
				// The copy is built from the same preset and position but kept inactive;
				// FieldOnHand shows it at the snapped grid position as a placement preview.
				nextBlockObjCopyArray [i] = sEventController.makeBlock (tempTargetObjectPos, blockPresetJumpCount, i, true);
				nextBlockObjCopyArray [i].SetActive (false);

				if (is1PTurn) {
					nextBlockObjArray [i].transform.rotation = Quaternion.Euler (new Vector3(0,0,0));
					nextBlockObjCopyArray [i].transform.rotation = Quaternion.Euler (new Vector3(0,0,0));
				} else {
					nextBlockObjArray [i].transform.rotation = Quaternion.Euler (new Vector3(0,0,180));
					nextBlockObjCopyArray [i].transform.rotation = Quaternion.Euler (new Vector3(0,0,180));
				}
			}
		}
	}

	//새로운 블럭이 생성되었을때 혹은 판에 변화가 생겼을때 현재 생성된 블럭이 판에 들어가는지 확인
	private bool isNotMove() {
		// Checks every position on the fieldData grid for each current-player slot. It returns
		// true when none of that player's blocks fits anywhere, and it also updates
		// nextBlockObjActive, greying and the hint.
		bool searching = true;
		bool anyBlockAvailable = false;

		//0은 놓을 수 없는 블럭, 1은 한 곳에만 놓을 수 있는 블럭, 2는 여러 곳에 놓을 수 있는 블럭
		int[,] posibleBlocks = new int[interfaceData2P.nextBlockArraySize,3];

		int startIndex, endIndex;
		if (is1PTurn) {
			startIndex = 0;
			endIndex = 2;
		} else {
			startIndex = 3;
			endIndex = 5;
		}
			
		for (int i = startIndex; i <= endIndex; i++) {
			if (nextBlockObjArray [i] != null) {
				bool nextBlockTrigger = false;
				bool blockAvailable = false;
				bool foundOnce = false;

				bool[,] blockData = new bool[4, 4];

				int[] checkNumArr = new int[2];	//[0] = x, [1] = y

				// The text after "newBlock0" is parsed as the preset index that getBlockData and
				// showHint expect.
				int nextBlockIdx = int.Parse (nextBlockObjArray [i].name.Substring ("newBlock0".Length));

				sEventController.getBlockData (ref blockData, nextBlockIdx, !is1PTurn);

				searching = true;

				for (int idx_y = 0; idx_y < fieldData.defaultIdxY; idx_y++) {
					if (searching) {
						checkNumArr [1] = idx_y;	//검증에 필요한 데이터(block에 Y축 데이터)
						for (int idx_x = 0; idx_x < fieldData.defaultIdxX; idx_x++) {
							checkNumArr[0] = idx_x;	//검증에 필요한 데이터(block에 X축 데이터)
							nextBlockTrigger = sEventController.isVerification (ref blockData, ref checkNumArr);
							if (nextBlockTrigger) {
								//적어도 한가지 조건으로 놓을 수 있음
								if (foundOnce) {
									//둘중 하나만 가져야하는데 2개 있을때
									searching = false;
									posibleBlocks [i, 0] = 2;
									break;
								} else {
									posibleBlocks [i, 0] = 1;
									posibleBlocks [i, 1] = idx_y;
									posibleBlocks [i, 2] = idx_x;
									foundOnce = true;
									anyBlockAvailable = true;
									blockAvailable = true;
								}
							}
						}
					} else {
						break;
					}
				}
				nextBlockObjActive [i] = blockAvailable;
				notMoveAction (!blockAvailable, i);
			}
		}

		bool isHintBlock = false;
		int hintBlockIdx = 0;

		// A hint is shown only when exactly one slot has exactly one fitting spot and no slot has
		// more. For example, [0,1,0] gives a hint for the middle slot, while [1,1,0] or [0,2,0]
		// give none.
		for (int i = 0; i < interfaceData2P.nextBlockArraySize; i++) {
			if (posibleBlocks [i, 0] == 2) {
				//2개 이상 한번에 놓을 수 있음 - 힌트 처리를 하지 않음
				isHintBlock = false;
				break;
			}
			if (posibleBlocks [i, 0] == 1) {
				if (isHintBlock) {
					//2개 이상 한번에 놓을 수 있음 - 힌트 처리를 하지 않음
					isHintBlock = false;
					break;
				}
				isHintBlock = true;
				hintBlockIdx = i;				
			}
		}

		if (isHintBlock) {
			int nextBlockIdx = int.Parse (nextBlockObjArray [hintBlockIdx].name.Substring ("newBlock0".Length));
			sEventController.showHint (true, posibleBlocks [hintBlockIdx, 2], posibleBlocks [hintBlockIdx, 1], nextBlockIdx, !is1PTurn);
		}


		return !anyBlockAvailable;
	}

	//판에 놓을 수 없는 블럭일때 회색 컬러로 표시하는 역할
	private void notMoveAction(bool activeType, int nextBlockidx) {
		GameObject tempObject = nextBlockObjArray [nextBlockidx];
		if (tempObject != null) {
			int childCount = tempObject.transform.childCount;
			int blockIdx = 0;
			if (activeType) {
				blockIdx = -2;
			} else {
				blockIdx = int.Parse (tempObject.name.Substring ("newBlock0".Length));
			}
			for (int i = 0; i < childCount; i++) {
				GameObject childObject = tempObject.transform.GetChild (i).gameObject;
				sEventController.setBlockColor (childObject, blockIdx, false);
			}
		}
	}

	//턴이 바뀔때 남은 회전횟수별로 스코어를 합산시킨다음 턴을 넘겨준다
	private void nextTurn() {
		StartCoroutine (nextTurnAction ());
		soundController.instance.playTurnEndSE ();
	}

	/// <summary>
	/// Locks both touch flags and sets pressBreak so a held block is returned. It refills the
	/// ending player's slots, then converts their leftover rotations into score: 2 rotations left
	/// means +2 points and 0 rotations left.
	/// </summary>
	private IEnumerator nextTurnAction() {
		sEventController.hideHint ();
		pressBreak = true;
		sEventController.touchBlock = true;
		touchBlock2P = true;
		makeBlockAction ();

		int beforeRotCount = sInterfaceData2P.getRotateCount (is1PTurn);
		sInterfaceData2P.addScore (is1PTurn, beforeRotCount);
		sInterfaceData2P.setRotateCount (is1PTurn, 0);

		if (beforeRotCount > 0) {
			sEventController.callPlayAddScoreEffectByRotate (0, 0, beforeRotCount, !is1PTurn);
		}
		// refreshAll(true) may open the game-over popup; in that case the turn is not handed over
		// and touchBlock stays locked.
		refreshAll (true);

		if (!sInterfaceData2P.isShowGameoverPopup ()) {
			is1PTurn = !is1PTurn;
			sInterfaceData2P.setRotateCount (is1PTurn, 3);
			flipUseBlockColor ();
			refreshInterface ();

			sInterfaceData2P.playTurnChangeSprite (is1PTurn);
			// The turn-change sprite stays up for 1.5 seconds before the next player's timer
			// starts and the move check runs.
			yield return new WaitForSeconds (1.5f);
			sInterfaceData2P.stopTurnChangeSprite (is1PTurn);

			if (is1PTurn) {
				interface1P.SendMessage ("turnStart");
			} else {
				interface2P.SendMessage ("turnStart");
			}
			isNotMove ();

			if (is1PTurn) {
				interface1P.SendMessage ("setTurnButtonBlock", false);
			} else {
				interface2P.SendMessage ("setTurnButtonBlock", false);
			}
		}

		sEventController.touchBlock = sInterfaceData2P.isShowGameoverPopup ();
		touchBlock2P = false;
		pressBreak = false;
	}

	/// <summary>
	/// Walks all slots: those outside the current player's range get index -2 (grey) and are marked
	/// inactive. The current player's slots get their preset colour but are not marked active here,
	/// because isNotMove does that.
	/// </summary>
	private void flipUseBlockColor() {
		bool isPossible = false;
		for (int i = 0; i < interfaceData2P.nextBlockArraySize; i++) {
			isPossible = isPossobleBlockIdx (i);
			if (nextBlockObjArray [i] != null) {
				GameObject tempObject = nextBlockObjArray [i];
				int childCount = tempObject.transform.childCount;
				int blockIdx = -2;
				if (isPossible) {
					blockIdx = int.Parse (tempObject.name.Substring ("newBlock0".Length));
				} else {
					nextBlockObjActive [i] = false;
				}
				for (int t = 0; t < childCount; t++) {
					GameObject childObject = tempObject.transform.GetChild (t).gameObject;
					sEventController.setBlockColor (childObject, blockIdx, false);
				}
			}
		}
	}

	/// <summary>
	/// True when the slot belongs to the player whose turn it is: during 1P's turn any index
	/// outside 3..5, during 2P's turn only 3..5.
	/// </summary>
	private bool isPossobleBlockIdx(int idx) {
		bool result = false;
		if (is1PTurn) {
			//is1PTurn == true 아래 행이 1P의 지배 필드가 됨(171110)
			if (3 <= idx && idx <= 5) {
				result = false;
			} else {
				result = true;
			}
		} else {
			if (3 <= idx && idx <= 5) {
				result = true;
			} else {
				result = false;
			}
		}
		return result;
	}
	#endregion 게임 상호작용

	#region 터치 이벤트
	//플레이어가 블럭을 선택해 놓으려 시도했을때 조건에 따라 처리
	void blockSetAction (GameObject selectedObject, Vector2 interfacePosition) {
		
		if (selectedObject != null && !touchEndTrigger) {
			soundController.instance.playTouchSE ();
			interfacePosition = sEventController.addYPosition (selectedObject, interfacePosition, is1PTurn);
			// The third argument !is1PTurn is passed alongside the per-player touch shift,
			// matching getBlockData in isNotMove.
			eventController.positionCheckValue positionCheck = sEventController.isPosiotionVerification (selectedObject, interfacePosition, !is1PTurn);

			if (positionCheck.PosiotionVerification == true) {
				//블럭 놓기 (packingBlock)
				for (int x = 0; x < 4; x++) {
					for (int y = 0; y < 4; y++) {
						// Cells are written from one cell up and left of posx/posy. The stored
						// value is blockType+1, so 0 keeps meaning empty.
						if (positionCheck.blockShape [x, y]) {
							sEventController.setFieldData (positionCheck.posx - 1 + x, positionCheck.posy - 1 + y, positionCheck.blockType + 1);
						}
					}
				}
				//점수 추가하기 - is1PTurn
				int addScorePoint = 0;
				// Placement score by block type: 0→1, 1→2, 2–3→3, 4–7→4, 8→5, 9→9. Any other type
				// scores 0.
				switch (positionCheck.blockType) {
				case 0:
					addScorePoint = 1;
					break;
				case 1:
					addScorePoint = 2;
					break;
				case 2:
				case 3:
					addScorePoint = 3;
					break;
				case 4:
				case 5:
				case 6:
				case 7:
					addScorePoint = 4;
					break;
				case 8:
					addScorePoint = 5;
					break;
				case 9:
					addScorePoint = 9;
					break;
				}
				sInterfaceData2P.addScore(is1PTurn, addScorePoint);

				//인터페이스의 다음 블럭을 지워준다.
				Destroy (nextBlockObjArray [positionCheck.blockIdx]);
				Destroy (nextBlockObjCopyArray [positionCheck.blockIdx]);
				nextBlockObjArray [positionCheck.blockIdx] = null;
				nextBlockObjCopyArray [positionCheck.blockIdx] = null;

				//브레이크 체크
				int[] breakCheckArr = new int[2];
				eventStartedTurn = is1PTurn;
				// breakCheck clears completed lines and calls breakAnimationBeforeAction to credit
				// points and rotations, then breakAnimationAfterAction to run refreshAll, which
				// may end the game or pass the turn.
				sEventController.breakCheck (ref breakCheckArr, positionCheck.posx, positionCheck.posy, 
					false, breakAnimationBeforeAction, breakAnimationAfterAction, addScorePoint, !is1PTurn);
				sEventController.hideHint ();
			} else {
				selectedObject.transform.localScale = new Vector3 (blockZoomSize, blockZoomSize, 1);
				// Invalid drop: the single character after "newBlock" is read as the slot index to
				// send the block back and hide that slot's preview copy.
				int nextIdx = int.Parse (selectedObject.name.Substring ("newBlock".Length, 1));
				selectedObject.transform.position = sEventController.newBlockPos [nextIdx].transform.position;

				nextBlockObjCopyArray [nextIdx].SetActive (false);
				refreshAll ();
				if (sEventController.helpShadow != null) {
					sEventController.helpShadow.SetActive (true);
				}
			}

		}
	}

	/// <summary>
	/// Credits eventStartedTurn rather than is1PTurn, so line-clear rewards go to the player who
	/// acted.
	/// </summary>
	void breakAnimationBeforeAction(int addScorePoint, int addRotatePointCount) {
		if (addScorePoint > 0) {
			sInterfaceData2P.addScore (eventStartedTurn, addScorePoint);
		}
		if (addRotatePointCount > 0) {
			sInterfaceData2P.addRotateCount (eventStartedTurn, addRotatePointCount);
		}

	}

	void breakAnimationAfterAction(ref int[] breakCheckArr) {
		refreshAll ();
	}

	//터치시 게임 판을 비추는 역할(터치 유지시)
	void FieldOnHand(GameObject selectedObject, Vector2 interfacePosition) {
		if (selectedObject != null) {
			interfacePosition = sEventController.addYPosition (selectedObject, interfacePosition, is1PTurn);
			selectedObject.transform.position = sEventController.getTouchworldPosition (interfacePosition);
			int[] tempPos = new int[2];
			int tempBlockIndex = int.Parse (selectedObject.name.Substring ("newBlock0".Length));
			sEventController.getBlockPosition (ref tempPos, interfacePosition, tempBlockIndex, !is1PTurn);
			if (tempPos [0] != beforePositionX || tempPos [1] != beforePositionY) {
				beforePositionX = tempPos [0];
				beforePositionY = tempPos [1];
				eventController.positionCheckValue positionCheck = sEventController.isPosiotionVerification (selectedObject, interfacePosition, !is1PTurn);
				sEventController.refreshField ();
				GameObject nextBlockObjectCopy = nextBlockObjCopyArray [positionCheck.blockIdx];

				// Remembers the first preview copy touched so the pressBreak cancel path in Update
				// can hide it.
				if(selectedObjectCopy == null) {
					selectedObjectCopy = nextBlockObjectCopy;
				}

				if (positionCheck.PosiotionVerification == true) {
					if (!nextBlockObjectCopy.activeSelf) {
						nextBlockObjectCopy.SetActive (true);
					}
					tempPos [0] = positionCheck.posx;
					tempPos [1] = positionCheck.posy;
					nextBlockObjectCopy.transform.position = sEventController.getBlockPositionVector (ref tempPos, positionCheck.blockType, !is1PTurn);
					sEventController.previewBreakLine (positionCheck.posx, positionCheck.posy, positionCheck.blockType, !is1PTurn);
				} else {
					if (nextBlockObjectCopy.activeSelf) {
						nextBlockObjectCopy.SetActive (false);
					}
				}
			}
		}

	}

	//터치시 플레이어가 무얼 눌렀는지 확인, 블럭을 집어들었는지 특정 버튼을 눌렀는지 확인
	GameObject getClickedObj(Vector3 touchPosition, int type) {
		Vector3 pos = sEventController.getTouchworldPosition (touchPosition);
		GameObject returnObject = null;

		// A single overlap test at the touch point picks the hit. Its tag then decides the action:
		// popup mask, preset block or rotate button.
		Collider2D hit2D = Physics2D.OverlapCircle (pos, sEventController.LD, sEventController.layerMask);
		if (hit2D != null) {
			if (touchBlock2P) {
				//nothing
			} else if (sEventController.touchBlock) {
				//특정 버튼과 팝업에 속한 마스크와의 터치 반응을 선택하는 핵심 if문
				if (hit2D.tag == "popupMask" && sInterfaceData2P.isShowPopup () && !touchBlockByADS) {
					if (sInterfaceData2P.isShowGameoverPopup ()) {
						//nothing - gameoverPopup 활성화시에는 마스크의 터치를 방지하는 역할
					} else if (sInterfaceData2P.isShowBattleStartPopup ()) {
						//nothing - battleStartPopup 활성화시에는 마스크의 터치를 방지하는 역할
					} else if (sInterfaceData2P.isShowPausePopup () && isPopupOutTouch (pos)) {
						hidePausePopup ();
					}
				}
			} else if (hit2D.tag == "presetBlock") {
				// Only a slot marked active by isNotMove can be picked up; otherwise null is
				// returned and nothing is dragged.
				int nextBlockIdx = int.Parse (hit2D.name.Substring ("newBlock".Length, 1));
				if (nextBlockObjActive [nextBlockIdx]) {
					returnObject = hit2D.gameObject;
				} else {
					Debug.Log ("움직일 수 없는 블럭");
				}
			} else if (hit2D.tag == "rotateButton") {
				// Rotation needs at least one remaining rotation. blockRotateAction is given
				// rotateBeforeFunction, which pays the cost and score, and rotateAfterFunction,
				// which checks line breaks.
				if (sInterfaceData2P.getRotateCount (is1PTurn) > 0) {
					eventStartedTurn = is1PTurn;
					sEventController.blockRotateAction (hit2D, rotateAfterFunction, rotateBeforeFunction);
				}
			}
		}
		return returnObject;
	}


	//스타 버튼 클릭시 전 스타 보상 및 스코어 연산 처리
	public void rotateBeforeFunction() {
		sInterfaceData2P.addRotateCount(eventStartedTurn, -1);
		sInterfaceData2P.addScore (eventStartedTurn, rotateAddScore);

	}

	//스타 버튼 클릭시 필드의 블럭 회전 및 완성된 블럭 체크
	public void rotateAfterFunction(int rotDotPosX, int rotDotPosY) {
		int[] breakCheckArr = new int[2];

		// true marks the check as coming from a rotation, and 1 is the score value passed on to
		// breakCheck.
		sEventController.breakCheck (ref breakCheckArr, rotDotPosX, rotDotPosY, true,
			breakAnimationBeforeAction, breakAnimationAfterAction, 1, !is1PTurn);
	}
	#endregion 터치와 버튼의 상호작용(핵심)


	//중복처리 되는 배열을 정리
	public void clearNextBlockArray() {
		// Destroys both the block and its copy for every filled slot. Slots are considered filled
		// only when the main block is non-null.
		for (int i = 0; i < nextBlockObjArray.Length; i++) {
			if (nextBlockObjArray [i] != null) {
				Destroy (nextBlockObjArray [i]);
				Destroy (nextBlockObjCopyArray [i]);
				nextBlockObjArray [i] = null;
				nextBlockObjCopyArray [i] = null;
			}
		}
	}

	#region Popup Method
	//pause 팝업 시 선택에 따라 데이터를 처리하는 로직
	public void showPausePopup(bool callerIs1P) {
		// Set before the lock check so the release of this tap is swallowed in Update's locked
		// mode even if the popup does not open.
		buttonPressTrigger = true;
		if(!sEventController.touchBlock) {
			adController.instance.netWorkCheck ();
			sEventController.touchBlock = true;
			int player1Score = sInterfaceData2P.getScore (true);
			int player2Score = sInterfaceData2P.getScore (false);
			sInterfaceData2P.showPausePopup (winScore, player1Score, player2Score, callerIs1P);
			if (is1PTurn) {
				interface1P.SendMessage ("pauseCall");
			} else {
				interface2P.SendMessage ("pauseCall");
			}
		}
	}

	/// <summary>
	/// Unlocks field input and resumes the current player's turn timer via pauseEnd.
	/// </summary>
	public void hidePausePopup() {
		sEventController.touchBlock = false;
		sInterfaceData2P.hidePausePopup ();
		if (is1PTurn) {
			interface1P.SendMessage ("pauseEnd");
		} else {
			interface2P.SendMessage ("pauseEnd");
		}
	}

	//게임오버시 선택에 따라 데이터를 처리하는 로직
	public void showGameoverPopup() {
		adController.instance.netWorkCheck ();
		// Locks input and stops both HUDs. An ad is always shown here, and a 1.5 second lock
		// blocks taps on the popup mask.
		sEventController.touchBlock = true;
		int player1Score = sInterfaceData2P.getScore (true);
		int player2Score = sInterfaceData2P.getScore (false);
		interface1P.SendMessage ("gameover");
		interface2P.SendMessage ("gameover");
		sInterfaceData2P.showGameoverPopup (winScore, player1Score, player2Score);
		//스코어 둘다 0 이여도 game over 상황일 때는 광고를 출력해야한다
		adController.instance.showAD (0, true);
		StartCoroutine(lockAndUnlock ());

		// The persistent play count sets which achievements get incremented: at count 3 all six
		// get incremented, at 60 only Challenger, Diamond, Platinum and Gold, and past 1000 none.
		int playCount = PlayerPrefs.GetInt ("battlePlayCount", 0);
		playCount++;
		PlayerPrefs.SetInt ("battlePlayCount", playCount);

		if (playCount <= 1000) {
			incrementAchievement ("Challenger");
		}
		if (playCount <= 500) {
			incrementAchievement ("Diamond");
		}
		if (playCount <= 300) {
			incrementAchievement ("Platinum");
		}
		if (playCount <= 100) {
			incrementAchievement ("Gold");
		}
		if (playCount <= 50) {
			incrementAchievement ("Silver");
		}
		if (playCount <= 5) {
			incrementAchievement ("Bronze");
		}
	}

	//메인으로 선택시 행동하는 방식
	public void backToTitle(bool showAD) {

		soundController.instance.playButtonSE ();
		// The ad is skipped when both scores are still 0; the return to the title screen itself is
		// left to the shared eventController.
		if (showAD) {
			int player1Score = sInterfaceData2P.getScore (true);
			int player2Score = sInterfaceData2P.getScore (false);
			//스코어 둘다 0 이면 광고 출력하지 않는다 Show Zero Score Playing 2 Player
			if (player1Score != 0 || player2Score != 0) {
				adController.instance.showAD (0, false);
			}
		}
		sEventController.backToTitle ();
	}
	#endregion Popup Method
}
