using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// BABF gets the number of cleared cells, with crossings counted once, and the number of cleared
/// lines; addScoreValue is not included.
/// </summary>
public delegate void breakAnimationBeforeFunc(int addScorePoint, int addRotatePointCount);
/// <summary>
/// Gets the field array after the broken lines are written back; it is called even when nothing
/// broke.
/// </summary>
public delegate void breakAnimationAfterFunc(ref int[] breakCheckArr);
/// <summary>
/// Gets the rotation dot's doubled coordinates, which are the lower-left cell of the turned 2x2
/// square.
/// </summary>
public delegate void starRotataionAfterFunc(int rotDotPosX, int rotDotPosY);
public delegate void starRotataionBeforeFunc();

public class eventController : MonoBehaviour {

    public int layerMask;

    private fieldData sFieldData;

    public float LD = 0.0001f;
    /// <summary>
    /// getBlockPreset reads this many children from blockPresetGroup, so the group must have at
    /// least that many.
    /// </summary>
    public int blockPresetCount = 10; // prefab 갯수
    private GameObject[] blockPreset;
    public GameObject[] newBlockPos;

    public GameObject helpShadow;
    /// <summary>
    /// Holds the x, y and block type of the shown hint, so hideHint can pass them back to showHint.
    /// </summary>
    int[] helpCellPos = new int[3];

    // 셀 하나의 길이
    float harfCellUnitX = 0.46f;
    /// <summary>
    /// Both values are half a cell, and the code doubles them for one cell (0.92 by 0.908 world
    /// units). A cell centre sits (x*2+1-8) half-cells out, so x = 0 gives -7 * 0.46 = -3.22.
    /// </summary>
    float harfCellUnitY = 0.454f;

    /// <summary>
    /// True while a break wave or a rotation runs; both coroutines clear it when they finish.
    /// </summary>
    public bool touchBlock;
    GameObject gameCanvas;
    float rotateTime = 0.1f;

    /// <summary>
    /// Base lift added by addYPosition before the per-shape half-cell offset.
    /// </summary>
    public float yPluseValue = 0.5f;

    /// <summary>
    /// fieldData must sit on the same GameObject, because every field read and write goes through
    /// it.
    /// </summary>
    void Awake() {
        sFieldData = GetComponent<fieldData>();     
    }

    // Use this for initialization
    void Start () {
        // 초기값 세팅
        layerMask = (1 << 8) | (1 << 9) | (1 << 10);

        // 해상도에 따른 ui resizing
        uiScaleResize();

        // 일정 시간에 꺼지지 않도록
        Screen.sleepTimeout = -1;

        // uiScaleResize looks up the canvas by itself, so calling it before this assignment is
        // fine.
        gameCanvas = GameObject.Find("gameCanvas");
    }

    /**
    *  @name UiScaleResize
    *  @desc ui 요소 해상도에 맞춰서 리사이징 하도록 설정
    *  @param null
    *  @return null
    */
    public void uiScaleResize() {
        // Uses the smaller of the two ratios so the 1080x1920 reference layout fits both ways. For
        // example, 1080x2400 gives 1.0 and 1.25, so the scale is 1.0.
        float ratio = 1;
        float wRatio = Screen.width;
        wRatio /= 1080;
        float hRatio = Screen.height;
        hRatio /= 1920;
        if (wRatio > hRatio) {
            ratio = hRatio;
        } else {
            ratio = wRatio;
        }

        GameObject gameCanvas = GameObject.Find("gameCanvas");
        CanvasScaler gameCanvasScaler = gameCanvas.GetComponent<CanvasScaler>();
        gameCanvasScaler.scaleFactor = ratio;

        GameObject popupCanvases = GameObject.Find("popupCanvas");
        CanvasScaler popupCanvasScaler = popupCanvases.GetComponent<CanvasScaler>();
        popupCanvasScaler.scaleFactor = ratio;
    }

    /**
    *  @name gameReady
    *  @desc 게임 준비를 위한 여러가지 함수 호출
    *  @param null
    *  @return null
    */
    public void gameReady(int playerCount) {
        // 블록 프리셋 정보 가져오기
        getBlockPreset(playerCount);
    }

    /**
    *  @name gameStart
    *  @desc 게임 시작을 위한 몇가지 함수 호출
    *  @param null
    *  @return null
    */
    public void gameStart() {
        sFieldData.filedReady();
    }

    /**
    *  @name setFieldData
    *  @desc 게임판 이차원 int 배열에 숫자 할당. 원하는 위치에 원하는 타입의 블럭을 놓는 함수
    *  @param int value              셋할 블럭 타입
    *  @param int x                  x 위치
    *  @param int y                  y 위치
    *  @return null
    */
    public void setFieldData(int x, int y, int value) {
        sFieldData.setFieldData(x, y, value);
    }

    /**
    *  @name getFieldData
    *  @desc 게임판 이차원 int 배열에서 원하는 위치의 블럭 타입을 가져온다.
    *  @param int x                  x 위치
    *  @param int y                  y 위치
    *  @return int                   블럭 타입
    */
    public int getFieldData(int x, int y) {
        return sFieldData.getFieldData(x, y);
    }

    /**
    *  @name breakCheck
    *  @desc 블럭부수기 모든 처리 전부를 도맡아 하는 핵심 함수. 마우스 클릭이 들어오면 모든 라인을 검색하며 부십니다.
    *  @param int[] rtArray          게임판 데이터를 반환
    *  @param int posx               블럭을 놓은 x위치
    *  @param int posy               블럭을 놓은 y위치
    *  @param bool isRotate          회전에 의한 체크인지 아닌지
    *  @return null
    */
    public void breakCheck(ref int[] rtArray, int posx, int posy, bool isRotate, breakAnimationBeforeFunc BABF, breakAnimationAfterFunc BAAF, int addScoreValue, bool invert) {
        // breakLineIdxY flags full columns and breakLineIdxX flags full rows, which is how
        // readyBreakAnimation reads them.
        bool[] breakLineIdxY = new bool[fieldData.defaultIdxY];
        bool[] breakLineIdxX = new bool[fieldData.defaultIdxX];
        sFieldData.breakCheck(ref breakLineIdxX, ref breakLineIdxY);
        // The animation and the field update run later in a coroutine, so the field data is still
        // unchanged when this returns.
        StartCoroutine(readyBreakAnimation(rtArray, breakLineIdxX, breakLineIdxY, posx, posy, isRotate, BABF, BAAF, addScoreValue, invert));
    }

