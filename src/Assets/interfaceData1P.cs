/*
 * Holds single-player state (score, rotate count, next-block slots and face-icon unlocks) and
 * drives the gameover, pause and face-icon popups, which all share popupMask. gameStart must run
 * before play to reset the counters and load unlocks from PlayerPrefs. addScore turns score
 * milestones into Google Play achievements through googlePlay.instance, recorded in PlayerPrefs
 * once confirmed. It also unlocks face icons through the eventController1P on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class interfaceData1P : MonoBehaviour {
    private const int maxRotateCount = 10;
    public const int nextBlockArraySize = 3;
    private int scorePoint; //최대혹은 디스플레이점수
    private int rotateCount;

    private const int faceIconCount = 9;
    /// <summary>
    /// Indexed 1–9 by icon number; slot 0 is not used, hence the +1.
    /// </summary>
    private bool[] faceIconUnlock = new bool[faceIconCount + 1];

    public GameObject gameoverPopup;
    public GameObject pausePopup;
    public GameObject faceIconPopup;
    public GameObject popupMask;
    public GameObject faceGetPopup;

    public GameObject adButtonOn;
    public GameObject adButtonOff;

    int[] nextBlockArray = new int[nextBlockArraySize];

    // Use this for initialization
    void Start() {
        GameObject scObject = GameObject.Find("soundController");
        // The sound controller is found by object name and driven by messages, with pausePopup
        // passed as the argument to resetMuteButton.
        scObject.SendMessage("resetMuteButton", pausePopup);
        scObject.SendMessage("refreshSoundImage");
    }

    public void gameStart() {
        scorePoint = 0;
        for (int i = 0; i < nextBlockArraySize; i++) {
            nextBlockArray[i] = 0;   //0이면 없음을 의미
        }
        // Each game starts with 2 rotations; addRotateCount caps the total at maxRotateCount,
        // which is 10.
        rotateCount = 2;
        hideAllPopup();
        for (int j = 1; j <= faceIconCount; j++) {
            // Unlocks persist under the keys "faceIconUnlock1" to "faceIconUnlock9"; any stored
            // value above 0 counts as unlocked.
            faceIconUnlock[j] = PlayerPrefs.GetInt("faceIconUnlock" + j.ToString(), 0) > 0;       
        }
        // Icon 1 is always available, whatever is stored.
        faceIconUnlock[1] = true;
    }

    // Update is called once per frame
    void Update() {

    }

    public int getRotateCount() {
        return rotateCount;
    }

    public void addRotateCount(int addValue) {
        rotateCount += addValue;
        // Only the upper bound is enforced: 9 + 3 gives 10, while a negative addValue is not
        // clamped.
        if (rotateCount > maxRotateCount) {
            rotateCount = maxRotateCount;
        }
    }

    public void addScore(int addValue) {
        scorePoint += addValue;

        // The else-if chain reports only the highest milestone reached, so a score going from 0
        // straight to 600 reports "Advanced" but not "Beginner" or "Intermediate". Every call at
        // or above 100 reports again, and unlockAchievement filters out repeats.
        if (scorePoint >= 5000) {
            unlockAchievement("Hero");
        } else if (scorePoint >= 3000) {
            unlockAchievement("Master");
        } else if (scorePoint >= 1000) {
            unlockAchievement("Expert");
        } else if (scorePoint >= 500) {
            unlockAchievement("Advanced");
        } else if (scorePoint >= 300) {
            unlockAchievement("Intermediate");
        } else if (scorePoint >= 100) {
            unlockAchievement("Beginner");
        }     
        eventController1P eventCont = GetComponent<eventController1P>();
        // Face icons follow the same highest-threshold pattern with their own steps; for example,
        // 1600 points unlocks icon 6 only.
        if (scorePoint >= 3000) {
            eventCont.unlockFaceIcon(9);
        } else if (scorePoint >= 2500) {
            eventCont.unlockFaceIcon(8);
        } else if (scorePoint >= 2000) {
            eventCont.unlockFaceIcon(7);
        } else if (scorePoint >= 1500) {
            eventCont.unlockFaceIcon(6);
        } else if (scorePoint >= 1000) {
            eventCont.unlockFaceIcon(5);
        } else if (scorePoint >= 500) {
            eventCont.unlockFaceIcon(4);
        } else if (scorePoint >= 300) {
            eventCont.unlockFaceIcon(3);
        } else if (scorePoint >= 100) {
            eventCont.unlockFaceIcon(2);
        }

    }

    //게임 점수에 따른 엡적을 업로드함
    void unlockAchievement(string achievementName) {
        // The PlayerPrefs key is the achievement name itself. It is set to 1 only inside the
        // success callback, so a failed report is tried again on a later addScore.
        if (PlayerPrefs.GetInt(achievementName, 0) == 0) {
            googlePlay.instance.unlockAchievementByName(achievementName, (bool success) => {
                if (success) {
                    PlayerPrefs.SetInt(achievementName, 1);
                }
            });
        }
    }

    public int getScore() {
        return scorePoint;
    }

    public void setBestScore(int score) {
        // Overwrites the stored value without comparing against it.
        PlayerPrefs.SetInt("bestScore", score);
    }

    public int getBestScore() {
        // Returns 0 when no best score has been stored.
        return PlayerPrefs.GetInt("bestScore", 0);
    }


    public int getNextBlock(int i) {
        return nextBlockArray[i];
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
        if (faceIconPopup.activeSelf) {
            faceIconPopup.SetActive(false);
        }
        // faceGetPopup is null-checked and may be unassigned; the other popups must be assigned or
        // this throws.
        if (faceGetPopup != null) {
            if (faceGetPopup.activeSelf) {
                faceGetPopup.SetActive(false);
            }
        }
    }

    public void hideGameoverPopup() {
        gameoverPopup.SetActive(false);
        popupMask.SetActive(false);
    }

    public bool isShowGameoverPopup() {
        return gameoverPopup.activeSelf;
    }

    public bool isShowFaceIconPopup() {
        return faceIconPopup.activeSelf;
    }

    public bool isShowPausePopup() {
        return pausePopup.activeSelf;
    }

    public void showGameoverPopup(bool rewardedADActive) {
        soundController.instance.playGameoverSE();
       
        gameoverPopup.SetActive(true);
        popupMask.SetActive(true);

        // rewardedADActive decides which of the two ad buttons is visible.
        if (rewardedADActive) {
            adButtonOn.SetActive(true);
            adButtonOff.SetActive(false);
        } else {
            adButtonOn.SetActive(false);
            adButtonOff.SetActive(true);
        }

        GameObject score = gameoverPopup.transform.FindChild("score").gameObject;
        Text scoreText = score.GetComponent<Text>();
        scoreText.text = getScore().ToString();

        // The child is named "bsetScore"; pausePopup uses the same name.
        GameObject bestScore = gameoverPopup.transform.FindChild("bsetScore").gameObject;
        Text bestScoreText = bestScore.GetComponent<Text>();
        bestScoreText.text = getBestScore().ToString();

        // The score is posted to the leaderboard each time this popup is shown.
        googlePlay.instance.reportScore(getScore());

    }

    public bool isShowPopup() {
        return popupMask.activeSelf;
    }

    public void showPausePopup() {
        soundController.instance.playButtonSE();
      
        pausePopup.SetActive(true);
        popupMask.SetActive(true);


        GameObject score = pausePopup.transform.FindChild("score").gameObject;
        Text scoreText = score.GetComponent<Text>();
        scoreText.text = getScore().ToString();

        GameObject bestScore = pausePopup.transform.FindChild("bsetScore").gameObject;
        Text bestScoreText = bestScore.GetComponent<Text>();
        bestScoreText.text = getBestScore().ToString();
    }

    public void hidePausePopup() {
        soundController.instance.playButtonSE();
        pausePopup.SetActive(false);
        popupMask.SetActive(false);
    }

    public void showFaceIconPopup() {
        soundController.instance.playButtonSE();
        faceIconPopup.SetActive(true);
        popupMask.SetActive(true);
    }
    public void hideFaceIconPopup() {
        faceIconPopup.SetActive(false);
        popupMask.SetActive(false);
    }


    public Vector2 getActivePopupSize() {
        Vector2 activePopupSize = Vector2.zero;
        // If both popups are active, the pause popup's size wins; if neither is active, the result
        // is Vector2.zero.
        if (pausePopup.activeSelf) {
            RectTransform popupRect = (RectTransform)pausePopup.transform;
            activePopupSize = new Vector2(popupRect.rect.width, popupRect.rect.height);
        } else if (faceIconPopup.activeSelf) {
            RectTransform popupRect = (RectTransform)faceIconPopup.transform;
            activePopupSize = new Vector2(popupRect.rect.width, popupRect.rect.height);           
        }

        return activePopupSize;
    }

    public bool isfaceIconUnlock(int index) {
        return faceIconUnlock[index];
    }

    public void setfaceIconUnlock(int index, bool unlock) {
        faceIconUnlock[index] = unlock;
    }

    public void resetFaceIcon() {
        Transform maskF = faceIconPopup.transform.Find("maskingField/scrollInField");
        // The scroll content goes back to local y 450 before the 3×3 grid of buttons is refreshed.
        maskF.localPosition = new Vector3(0, 450f, 0);
        for (int l = 0; l < 3; l++) {
            Transform buttonLine = maskF.Find("faceChangeButtonLine" + l.ToString());
            for (int m = 0; m < 3; m++) {
                GameObject thisButtonG = buttonLine.Find("faceChangeButton" + m.ToString()).gameObject;
                Image thisImage = thisButtonG.GetComponent<Image>();
                SpriteRenderer barSR = thisButtonG.transform.GetChild(0).GetComponent<SpriteRenderer>();
                // Row l and button m map to icon l*3+m+1, so row 2, button 1 is icon 8. Locked
                // icons get face_icon_q and the bar sprite with "2" appended.
                int iconNumber = l * 3 + m + 1;
                string facePath = "Sprites/face_icon/face_icon_" + iconNumber.ToString();
                string maskPath = "Sprites/face_icon/face_icon_bar";
                if (faceIconUnlock[iconNumber] == false) {
                    facePath = "Sprites/face_icon/face_icon_q";
                    maskPath += "2";
                }
                thisImage.sprite = Resources.Load<Sprite>(facePath);
                barSR.sprite = Resources.Load<Sprite>(maskPath);
            }
        }
    }

}
