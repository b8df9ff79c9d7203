/*
 * Keeps the two-player match state, a score and a rotate count for each player selected by an is1P
 * flag, and drives the battle-start, pause, gameover and turn-change popups. gameStart resets both
 * sides and hides every popup. Popups tied to one player are turned 0 degrees for player 1 and 180
 * degrees for player 2. Their score texts are filled from arguments or from the stored fields just
 * before each popup is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class interfaceData2P : MonoBehaviour {
    public const int nextBlockArraySize = 6;
    private int scorePoint1p;
    private int scorePoint2p;

    private int rotateCount1p;
    private int rotateCount2p;

    public GameObject gameoverPopup;
    public GameObject pausePopup;
    public GameObject battleStartPopup;
    public GameObject popupMask;
    public GameObject messageBackMask;

    public GameObject sprite1PTurn;
    public GameObject sprite2PTurn;

    public GameObject turnChangePopup;

    int[] nextBlockArray = new int[nextBlockArraySize];

    // Use this for initialization
    void Start() {
        // Turns multi-touch off globally, so only one touch is reported at a time from here on.
        Input.multiTouchEnabled = false;
        GameObject scObject = GameObject.Find("soundController");
        scObject.SendMessage("resetMuteButton", pausePopup);
        scObject.SendMessage("refreshSoundImage");
    }

    // Update is called once per frame
    void Update() {

    }

    public void gameStart() {
        soundController.instance.playButtonSE();
        scorePoint1p = 0;
        scorePoint2p = 0;
        for (int i = 0; i < nextBlockArraySize; i++) {
            nextBlockArray[i] = 0;   //0이면 없음을 의미
        }
        // Both players start with 5 rotations, and no cap is applied when more are added later.
        rotateCount1p = 5;
        rotateCount2p = 5;
        hideAllPopup();
    }

    /// <summary>
    /// Only the pause popup is considered; in any other state the size is zero.
    /// </summary>
    public Vector2 getActivePopupSize() {
        Vector2 activePopupSize = Vector2.zero;
        if (pausePopup.activeSelf) {
            RectTransform popupRect = (RectTransform)pausePopup.transform;
            activePopupSize = new Vector2(popupRect.rect.width, popupRect.rect.height);
        }
        return activePopupSize;
    }

    public void hideAllPopup() {
        if (gameoverPopup.activeSelf) {
            gameoverPopup.SetActive(false);
        }
        if (pausePopup.activeSelf) {
            pausePopup.SetActive(false);
        }
        if (popupMask.activeSelf) {
            popupMask.SetActive(false);
        }
        if (battleStartPopup.activeSelf) {
            battleStartPopup.SetActive(false);
        }
        if (turnChangePopup.activeSelf) {
            turnChangePopup.SetActive(false);
        }
    }

    public void showBattlePopup() {
        battleStartPopup.SetActive(true);
        popupMask.SetActive(true);
    }

    public void hideBattlePopup() {
        battleStartPopup.SetActive(false);
        popupMask.SetActive(false);
    }
    /// <summary>
    /// Each accessor below uses the 1P field when is1P is true and the 2P field otherwise.
    /// </summary>
    public int getRotateCount(bool is1P) {
        if (is1P) {
            return rotateCount1p;
        } else {
            return rotateCount2p;
        }
    }

    public void setRotateCount(bool is1P, int setValue) {
        if (is1P) {
            rotateCount1p = setValue;
        } else {
            rotateCount2p = setValue;
        }
    }

    public void addRotateCount(bool is1P, int addValue) {
        if (is1P) {
            rotateCount1p += addValue;
        } else {
            rotateCount2p += addValue;
        }
    }

    public int getScore(bool is1P) {
        if (is1P) {
            return scorePoint1p;
        } else {
            return scorePoint2p;
        }
    }

    public void setScore(bool is1P, int setValue) {
        if (is1P) {
            scorePoint1p = setValue;
        } else {
            scorePoint2p = setValue;
        }
    }

    /// <summary>
    /// Scores here are plain sums; no achievements or icon unlocks are triggered from this class.
    /// </summary>
    public void addScore(bool is1P, int addValue) {
        if (is1P) {
            scorePoint1p += addValue;
        } else {
            scorePoint2p += addValue;
        }
    }

    public void showGameoverPopup(int winScore, int score1p, int score2p) {
        soundController.instance.playGameoverSE();
     
        // The texts are found by child name, so the popup's hierarchy must keep these names.
        Text winScoreText1p = gameoverPopup.transform.Find("ui_pause_1pWinScore").gameObject.GetComponent<Text>();
        Text scoreText1p = gameoverPopup.transform.Find("ui_pause_1pscore").gameObject.GetComponent<Text>();
        Text winScoreText2p = gameoverPopup.transform.Find("ui_pause_2pWinScore").gameObject.GetComponent<Text>();
        Text scoreText2p = gameoverPopup.transform.Find("ui_pause_2pscore").gameObject.GetComponent<Text>();
        winScoreText1p.text = winScore.ToString();
        winScoreText2p.text = winScore.ToString();
        scoreText1p.text = score1p.ToString();
        scoreText2p.text = score2p.ToString();
        // The comparison is strict: a tie such as 50 to 50 makes is1PWin false, so the 2P markers
        // and the 180 degree rotation are used.
        bool is1PWin = score1p > score2p;
        gameoverPopup.transform.Find("1pWin").gameObject.SetActive(is1PWin);
        gameoverPopup.transform.Find("2pWin").gameObject.SetActive(!is1PWin);
        // Each side shows either its normal or its "_off" score label, and only the winner's
        // normal label is lit.
        gameoverPopup.transform.Find("ui_pause_1pscoreText").gameObject.SetActive(is1PWin);
        gameoverPopup.transform.Find("ui_pause_1pscoreText_off").gameObject.SetActive(!is1PWin);
        gameoverPopup.transform.Find("ui_pause_2pscoreText").gameObject.SetActive(!is1PWin);
        gameoverPopup.transform.Find("ui_pause_2pscoreText_off").gameObject.SetActive(is1PWin);

        if (is1PWin) {
            gameoverPopup.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        } else {
            gameoverPopup.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }

        popupMask.SetActive(true);
        gameoverPopup.SetActive(true);
    }

    public bool isShowGameoverPopup() {
        return gameoverPopup.activeSelf;
    }

    public bool isShowPausePopup() {
        return pausePopup.activeSelf;
    }

    public bool isShowBattleStartPopup() {
        return battleStartPopup.activeSelf;
    }

    public bool isShowPopup() {
        return popupMask.activeSelf;
    }

    /// <summary>
    /// winScore goes to both sides' labels, and callerIs1P decides the rotation: upright for 1P,
    /// turned 180 degrees for 2P.
    /// </summary>
    public void showPausePopup(int winScore, int score1p, int score2p, bool callerIs1P) {
        soundController.instance.playButtonSE();
   
        Text winScoreText1p = pausePopup.transform.Find("ui_pause_1pWinScore").gameObject.GetComponent<Text>();
        Text scoreText1p = pausePopup.transform.Find("ui_pause_1pscore").gameObject.GetComponent<Text>();
        Text winScoreText2p = pausePopup.transform.Find("ui_pause_2pWinScore").gameObject.GetComponent<Text>();
        Text scoreText2p = pausePopup.transform.Find("ui_pause_2pscore").gameObject.GetComponent<Text>();
        winScoreText1p.text = winScore.ToString();
        winScoreText2p.text = winScore.ToString();
        scoreText1p.text = score1p.ToString();
        scoreText2p.text = score2p.ToString();
        if (callerIs1P) {
            pausePopup.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        } else {
            pausePopup.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }

        popupMask.SetActive(true);
        pausePopup.SetActive(true);
    }

    public void hidePausePopup() {
        soundController.instance.playButtonSE();
        popupMask.SetActive(false);
        pausePopup.SetActive(false);
    }

    public void playTurnChangeSprite(bool is1PTurn) {
        // The rotation follows the player whose turn it is, and only that player's turn sprite
        // under animObj is enabled.
        turnChangePopup.transform.rotation = Quaternion.Euler(new Vector3(0, 0, is1PTurn ? 0 : 180));
        GameObject player1TurnS = turnChangePopup.transform.Find("animObj/turn_change_1p2").gameObject;
        GameObject player2TurnS = turnChangePopup.transform.Find("animObj/turn_change_2p2").gameObject;
        player1TurnS.SetActive(is1PTurn);
        player2TurnS.SetActive(!is1PTurn);
        Text scoreText1p = turnChangePopup.transform.Find("animObj/turnChange1pScoreText").gameObject.GetComponent<Text>();
        Text scoreText2p = turnChangePopup.transform.Find("animObj/turnChange2pScoreText").gameObject.GetComponent<Text>();          
        // Both scores are read from the stored fields, so addScore must already include the
        // finished turn.
        scoreText1p.text = getScore(true).ToString();
        scoreText2p.text = getScore(false).ToString();

        turnChangePopup.SetActive(true);
    }

    public void stopTurnChangeSprite(bool is1PTurn) {
        // Hides the popup whatever is1PTurn is.
        turnChangePopup.SetActive(false);
    }

}