    /**
    *  @name readyBreakAnimation
    *  @desc 부숴질 라인을 받아 점수 이펙트, 부숴짐 애니메이션, 데이터 갱신을 차례로 진행한다.
    *  @param int[] rtArray          게임판 데이터
    *  @param bool[] breakLineIdxX   부숴질 가로 라인
    *  @param bool[] breakLineIdxY   부숴질 세로 라인
    *  @return null
    */
    IEnumerator readyBreakAnimation(int[] rtArray, bool[] breakLineIdxX, bool[] breakLineIdxY, int posx, int posy, bool isRotate, breakAnimationBeforeFunc BABF, breakAnimationAfterFunc BAAF, int addScoreValue, bool invert) {
        bool useXBreak = false;
        bool useYBreak = false;
        int tempXBreakIdx = 0;
        int breakCountX = 0;
        int breakCountY = 0;

        // duble값 체크
        // duble 체크를 위한 형식이 다르므로 y선 계산 x선 계산 따로해여 한다.
        for (int xIdx = 0; xIdx < fieldData.defaultIdxX; xIdx++) {
            if (breakLineIdxY [xIdx]) {
                useXBreak = true;
                breakCountX++;
                // Keeps the last full column; if there are full rows too, it becomes the crossing
                // point below.
                tempXBreakIdx = xIdx;
            }
        }
        for (int yIdx = 0; yIdx < fieldData.defaultIdxY; yIdx++) {
            if (breakLineIdxX [yIdx]) {
                useYBreak = true;
                breakCountY++;

                // duble이면 axis를 교차 지점으로 할당
                if (useXBreak) {
                    // With both row and column breaks, the popup and the wave start from where the
                    // last full column crosses the last full row.
                    posx = tempXBreakIdx;
                    posy = yIdx;
                }
            }
        }
        // The score popup is on unless the "useScoreEffect" preference holds something other than
        // 1; scoreCount only feeds that popup.
        bool useScoreEffect = PlayerPrefs.GetInt("useScoreEffect", 1) == 1;
        int scoreCount = 0;
        if (useScoreEffect) {
            if (useYBreak && useXBreak) {
                // Rows times width plus columns times height, minus the crossings that were
                // counted twice. On an 8x8 field, one row and one column give 8 + 8 - 1 = 15, plus
                // addScoreValue.
                scoreCount = (breakCountY*fieldData.defaultIdxX) + (breakCountX*fieldData.defaultIdxY) - (breakCountY * breakCountX) + addScoreValue;
            } else if (useYBreak) {
                scoreCount = (breakCountY * fieldData.defaultIdxX) + addScoreValue;
            } else if (useXBreak) {
                scoreCount = (breakCountX * fieldData.defaultIdxY) + addScoreValue;
            }else {
                // 보너스 점수
                scoreCount = addScoreValue;
            }
            StartCoroutine(playAddScoreEffect(posx, posy, scoreCount, invert, false, isRotate));
        }

        
        if (useYBreak || useXBreak) {
            // Repaints from the field data first, so the wave starts from the current colors.
            refreshField();

            // axis뿐인 경우 블럭타입을 가져올 vaule를 할당해준다.
            // double 타입인 경우는 사전에 할당이 끝났으니 제외
            if (!isRotate) {
                // Subtracts one because setBlockColor adds it back, so full lines take the color
                // stored at the placed cell. Rotations skip this recolor.
                int blockType = getFieldData(posx, posy);
                blockType -= 1;

                // 전체 블럭 색 칠 하지 않고, 부숴질 라인 블럭만 색 칠
                if (useYBreak) {
                    for (int y = 0; y < fieldData.defaultIdxY; y++) {
                        if (breakLineIdxX[y]) {
                            for (int x = 0; x < fieldData.defaultIdxX; x++) {
                                GameObject blockRows = GameObject.Find("fieldRow" + y.ToString());
                                // A missing cell returns null and is skipped, but a missing row
                                // throws.
                                Transform block = blockRows.transform.FindChild("fieldCell" + x.ToString());

                                if (block != null) {
                                    setBlockColor(block.gameObject, blockType, false);
                                }
                            }
                        }
                    }
                }
                
                if (useXBreak) {
                    for (int x = 0; x < fieldData.defaultIdxX; x++) {
                        if (breakLineIdxY[x]) {
                            for (int y = 0; y < fieldData.defaultIdxY; y++) {
                                GameObject blockRows = GameObject.Find("fieldRow" + y.ToString());
                                Transform block = blockRows.transform.FindChild("fieldCell" + x.ToString());
                                if (block != null) {
                                    setBlockColor(block.gameObject, blockType, false);
                                }
                            }
                        }
                    }
                }
            }

            // 콤보카운트 올리기
            if (BABF != null) BABF(((breakCountY * fieldData.defaultIdxX) + (breakCountX * fieldData.defaultIdxY) - (breakCountY * breakCountX)), breakCountX + breakCountY);


            // rt arr을 갱신하지 않으면 블럭이 보여지지 않음. 그렇지만 블럭의 데이터가 setting되지 않았으므로
            // field 데이터 업데이트보다는 블럭 셋팅 후 이작업을 진행해야 한다.
            touchBlock = true;
            // The wave spreads out from posx along full rows, one cell per 0.1 s step; eight steps
            // reach seven cells on either side.
            for (int rangeValue = 0; rangeValue < 8; rangeValue++) {

                bool isBreak = false;

                if (useYBreak) {
                    // 두 갯수의 x좌표의 값
                    int xMaxValue = posx + rangeValue;
                    int xMinValue = posx - rangeValue;
                    // 각각이 0보다 크거나 같은지 확인하고, 아닌다면 0으로치환
                    bool xMaxValueActive = true;
                    bool xMinValueActive = true;
                    // At distance 0 both ends are the same cell, so only the min side plays.
                    if (xMinValue == xMaxValue) {
                        xMaxValueActive = false;
                    }
                    // Ends past the field are marked inactive and play nothing this step.
                    if (xMaxValue > fieldData.defaultIdxX) {
                        xMaxValueActive = false;
                        xMaxValue = fieldData.defaultIdxX;
                    }
                    if (xMinValue < 0) {
                        xMinValueActive = false;
                        xMinValue = 0;
                    }

                    for (int y = 0; y < fieldData.defaultIdxY; y++) {


                        if (breakLineIdxX[y]) {
                            if (xMinValueActive) {
                                isBreak = true;

                                playBreakAnimation(xMinValue, y, posx, posy, isRotate);
                            }
                            if (xMaxValueActive) {
                                isBreak = true;

                                playBreakAnimation(xMaxValue, y, posx, posy, isRotate);
                            }

                        }
                    }
                }

                // Same wave along full columns, centred on posy.
                if (useXBreak) {
                    // 두 갯수의 x좌표의 값
                    int yMaxValue = posy + rangeValue;
                    int yMinValue = posy - rangeValue;
                    // 각각이 0보다 크거나 같은지 확인하고, 아닌다면 0으로치환
                    bool yMaxValueActive = true;
                    bool yMinValueActive = true;
                    if (yMinValue == yMaxValue) {
                        yMaxValueActive = false;
                    }
                    if (yMaxValue > fieldData.defaultIdxY) {
                        yMaxValueActive = false;
                        yMaxValue = fieldData.defaultIdxY;
                    }
                    if (yMinValue < 0) {
                        yMinValueActive = false;
                        yMinValue = 0;
                    }

                    for (int x = 0; x < fieldData.defaultIdxX; x++) {


                        if (breakLineIdxY[x]) {
                            if (yMinValueActive) {
                                isBreak = true;

                                playBreakAnimation(x, yMinValue, posx, posy, isRotate);
                            }
                            if (yMaxValueActive) {
                                isBreak = true;

                                playBreakAnimation(x, yMaxValue, posx, posy, isRotate);
                            }

                        }
                    }
                }

                // One break sound per step, played only if some end in that step was in range.
                if (isBreak) soundController.instance.playBlockBreakSE();

                yield return new WaitForSeconds(0.1f);
            }

            // The field data is written only after the wave, because playBreakAnimation reads each
            // cell's value to pick its effect and skips cells at zero or below.
            touchBlock = false;
            sFieldData.fieldRowDataBreak(ref rtArray, ref breakLineIdxX, ref breakLineIdxY);

            // 잔존 이펙트 삭제
            GameObject[] effects = GameObject.FindGameObjectsWithTag("effect");
            // Removes the break effects that playBreakAnimation left, found by the "effect" tag.
            for (int i = 0; i < effects.Length; i++) {
                Destroy(effects[i]);
            }
        }

        // BAAF is called without a null check and whether or not a line broke, so callers must
        // always pass one.
        BAAF(ref rtArray);
    }

