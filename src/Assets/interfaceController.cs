/*
 * Runs one player's turn display: a 30-second countdown shown by shrinking a SpriteMask bar, the
 * end-turn and pause button states, and the score and rotate-count labels. turnStart starts the
 * countdown coroutine. turnEnd is reached either by the button or by time running out; it stops
 * the coroutine, sends nextTurn to gameField, then stays blocked until setTurnButtonBlock(false).
 * pauseCall and pauseEnd stop and resume the same coroutine, and keyBlock keeps turnEnd inert
 * while paused or after gameover.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;


public class interfaceController : MonoBehaviour {
    public bool is1P;
    public GameObject gameField;
    public GameObject endTurnButtonOn;
    public GameObject endTurnButtonOff;
    public GameObject pauseButtonOn;
    public GameObject pauseButtonOff;

    private Text rotateCountText;
    private Text maxScoreText;
    private Text nowScoreText;

    private SpriteMask timelineMaskSM;
    private Vector2 timelineMaskSize;
    private Transform timeLine;
    private float timeLineWidth;
    private float timeUnitWidth;
    private float turnTime;
    private int maxTime = 30;

    private bool turnButtonBlock;
    private bool keyBlock;

    private IEnumerator timeCoroutine;

    void Start() {
        rotateCountText = transform.FindChild("rotateCountText").GetComponent<Text>();        

        Transform timeLineT = transform.FindChild("timelineMask");
        string turnBarName = "ui_2p_turnbar_yellow";
        string turnBarName2 = "ui_2p_turnbar_blue";
        string textHex = "#ffd634";
        // The 2P side swaps the two bar colours and uses a blue score colour instead of yellow;
        // the bar not used is deactivated below.
        if (!is1P) {
            turnBarName = "ui_2p_turnbar_blue";
            turnBarName2 = "ui_2p_turnbar_yellow";
            textHex = "#2aa1d3";
        }

        timeLine = timeLineT.Find(turnBarName);
        timeLine.gameObject.SetActive(true);
        timelineMaskSM = timeLineT.GetComponent<SpriteMask>();
        timeLineWidth = timelineMaskSM.size.x;
        // Width per second of turn time: with maxTime 30 and a mask 6 units wide, each second is
        // 0.2 units, so the bar shrinks linearly from full to zero.
        timeUnitWidth = timeLineWidth / maxTime;

        timeLineT.Find(turnBarName2).gameObject.SetActive(false);
        //1.핑크색부분을 없앤다 2.본체 스프라이트마스크 사이즈를 줄인다.

        maxScoreText = transform.FindChild("maxScoreText").GetComponent<Text>();
        nowScoreText = transform.FindChild("nowScoreText").GetComponent<Text>();
        nowScoreText.color = hexToColor(textHex);

        endTurnButtonOnOff(false);
        // The 1P controller starts able to end its turn and the 2P one starts blocked, though both
        // show the off buttons until turnStart.
        turnButtonBlock = !is1P;
     
    }
	
	void Update () {
	
	}

    /// <summary>
    /// Strips "0x" and "#" and needs at least six hex digits; two more digits set alpha, otherwise
    /// alpha is 255. "#ffd634" becomes r 255, g 214, b 52.
    /// </summary>
    public static Color hexToColor(string hex) {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        if (hex.Length == 8) {
            /* You can also define __Alpha value. */
            a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        }

        return new Color32(r, g, b, a);
    }

    void setWinScore(int winScore) {
        maxScoreText.text = winScore.ToString();
    }

    void setNowScore(int nowScore) {
        nowScoreText.text = nowScore.ToString();
    }

    void setRotateCount(int rotCount) {
        rotateCountText.text = rotCount.ToString();
    }

    //* 소리재생
    public void turnEnd() {
        // Ignored while either flag is set, so a press during pause, after gameover or a second
        // time in one turn does nothing.
        if (turnButtonBlock == false && keyBlock == false) {
            endTurnButtonOnOff(false);
            StopCoroutine(timeCoroutine);
            soundController.instance.stopSE2();
            soundController.instance.playButtonSE();
            gameField.SendMessage("nextTurn");
            // Stays blocked until setTurnButtonBlock(false) is called.
            turnButtonBlock = true;
        }
    }

    public void setTurnButtonBlock(bool block) {
        turnButtonBlock = block;
        endTurnButtonOnOff(!block);
    }

    //* 소리재생
    void turnStart() {
        turnTime = maxTime;
        // A new enumerator is made each turn, so the bar restarts from full; pauseEnd restarts
        // this same object, which continues from the point where it was stopped.
        timeCoroutine = timeReduction();
        StartCoroutine(timeCoroutine);
        endTurnButtonOnOff(true);
        keyBlock = false;
    }

    IEnumerator timeReduction() {
        bool timeSoundPlay = false;
        while (turnTime > 0) {
            // In 0.1 s steps, counting down from 30 takes about 300 ticks; the warning sound plays
            // once, when 5 s or less remain.
            turnTime -= 0.1f;
            if (turnTime <= 5f && timeSoundPlay == false) {
                soundController.instance.playTimeSE();
                timeSoundPlay = true;
            }
            //이미지 변화시키기
            Vector2 nowTimelineSize = timelineMaskSM.size;
            nowTimelineSize.x = turnTime * timeUnitWidth;
            timelineMaskSM.size = nowTimelineSize;
            yield return new WaitForSeconds(0.1f);
        }
        // When time runs out, the turn ends the same way as with the button, subject to the same
        // block flags.
        turnEnd();
    }

    void endTurnButtonOnOff(bool onoff) {
        endTurnButtonOn.SetActive(onoff);
        endTurnButtonOff.SetActive(!onoff);
        pauseButtonOn.SetActive(onoff);
        pauseButtonOff.SetActive(!onoff);
    }

    //* 소리재생
    void pauseCall() {
        soundController.instance.pauseSE2();
        soundController.instance.playButtonSE();
        // With keyBlock set, turnEnd is refused until pauseEnd clears it.
        keyBlock = true;
        StopCoroutine(timeCoroutine);
    }

    //* 소리재생
    void pauseEnd() {
        soundController.instance.unPauseSE2();
        keyBlock = false;
        StartCoroutine(timeCoroutine);
    }

    void gameover() {
        StopCoroutine(timeCoroutine);
        // Refills the bar to full width and blocks keys so that no further turn can end.
        turnTime = maxTime;
        Vector2 nowTimelineSize = timelineMaskSM.size;
        nowTimelineSize.x = turnTime * timeUnitWidth;
        timelineMaskSM.size = nowTimelineSize;
        keyBlock = true;
    }

    public void keyBlockCommand(bool block) {
        keyBlock = block;
    }

}