    /// <summary>
    /// Places the popup at the player's roll button instead of at a cell.
    /// </summary>
    public void callPlayAddScoreEffectByRotate(int x, int y, int addScore, bool invert) {
        StartCoroutine(playAddScoreEffect(x, y, addScore, invert, true));
    }

    /**
    *  @name playAddScoreEffect
    *  @desc 블럭이 부숴질때 스코어를 표현하기 위한 애니메이션을 플레이하도록 한다.
    *  @param x                  x 위치
    *  @param y                  y 위치
    *  @return null
    */
    IEnumerator playAddScoreEffect(int x, int y, int addScore, bool invert, bool rotateStar = false, bool isRotate = false) {
        float xPosValue = 0.0f;
        float yPosValue = 0.0f;

        // Uses the 2p button when invert is set, otherwise the 1p one; if the button is missing,
        // the popup appears at the origin.
        if (rotateStar) {
            string nameTree = string.Empty;
            if (invert) {
                nameTree = "gameCanvas/2p/ui_2p_rollbutton";
            } else {
                nameTree = "gameCanvas/1p/ui_2p_rollbutton";
            }

            GameObject rollbutton = GameObject.Find(nameTree);
            if (rollbutton != null) {
                xPosValue = rollbutton.transform.position.x;
                yPosValue = rollbutton.transform.position.y;
            }            
        } else {
            // 블럭이 부숴 질 위치를 구해 뒤에있는 블럭의 값을 변경한다.
            if (isRotate) {
                // A rotation popup sits on the corner between cells: x*2+2 instead of x*2+1, and y
                // half a cell higher. invert adds one more half-cell.
                xPosValue = (x * 2 + 2) - 8;
                yPosValue = (y * 2 + 1.5f) - 8;
                if (invert) {
                    yPosValue += 1;
                }
            } else {
                // Columns 0 and 7 are pulled in by one, so the popup is placed no further out than
                // columns 1 or 6.
                if (x == 0) {
                    x += 1;
                } else if (x == 7) {
                    x -= 1;
                }
                xPosValue = (x * 2 + 1) - 8;
                yPosValue = (y * 2 + 1) - 8;
            }

            xPosValue *= harfCellUnitX;
            yPosValue *= harfCellUnitY;
        }



        GameObject prefab = Resources.Load("Prefabs/pointPlusText") as GameObject;
        int invertValiue = 0;
        if(invert) {
            invertValiue = 1;
        }
        // (0,0,1,0) when inverted is a 180-degree turn about z; (0,0,0,1) is no rotation.
        GameObject effectBlock = Instantiate(prefab, new Vector3(xPosValue, yPosValue, 0), new Quaternion(0, 0, invertValiue, 1 - invertValiue), gameCanvas.transform);
        effectBlock.name = "scoreEffect";
        effectBlock.transform.localScale = new Vector3(2, 2, 1);

        Text numberEffect = effectBlock.transform.Find("NumberEffect").gameObject.GetComponent<Text>();
        numberEffect.text = addScore.ToString();

        // 플레이한 이펙트를 없앤다.
        yield return new WaitForSeconds(0.5f);
        // Each popup removes itself after 0.5 s.
        Destroy(effectBlock);
    }

    /**
    *  @name playBreakAnimation
    *  @desc 블럭이 부숴질때 플레이하도록 한다.
    *  @param int x                  x 위치
    *  @param int y                  y 위치
    *  @return null
    */
    void playBreakAnimation(int x, int y, int defPosx, int defPosy, bool isRotate) {
        // Cells at zero or below play no effect.
        int valueToBeErased = getFieldData(x, y);
        int valueCenterOfErase = 0;
        // The effect color comes from the placed block's cell, or from the cell itself after a
        // rotation.
        if(isRotate) {
            valueCenterOfErase = getFieldData(x, y);            
        } else {
            valueCenterOfErase = getFieldData(defPosx, defPosy);
        }
        

        // 없어진 칸에 이펙트를 넣는다.
        // 블럭이 부숴질 때 위치
        // 블럭이 wall에 닿이지 않았을때는 무시한다.
        if (valueToBeErased > 0) {
            // 지워짐 색으로 변경
            GameObject targtBlock = getGameFieldCell(x, y);
            // -1 becomes 0 inside setBlockColor, which clears the sprite.
            setBlockColor(targtBlock, -1, false);

            string spriteName = "Prefabs/blockBreak";


            // Values 6 to 10 share the five break prefabs with values 1 to 5; for example, 7 loads
            // "blockBreak02".
            if (valueCenterOfErase > 5) valueCenterOfErase -= 5;
            spriteName += "0" + valueCenterOfErase.ToString();    
            GameObject prefab = Resources.Load(spriteName) as GameObject;
            GameObject effectBlock = Instantiate(prefab);

            // 부숴질 블럭 좌표 생성
            float xPosValue = (x * 2 + 1) - 8;
            xPosValue *= harfCellUnitX;
            float yPosValue = (y * 2 + 1) - 8;
            yPosValue *= harfCellUnitY;


            // Assigning a tag throws unless "effect" is defined in the project's tags;
            // readyBreakAnimation uses this tag to find and remove leftovers.
            effectBlock.name = effectBlock.tag = "effect";
            effectBlock.transform.position = new Vector3(xPosValue, yPosValue, 0);
        }
        
    }

    /**
    *  @name getGameFieldCell
    *  @desc 게임판 x와 y를 가지고 playField프리팹에서 FindChild를 통해서 블럭 찾아 리턴
    *  @param posx              x 위치
    *  @param posy              y 위치
    *  @return GameObject       찾아 낸 블럭 오브젝트 리턴
    */
    public GameObject getGameFieldCell(int posx, int posy) {
        // Unlike refreshField there is no null check here, so the row and the cell must exist.
        GameObject fieldRow = GameObject.Find("fieldRow" + posy.ToString());
        GameObject fieldCell = fieldRow.transform.FindChild("fieldCell" + posx.ToString()).gameObject;

        return fieldCell;
    }

    /**
    *  @name refreshField
    *  @desc 게임판을 다시 그림 우선 검은색판이 배경이기 때문에 1이 되는 셀만 그리도록 한다.
    *  @param null
    *  @return null
    */
    public void refreshField() {
        // 가로, 세로를 돌면서 color 변환
        int xMaxCount = fieldData.defaultIdxX;
        int yMaxCount = fieldData.defaultIdxY;
        for (int y = 0; y < yMaxCount; y++) {
            GameObject fieldRow = GameObject.Find("fieldRow" + y.ToString());

            for (int x = 0; x < xMaxCount; x++) {
                Transform fieldCell = fieldRow.transform.FindChild("fieldCell" + x.ToString());
                if (fieldCell != null) {
                    // Passes the field value minus one because setBlockColor adds it back, so 0
                    // shows no sprite and 1 shows block_01.
                    setBlockColor(fieldCell.gameObject, (getFieldData(x, y)-1), false);
                }
            }
        }

        // Any drop preview is hidden once the field is redrawn.
        if (helpShadow != null) {
            // 블럭 떨어지기 예상지 끔
            if (helpShadow.activeSelf) helpShadow.SetActive(false);
        }
        
    }

    /**
    *  @name setBlockColor
    *  @desc 호출수 가장 많은 함수로, 플레이되는 블럭의 색을 수정해준다. 여기서 자식 체크를 할건지에 대한 boolean도 체크
    *  @param GameObject blockObj           색깔을 변경할 블럭
    *  @param int blockType                 블럭의 타입
    *  @param bool isCopy                   intance 체크
    *  @return null
    */
    public void setBlockColor(GameObject blockObj, int blockType, bool isCopy) {
        // The input is shifted up by one. After the shift, -2 clears the sprite, other negatives
        // show block_over and 0 leaves it empty. 1 to 5 load block_01 to block_05, and 6 to 10
        // reuse those same five.
        SpriteRenderer blockSprite = blockObj.GetComponent<SpriteRenderer>();

        blockType += 1;

        if (blockType == -2) {
            // 지워짐
            blockSprite.sprite = null;
        } else {
            string textureSrc = "block_";
            // check
            if (blockType < 0) {
                textureSrc = "block_over";
            } else if (blockType > 5) {
                textureSrc += "0" + (blockType-5).ToString();
            } else {
                textureSrc += "0" + blockType.ToString();
            }
            Sprite texSprite = null;
            if (blockType != 0) {
                texSprite = Resources.Load<Sprite>("Sprites/block/"+textureSrc);
            }

            blockSprite.sprite = texSprite;

            // 복사본은 반투명 재질로 한 단계 뒤에 그린다.
            if (isCopy) {
                blockSprite.material = Resources.Load("harfAlpha") as Material;
                // Each call on the same copy lowers sortingOrder again, so a copy should be
                // colored once.
                blockSprite.sortingOrder -= 1;
            }
        }
    }

    /**
    *  @name getBlockPreset
    *  @desc 블럭 프리셋 오브젝트 배열을 ui본체로 부터 찾아온다.
    *  @param int playerCount              플레이 인원수
    *  @return null
    */
    void getBlockPreset(int playerCount) {
        // 블럭 프리셋을 찾이 위해 배열 선언
        blockPreset = new GameObject[blockPresetCount];
        GameObject presetGroup = GameObject.Find("blockPresetGroup");
        if (presetGroup != null) {
            // 배열에 게임오브젝트 라벨을 참조
            for (int i = 0; i < blockPresetCount; i++) {
                // GetChild throws if the group has fewer than blockPresetCount children; a missing
                // group leaves every slot null.
                blockPreset[i] = presetGroup.transform.GetChild(i).gameObject;
            }
        }

        // 플레이어 인원에 대한 블럭 생성 위치 정하기
        if (playerCount == 1) {
            // 프리셋 위치 정하기 부터
            newBlockPos = new GameObject[3];
            // Only one player finds spawn points here; two players or any other count keep the
            // current newBlockPos.
            GameObject blockPosGroup = GameObject.Find("newBlockPosGroup");
            if (blockPosGroup != null) {
                for (int i = 0; i < 3; i++) {
                    newBlockPos[i] = blockPosGroup.transform.GetChild(i).gameObject;
                }
            }
        } else if (playerCount == 2) {

        }
    }

    /**
    *  @name makeBlock
    *  @desc 블럭 타입에 맞는 프리팹을 생성하고 각 셀의 색을 입혀주는 함수
    *  @param Vector3 genPosition          생성 위치
    *  @param int type                     블럭 타입
    *  @param int makeIdx                  생성 번호
    *  @param bool isCopy                  복사본 여부
    *  @return GameObject                  생성된 블럭
    */
    public GameObject makeBlock(Vector3 genPosition, int type, int makeIdx, bool isCopy) {
        GameObject prefab = Resources.Load("Prefabs/blockPreset" + type.ToString()) as GameObject;
        GameObject spawnBlock = Instantiate(prefab);
        // The name encodes index and type; index 2 with type 7 gives "newBlock27".
        // isPosiotionVerification and addYPosition parse it back, so makeIdx must be a single
        // digit.
        spawnBlock.name = "newBlock" + makeIdx.ToString() + type.ToString();

        // 생성후 로테이션값 조절
        spawnBlock.transform.position = genPosition;
        int childCount = spawnBlock.transform.childCount;
        for (int i = 0; i < childCount; i++) {
            GameObject blockObj = spawnBlock.transform.GetChild(i).gameObject;
            // Each child cell gets the preset's type color, and copies also get the translucent
            // material.
            setBlockColor(blockObj, type, isCopy);
        }
        return spawnBlock;
    }

    /**
    *  @name rotateStarCheck
    *  @desc 회전 아이콘을 키고 끌 수 있는 조건을 체크하여 onOff
    *  @param null
    *  @return null
    */
    public void rotateStarCheck() {
        // Dots form a 4x4 grid, and each dot covers the 2x2 cells starting at (2x, 2y).
        for (int yPosValue = 0; yPosValue < 4; yPosValue++) {
            for (int xPosValue = 0; xPosValue < 4; xPosValue++) {
                rotateAbleAction(isRotateAble(xPosValue, yPosValue), xPosValue, yPosValue);
            }
        }
    }

    public void rotateStarAllOff() {
        for (int yPosValue = 0; yPosValue < 4; yPosValue++) {
            for (int xPosValue = 0; xPosValue < 4; xPosValue++) {
                rotateAbleAction(false, xPosValue, yPosValue);
            }
        }
    }

    /**
    *  @name rotateAbleAction
    *  @desc 스타 회전을 키고 끄는 옵션은 겸함
    *  @param bool rotateAble         
    *  @param int aPosx             
    *  @param int aPosy             
    *  @return null
    */
    void rotateAbleAction(bool rotateAble, int aPosx, int aPosy) {
        GameObject RTDotRow = GameObject.Find("RTDotRow"+aPosy.ToString());
        Transform rotateStar = RTDotRow.transform.FindChild("rotateButton"+aPosx.ToString());
        if (rotateAble) {
            rotateStar.gameObject.SetActive(true);
        } else {
            rotateStar.gameObject.SetActive(false);
        }
    }


    /**
    *  @name isRotateAble
    *  @desc 해당 스타가 회전을 할 수 있는 조건에 대해 전부 체크
    *  @param int aPosx         블럭별 x 위치
    *  @param int aPosy         블럭별 y 위치
    *  @return bool             체크한 값을 불값으로 반환
    */
    bool isRotateAble(int aPosx, int aPosy) {
        // A dot can turn only when its square mixes empty and filled cells; turning an all-empty
        // or all-filled square would change nothing.
        bool rt = false;
        int[] arrBlock = new int[4];

        // 각각의 점의 위치에 대한 기본값을 만져주인다.
        int posx = aPosx*2;
        int posy = aPosy*2;

        bool checkAllZero = true;
        bool checkAllUp = true;
        for (int i = 0; i < 4; i++) {
            switch (i) {
                // The order walks the square: (x+1,y), (x+1,y+1), (x,y+1), (x,y). rotateFieldCell
                // writes the values back in this order, shifted by one.
                case 0: arrBlock[i] = getFieldData(posx + 1, posy); break;
                case 1: arrBlock[i] = getFieldData(posx + 1, posy + 1); break;
                case 2: arrBlock[i] = getFieldData(posx, posy + 1); break;
                case 3: arrBlock[i] = getFieldData(posx, posy); break;
                default: break;
            }
            if (arrBlock[i] == 0) {
                checkAllUp = false;
            } else {
                checkAllZero = false;
            }

            if (!checkAllZero && !checkAllUp) {
                rt = true;
            }
        }
        return rt;
    }

    /**
    *  @name getBlockData
    *  @desc 블럭 좌표배열계산 도움을 주는 4*4 블럭들의 실제 모습을 그리기 위함 함수
    *  @param int[,] rtArray         rtArray를 통해 블럭 모양 의미정보 배열을 받아 셋해준다. 
    *  @param int type               블럭 타입
    *  @param bool reverse           뒤집기 유무
    *  @return null
    */
    public void getBlockData(ref bool[,] rtArray, int type, bool reverse) {
        
        // This only sets cells to true, so rtArray must arrive cleared, and unknown types leave it
        // empty. The first index is the x offset 0..2 and the second the y offset 0..3, with (1,1)
        // on the anchor cell.
        switch (type) {
            case 0:
                rtArray[1, 1] = true;
            break;
            case 1:
                rtArray[1, 1] = true;
                rtArray[1, 2] = true;
            break;
            case 2:
                if (reverse) {
                    rtArray[2, 2] = true;
                    rtArray[1, 2] = true;
                    rtArray[2, 1] = true;
                } else {
                    rtArray[1, 1] = true;
                    rtArray[1, 2] = true;
                    rtArray[2, 1] = true;
                }                
            break;
            case 3:
                rtArray[0, 1] = true;
                rtArray[1, 1] = true;
                rtArray[2, 1] = true;
            break;
            case 4:
                rtArray[1, 1] = true;
                rtArray[1, 2] = true;
                rtArray[2, 1] = true;
                rtArray[2, 2] = true;
            break;
            case 5:
                // Reversed type 5 equals unreversed type 6, and vice versa.
                if (reverse) {
                    rtArray[0, 1] = true;
                    rtArray[1, 1] = true;
                    rtArray[2, 1] = true;
                    rtArray[1, 0] = true;
                } else {
                    rtArray[0, 1] = true;
                    rtArray[1, 1] = true;
                    rtArray[2, 1] = true;
                    rtArray[1, 2] = true;
                }                
            break;
            case 6:
                if (reverse) {
                    rtArray[0, 1] = true;
                    rtArray[1, 1] = true;
                    rtArray[2, 1] = true;
                    rtArray[1, 2] = true;
                } else {
                    rtArray[0, 1] = true;
                    rtArray[1, 1] = true;
                    rtArray[2, 1] = true;
                    rtArray[1, 0] = true;
                }                
            break;
            case 7:
                rtArray[1, 0] = true;
                rtArray[1, 1] = true;
                rtArray[1, 2] = true;
                rtArray[1, 3] = true;
            break;
            case 8:
                rtArray[0, 1] = true;
                rtArray[1, 1] = true;
                rtArray[2, 1] = true;
                rtArray[1, 0] = true;
                rtArray[1, 2] = true;
            break;
            case 9:
                rtArray[0, 0] = true; rtArray[1, 0] = true; rtArray[2, 0] = true;
                rtArray[0, 1] = true; rtArray[1, 1] = true; rtArray[2, 1] = true;
                rtArray[0, 2] = true; rtArray[1, 2] = true; rtArray[2, 2] = true;
            break;
        }
    }

    /**
    *  @name viticalReversArray
    *  @desc 블럭 도움주는 블럭어레이를 수직으로 뒤집음
    *  @param bool[,] rtArray      블럭 도움 인수를 참조
    *  @return null
    */
    public void viticalReversArray(ref bool[,] rtArray) {
        // Works from a copy because reading in place would overwrite cells that are still to be
        // read.
        bool[,] copyArray = new bool[4, 4];

        // 자체 복사
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 4; j++) {
                copyArray[i, j] = rtArray[i, j];
            }
        }

        // 수직으로 값 바꿈
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 4; j++) {
                // Both indices mirror, which turns the 4x4 grid 180 degrees, so [1,1] goes to
                // [2,2]. showHint also turns the hint 180 degrees when reversed.
                rtArray[i, j] = copyArray[3 - i, 3 - j];
            }
        }
    }

    /**
    *  @name isVerification
    *  @desc 블럭을 놓을 수 있는지 확인.
    *  @param int[,] blockData      블럭모양에 대한 정보
    *  @param int[] blockPosition   블럭위치
    *  @return bool                 놓을수 있는지 반환
    */
    public bool isVerification(ref bool[,] blockData, ref int[] blockPosition) {
        bool isRightPosition = true;

        for (int y = 0; y < 4; y++) {
            if (isRightPosition) {
                for (int x = 0; x < 4; x++) {
                    if (isRightPosition) {
                        if (blockData[y, x]) {
                            // 검증할 위치값이 이미 점이 찍혀있다면 부정
                            int verifField = getFieldData(blockPosition[0] - 1 + y, blockPosition[1] - 1 + x);
                            if (verifField > 0 || verifField < 0) {
                                isRightPosition = false;
                            }

                        }
                    } else break;
                }
            } else break;
        }

        return isRightPosition;
    }

    /**
    *  @name showHint
    *  @desc 블럭모양 이미지데이터를 그리도록 함수 호출
    *  @param bool type                    켜고 끄는 옵션
    *  @param int fieldPosX                x 위치
    *  @param int fieldPosY                y 위치
    *  @param int blockType                블럭 타입
    *  @param bool reverse                 뒤집기 유무
    *  @return null
    */
    public void showHint(bool type, int fieldPosX, int fieldPosY, int blockType, bool reverse) {
        Sprite helpBlockSprite;
        bool[,] helpData = new bool[4, 4];

        if (type) {
            helpBlockSprite = Resources.Load<Sprite>("Sprites/block/help_block");

            helpCellPos[0] = fieldPosX;
            helpCellPos[1] = fieldPosY;
            helpCellPos[2] = blockType;

            // Only one hint exists at a time; the old one is destroyed before a new one is made.
            if (helpShadow != null) {
                Destroy(helpShadow);
                helpShadow = null;
            }
            // makeIdx 9 names the hint "newBlock9" followed by its type.
            helpShadow = makeBlock(getBlockPositionVector(ref helpCellPos, blockType, reverse), blockType, 9, false);

            if (reverse) {
                helpShadow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            } else {
                helpShadow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            // Layer 0 is outside layerMask, which covers layers 8, 9 and 10.
            helpShadow.layer = 0;
            int childCount = helpShadow.transform.childCount;
            for (int i = 0; i < childCount; i++) {
                Transform blockObj = helpShadow.transform.GetChild(i);
                SpriteRenderer blockSprite = blockObj.GetComponent<SpriteRenderer>();
                blockSprite.sprite = helpBlockSprite;
            }
        } else {
            Destroy(helpShadow);
            helpShadow = null;
        }
    }

    /**
    *  @name hideHint
    *  @desc 블럭 도움 이미지 삭제
    *  @param null
    *  @return null
    */
    public void hideHint() {
        if (helpShadow != null) {
            showHint(false, helpCellPos[0], helpCellPos[1], helpCellPos[2], false);
            // Clearing the stored type marks that no hint is shown.
            helpCellPos[2] = 0;
        }
    }
    
    /**
    *  @name getTouchworldPosition
    *  @desc 주어진 포지션의 월드 포지션 값.
    *  @param Vector3 touchPosition     포지션값
    *  @return Vector3                  월드포지션의 값
    */
    public Vector3 getTouchworldPosition(Vector3 touchPosition) {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, 0));
        // Flattened to z 0, the plane every block and effect position here uses.
        worldPosition.z = 0;
        return worldPosition;    
    }

    /**
    *  @name getWorldToScreen
    *  @desc 주어진 포지션의 화면 포지션 값.
    *  @param Vector3 worldPosition     포지션값
    *  @return Vector3                  화면포지션의 값
    */
    public Vector3 getWorldToScreen(Vector3 worldPosition) {
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
        screenPosition.z = 0;
        return screenPosition;
    }

    /**
    *  @name getBlockPosition
    *  @desc x와 y 의 위치를 배열을 돌려 체크
    *  @param Vector3 focusPosition     포지션값
    *  @param int[] blockPosition       x와 y를 반환하는 배열의 참조
    *  @param int type                  블럭 타입
    *  @param bool reverse              뒤집힘 여부
    *  @return null
    */
    public void getBlockPosition(ref int[] blockPosition, Vector3 focusPosition, int type, bool reverse) {
        GameObject gameField = GameObject.Find("gameField");
        
        Vector3 worldPosition = getTouchworldPosition(focusPosition);

        // 내부적으로 계산의 핸디캡을 여기서 해준다.
        float catchHandiX = 0;
        float catchHandiY = 0;
        // Half-cell offsets for shapes whose centre falls between cells. getBlockPositionVector
        // uses the same table, so change both together.
        switch (type) {
            // 기본적으로 블럭들은 블럭 생성 렉트 블럭의 위치를 y 0f 좌표로 한다.
            // 가운데의 기점으로 블럭 모양 그리기 때문에 여기서 이동 해준다.
            default:
            case 0: case 3: case 8: case 9:
                
            break;
            case 1: case 7:
                catchHandiY += 0.5f;
            break;
            case 5:
                if (reverse) {
                    catchHandiY -= 0.5f;
                } else {
                    catchHandiY += 0.5f;
                }
            break;
            case 2:
                catchHandiY += 0.5f;
                catchHandiX += 0.5f;
            break;
            case 4:
                catchHandiX += 0.5f;
                catchHandiY += 0.5f;
            break;
            case 6:
                if (reverse) {
                    catchHandiY += 0.5f;
                } else {
                    catchHandiY -= 0.5f;
                }
            break;
        }

        float gameFieldWidth = harfCellUnitX * fieldData.defaultIdxX;
        float gameFieldHeight = harfCellUnitY * fieldData.defaultIdxY;
        // Distance from the field's left edge in whole cells, floored. With 8 columns, the field
        // at x 0 and a touch at x 0: (3.68 + 0) / 0.92 = 4, so column 4.
        blockPosition[0] = (int)Mathf.Floor((gameFieldWidth - gameField.transform.position.x + worldPosition.x) / (harfCellUnitX * 2) - catchHandiX);
        blockPosition[1] = (int)Mathf.Floor((gameFieldHeight - gameField.transform.position.y + worldPosition.y) / (harfCellUnitY * 2) - catchHandiY);
    }

    /**
    *  @name previewBreakLine
    *  @desc 블럭을 놓을시 없어질 블럭을 미리보기 위함. + 예측 라인 계산기
    *  @param int posx    x 위치
    *  @param int posy    y 위치
    *  @param int blockType    블럭 타입
    *  @param bool reverse     뒤집기 유무
    *  @return null
    */
    public void previewBreakLine(int posx, int posy, int blockType, bool reverse) {
        int xMaxValue = fieldData.defaultIdxX;
        int yMaxValue = fieldData.defaultIdxY;
        int[,] arrBounadryBox = new int[2, 2] { { 0, 0 }, { 0, 0 } };
        int[,] arrReactBlockPosition = new int[2, 2];
        bool[,] dataBlocks = new bool[4,4];
        getBlockData(ref dataBlocks, blockType, reverse);


        
        // 블럭이 놓일 칸의 좌우 뒤 상하 구해오기
        // 경계 영역 검색 증가
        if (posx-1 > 0) {
            // The search box covers columns posx-1 to posx+1 and rows posy-1 to posy+2, clamped to
            // the field, to match the 3 by 4 shape grid.
            arrBounadryBox[0, 0] = posx - 1;
        } else {
            arrBounadryBox[0, 0] = 0;
        }
        if (posy - 1 > 0) {
            arrBounadryBox[1, 0] = posy - 1;
        } else {
            arrBounadryBox[1, 0] = 0;
        }
        if (posx + 2 > xMaxValue) {
            arrBounadryBox[0, 1] = xMaxValue;
        }else {
            arrBounadryBox[0, 1] = posx + 2;
        }
        if (posy + 3 > yMaxValue) {
            arrBounadryBox[1, 1] = yMaxValue;
        } else {
            arrBounadryBox[1, 1] = posy + 3;
        }

        bool[] breakLineIdxY = new bool[xMaxValue];
        bool[] breakLineIdxX = new bool[yMaxValue];

        // 블럭 크기만큼 다른 정보 가져와서 이미지 갱신.
        arrReactBlockPosition[0, 0] = posx - 1;
        arrReactBlockPosition[1, 0] = posy - 1;
        arrReactBlockPosition[0, 1] = posx + 2;
        arrReactBlockPosition[1, 1] = posy + 3;

        // Each row in the box starts as full and drops out at the first cell that is still empty
        // with the shape overlaid.
        for (int y = arrBounadryBox[1,0]; y < arrBounadryBox[1,1]; y++) {
            breakLineIdxX[y] = true;
            for (int x = 0; x < xMaxValue; x++) {
                // 블럭에 대한 좌표값
                int sCheckField = getFieldData(x, y);
                if (x >= arrBounadryBox[0, 0] && x <= arrBounadryBox[0, 1] && x-arrReactBlockPosition[0,0] >= 0 && x-arrReactBlockPosition[0, 0] < 4 && y-arrReactBlockPosition[1, 0] >= 0 && y-arrReactBlockPosition[1, 0] < 4 && dataBlocks[x - arrReactBlockPosition[0, 0], y - arrReactBlockPosition[1, 0]]) {
                    sCheckField = 1;
                }

                // 있다면 사라질 것
                if (sCheckField <= 0) {
                    breakLineIdxX[y] = false;
                    break;
                }
            }
        }


        // x 체크
        for (int x = arrBounadryBox[0, 0]; x < arrBounadryBox[0, 1]; x++) {
            // Columns use the same test, with the shape counted in.
            breakLineIdxY[x] = true;

            for (int y = 0; y < yMaxValue; y++) {
                // 블럭에 대한 좌표값
                int sCheckField = getFieldData(x, y);
                if (y >= arrBounadryBox[1, 0] && y <= arrBounadryBox[1, 1] && x - arrReactBlockPosition[0, 0] >= 0 && x - arrReactBlockPosition[0, 0] < 4 && y - arrReactBlockPosition[1, 0] >= 0 && y - arrReactBlockPosition[1, 0] < 4 && dataBlocks[x - arrReactBlockPosition[0, 0], y - arrReactBlockPosition[1, 0]]) {
                    sCheckField = 1;
                }

                // 있다면 사라질 것
                if (sCheckField <= 0) {
                    breakLineIdxY[x] = false;
                    break;
                }
            }
        }






        // Full rows and columns are painted with the dragged block's type to preview the clear;
        // the field data is untouched.
        for (int y = arrBounadryBox[1, 0]; y < arrBounadryBox[1, 1]; y++) {
            if (breakLineIdxX[y]) {
                for (int x = 0; x < xMaxValue; x++) {
                    GameObject blockRows = GameObject.Find("fieldRow" + y.ToString());
                    Transform block = blockRows.transform.FindChild("fieldCell" + x.ToString());

                    if (block != null) {
                        setBlockColor(block.gameObject, blockType, false);
                    }
                }
            }
        }

        for (int x = arrBounadryBox[0, 0]; x < arrBounadryBox[0, 1]; x++) {
            if (breakLineIdxY[x]) {
                for (int y = 0; y < yMaxValue; y++) {
                    GameObject blockRows = GameObject.Find("fieldRow" + y.ToString());
                    Transform block = blockRows.transform.FindChild("fieldCell" + x.ToString());
                    if (block != null) {
                        setBlockColor(block.gameObject, blockType, false);
                    }
                }
            }
        }
    }

    /**
    *  @name blockRotateAction
    *  @desc 회전을 통해서 블럭을 재배치하기 전의 조건에 대한 checking.
    *  @param Collider2D touchObj       2d 물리 터치된 라인
    *  @param starRotataionAfter rotateAfterAction 회전 종료후에 실행되야 할 함수 목록
    *  @param starRotataionBefore rotateBeforeAction 회전전 실행되어야 할 함수 목록
    *  @return null
    */
    public void blockRotateAction(Collider2D touchObj, starRotataionAfterFunc rotateAfterAction, starRotataionBeforeFunc rotateBeforeAction = null) {
        bool rt = false;
        int[] arrBlock = new int[4];

        // 각각의 라이의 좌표 값을얻어 낸다.
        int posx = int.Parse(touchObj.name.Substring("rotateButton".Length));
        // Dot indices come from the names "rotateButtonN" under "RTDotRowM", so renaming either
        // one breaks the parsing.
        int posy = int.Parse(touchObj.transform.parent.name.Substring("RTDotRow".Length));
        
        // 각각의 점의 위치에 대한 기본값을 만져주인다.
        posx *= 2; posy *= 2;

        // Coordinates are doubled before this, so the checks use cell positions.
        bool checkAllZero = true;
        bool checkAllUp = true;
        for (int i = 0; i < 4; i++) {

            switch (i) {
                case 0: arrBlock[i] = getFieldData(posx+1,posy); break;
                case 1: arrBlock[i] = getFieldData(posx + 1, posy + 1); break;
                case 2: arrBlock[i] = getFieldData(posx, posy + 1); break;
                case 3: arrBlock[i] = getFieldData(posx, posy); break;
            }
            if (arrBlock[i] == 0) {
                checkAllUp = false;
            } else {
                checkAllZero = false;
            }
            if (!checkAllZero && !checkAllUp) {
                rt = true;
                
            }
        }
        // Runs even when the square cannot turn.
        if (rotateBeforeAction != null) rotateBeforeAction(); // 회전전 실행

        // 회전이 일어나야 하는 시점
        if (rt) {
            StartCoroutine(rotateFieldCell(posx, posy, touchObj.gameObject, arrBlock, rotateAfterAction));
        }
    }

    /**
    *  @name getRotateBlock
    *  @desc 회전시킬 네 개의 셀 오브젝트를 찾아온다.
    *  @param Transform[] rotateObject      회전 돌릴 오브젝트 참조
    *  @param int rotDotPosx                x 위치
    *  @param int rotDotPosY                y 위치
    *  @return null
    */
    void getRotateBlock(ref Transform[] rotateObject, int rotDotPosx, int rotDotPosY) {
        // 블럭을 가져오기 시작
        int posx = rotDotPosx;
        int posy = rotDotPosY;

        GameObject fieldRow = GameObject.Find("fieldRow" + posy.ToString());
        GameObject NfieldRow = GameObject.Find("fieldRow" + (posy+1).ToString());

        for (int i = 0; i < 4; i++) {
            switch (i) {
                case 0:
                    // Same corner order as the values read in blockRotateAction.
                    rotateObject[i] = fieldRow.transform.FindChild("fieldCell" + (posx +1).ToString());
                break;
                case 1:
                    rotateObject[i] = NfieldRow.transform.FindChild("fieldCell" + (posx +1).ToString());
                break;
                case 2:
                    rotateObject[i] = NfieldRow.transform.FindChild("fieldCell" + posx.ToString());
                break;
                case 3:
                    rotateObject[i] = fieldRow.transform.FindChild("fieldCell" + posx.ToString());
                break;
            }
        }
    }

    /**
    *  @name playRotateAction
    *  @desc 회전시 돌아가는 액션 플레이
    *  @param Transform[] rotateObject              회전 돌릴 오브젝트 참조
    *  @param int frameCount                        회전속도
    *  @param GameObject rotateStar                 회전 스타관련 오브젝트
    *  @return null
    */
    void playRotateAction(ref Transform[] rotateObject, int frameCount, GameObject rotateStar) {
        // Each frame moves a copy 1/frameCount of a cell: cell 0 goes left, 1 down, 2 right and 3
        // up, which turns the square clockwise. Translate moves along the cell's local axes.
        float wDivValue = (harfCellUnitX*2) / frameCount;
        float hDivValue = (harfCellUnitY*2) / frameCount;

        for (int i = 0; i < 4; i++) {
            switch (i) {
                case 0:
                    rotateObject[i].Translate(Vector3.left * wDivValue);
                    break;
                case 1:
                    rotateObject[i].Translate(Vector3.down * hDivValue);
                    break;
                case 2:
                    rotateObject[i].Translate(Vector3.right * wDivValue);
                    break;
                case 3:
                    rotateObject[i].Translate(Vector3.up * hDivValue);
                    break;
            }
        }
        // Integer division gives -90 / 15 = -6 per frame, -90 in total; a frameCount that does not
        // divide 90 leaves the star short of a quarter turn.
        Vector3 move = new Vector3(0, 0, -90 / frameCount);
        rotateStar.transform.Rotate(move);
    }

    /**
    *  @name rotateFieldCell
    *  @desc 회전 액션에 대한 것을 모두 처리
    *  @param int rotDotPosx                        x 위치
    *  @param int rotDotPosY                        y 위치
    *  @param GameObject rotateStar                 회전 스타관련 오브젝트
    *  @param int[] rotateValues                    회전에 대한 값을 넘겨받아 처리
    *  @param starRotataionAfter rotateAfterAction  회전 종료시 플레이할 함수를 참조
    *  @return null
    */
    IEnumerator rotateFieldCell(int rotDotPosx, int rotDotPosY, GameObject rotateStar, int[] rotateValues, starRotataionAfterFunc rotateAfterAction) {
        soundController.instance.playBlockSpinSE();

        // 흔들이기 시작하면서 터치 불가능 형태로 return하도록 함
        touchBlock = true;
        int frameCount = 15;
        Transform[] rotateObject = new Transform[4];
        Transform[] rotateObjectCopy = new Transform[4];

        // 마지막 변경이 되도록 넘김값을 key array와 value array 형태를 띄도록
        getRotateBlock(ref rotateObject, rotDotPosx, rotDotPosY);

        // 기존에 가지고 있는 게임 오브젝트를 복사
        for (int i = 0; i < 4; i++) {
            // The copies animate while the originals stay hidden in place, so the grid cells never
            // leave their slots.
            GameObject copyObject = Instantiate(rotateObject[i].gameObject, rotateObject[i].position, rotateObject[i].rotation);
            copyObject.name = "rotCopy"+i.ToString();
            rotateObjectCopy[i] = copyObject.transform;
            rotateObject[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < frameCount; i++) {
            playRotateAction(ref rotateObjectCopy, frameCount, rotateStar);

            // 회전 애니메이션이 끝나기 전까지 기다리고, 끝난후에 다음 플레이 시작. 
            yield return new WaitForSeconds(rotateTime / frameCount);
        }  

        // Holds the last frame for another rotateTime before the data changes, so the whole turn
        // takes 0.2 s.
        yield return new WaitForSeconds(rotateTime);

        for (int i = 0; i < 4; i++) {
            switch (i) {
                case 0:
                // Values move one corner clockwise: the value read at (x+1,y) goes to (x,y), and
                // so on round the square, matching the animation.
                setFieldData(rotDotPosx, rotDotPosY, rotateValues[i]);
                break;
                case 1:
                setFieldData(rotDotPosx+1, rotDotPosY, rotateValues[i]);
                break;
                case 2:
                setFieldData(rotDotPosx+1, rotDotPosY+1, rotateValues[i]);
                break;
                case 3:
                setFieldData(rotDotPosx, rotDotPosY+1, rotateValues[i]);
                break;
            }
        }

        // 회전이 끝나면 원래 형태를 띄도록
        for (int i = 0; i < 4; i++) {
            Destroy(rotateObjectCopy[i].gameObject);
            rotateObject[i].gameObject.SetActive(true);
        }

        // 흔들이기가 끝나면 터치 가능형태로
        touchBlock = false;

        // Called without a null check, so callers must pass rotateAfterAction.
        rotateAfterAction(rotDotPosx, rotDotPosY);
    }

    /**
    *  @name getBlockPositionVector
    *  @desc 블럭이 놓일 위치의 월드좌표를 찾기 위한 함수
    *  @param int[] blockPositio                블럭이 놓일 위치
    *  @param int type                          블럭 타입
    *  @param bool reverse                      뒤집힘
    *  @return null
    */
    public Vector3 getBlockPositionVector(ref int[] blockPosition, int type, bool reverse) {
        float catchHandiX = 0;
        float catchHandiY = 0;
        switch (type) {
            // 기본적으로 블럭들은 블럭 생성 렉트 블럭의 위치를 y 0f 좌표로 한다.
            // 가운데의 기점으로 블럭 모양 그리기 때문에 여기서 이동 해준다.
            default:
            case 0:
            case 3:
            case 8:
            case 9:
                
            
            break;
            case 1:
            case 7:
                catchHandiY += 0.5f;
            break;
            case 5:
                if (reverse) {
                    catchHandiY -= 0.5f;
                } else {
                    catchHandiY += 0.5f;
                }
            break;
            case 2:
                catchHandiY += 0.5f;
                catchHandiX += 0.5f;
            break;
            case 4:
                catchHandiX += 0.5f;
                catchHandiY += 0.5f;
            break;
            case 6:
                if (reverse) {
                    catchHandiY += 0.5f;
                } else {
                    catchHandiY -= 0.5f;
                }
            break;
        }



        GameObject gameField = GameObject.Find("gameField");
        float backFieldWidth = harfCellUnitX * fieldData.defaultIdxX;
        float backFieldHeight = harfCellUnitY * fieldData.defaultIdxY;

        float tempVectorX = ((blockPosition[0] + 0.5f + catchHandiX) * (harfCellUnitX * 2) + gameField.transform.position.x) - backFieldWidth;
        float tempVectorY = ((blockPosition[1] + 0.5f + catchHandiY) * (harfCellUnitY * 2) + gameField.transform.position.y) - backFieldHeight;
        return new Vector3(tempVectorX, tempVectorY, 0);
    }

    /**
    *  @name isPosiotionVerification
    *  @desc 블럭이 놓일 위치에 대한 조건 체크 온갖 처리 함수           
    *  @param GameObject selectedObject     선택된 오브젝트
    *  @param Vector2 interfacePosition     블럭이 놓일 위치의 값
    *  @param bool reverse                  뒤집기 유무
    *  @return positionCheckValue           갖가지의 값들을 구조체 형태로 리턴
    /// </summary>
    ///  **/
    public struct positionCheckValue {
        public bool PosiotionVerification;
        public int posx;
        public int posy;
        /// <summary>
        /// 블럭의 번호
        /// 1개
        /// 2행
        /// 2케x2행
        /// L
        /// 3행
        /// L거꾸로
        /// L채로
        /// T
        /// T거꾸로
        /// 세모블럭
        /// plus
        /// </summary>
        public int blockType;
        /// <summary>
        /// 새로 생성될때(생성숫자 번호 + 1)
        /// </summary>
        public int blockIdx;
        public bool[,] blockShape;

        /// <summary>
        /// Starts with a fresh empty shape.
        /// </summary>
        public positionCheckValue(bool isOnField, int x, int y, int type, int idx) {
            this.PosiotionVerification = isOnField;
            this.posx = x;
            this.posy = y;
            this.blockType = type;
            this.blockIdx = idx;
            this.blockShape = new bool[4,4];
        }
        public positionCheckValue(bool isOnField, int x, int y, int type, int idx, ref bool[,] shape) {
            this.PosiotionVerification = isOnField;
            this.posx = x;
            this.posy = y;
            this.blockType = type;
            this.blockIdx = idx;
            // Stores the caller's array itself, not a copy.
            this.blockShape = shape;
        }
    }

    /// <summary>
    /// The type is everything after "newBlock" plus one digit, and that single digit is the spawn
    /// index.
    /// </summary>
    public positionCheckValue isPosiotionVerification(GameObject selectedObject, Vector2 interfacePosition, bool reverse) {
        // blockPosition을 구해놓는다.
        int[] blockPosition = new int[2];

        // 개간연습을 위해 하드코딩되어진 부분을 바꾸는 것으로 수정함
        int blockType = int.Parse(selectedObject.name.Substring("newBlock0".Length));

        // idx를 가져올 수 없으므로 blocktype값을 가져와서 체크해준다.

        getBlockPosition(ref blockPosition, interfacePosition, blockType, reverse);
        bool isBindingArea = false;
        bool[,] dataBlocks = new bool[4, 4];


        // 예상되는 positioniong이 이상이 없는 지 확인
        // blockPosition[0], blockPosition[1]을 체크한다. 화면에 들어 있는지부터 확인한다.
        bool postionCheckUp = false;
        // Only the anchor cell is bounds-checked here; the shape's other cells are checked through
        // isVerification.
        if (0 <= blockPosition[0] && fieldData.defaultIdxX > blockPosition[0] && 0 <= blockPosition[1] && fieldData.defaultIdxY > blockPosition[1]) {
            postionCheckUp = true;
        }

        // 블럭이 어떤 종류인가도 같이 retu n하도록 한다. (gameController는 더 이상의 정보를 받아오는데 불필요).
        int blockIdx = int.Parse(selectedObject.name.Substring("newBlock".Length, 1));

        if (postionCheckUp) {
            getBlockData(ref dataBlocks, blockType, reverse);
            isBindingArea = isVerification(ref dataBlocks, ref blockPosition);

        } else {
            isBindingArea = false;
        }

        return new positionCheckValue(isBindingArea, blockPosition[0], blockPosition[1], blockType, blockIdx, ref dataBlocks);
    }

    /**
    *  @name addYPosition
    *  @desc 블럭의 y값을 조정하여 엄지 검지사이 공간에 끼는 듯한 느낌을 주는 함수
    *  @param GameObject selectedObject     선택된 오브젝트
    *  @param Vector3 interfacePosition     블럭이 놓일 위치의 값
    *  @param bool moveup                   위로 이동할기 유무
    *  @return Vector3                      조정된 블럭의 위치를 반환
    *  */
    public Vector3 addYPosition(GameObject selectedObject, Vector3 interfacePosition, bool moveUp = true) {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(interfacePosition.x, interfacePosition.y, 0));
        int blockType = int.Parse(selectedObject.name.Substring("newBlock0".Length));
        float yValue = yPluseValue;
        // Lift in half-cells by shape: 1 for types 0 and 3; 2 for 1, 2, 4, 5 and 6; 3 for 8 and 9;
        // 5 for 7. For example, type 7 with yPluseValue 0.5 rises 0.5 + 5 * 0.454 = 2.77 world
        // units.
        switch (blockType) {
            case 0:case 3:
                yValue += (harfCellUnitY * 1);
                break;
            case 1:case 2:case 4:case 5:case 6:
                yValue += (harfCellUnitY * 2);
                break;
            case 8:case 9:
                yValue += (harfCellUnitY * 3);
                break;
            case 7:
                yValue += (harfCellUnitY * 5);
                break;
        }
        if (moveUp) {
            worldPosition.y += yValue;
        }else {
            worldPosition.y -= yValue;
        }
        

        return Camera.main.WorldToScreenPoint(worldPosition);
    }

    // 타이틀로 돌아가기
    public void backToTitle() {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }
}
