/*
 * Plays the game's sound effects through two audio sources on one object that lasts across scenes,
 * and keeps the mute setting in PlayerPrefs under soundMute, where 1 means muted. Short effects
 * overlap as one-shots on SE, while the time warning runs as the single clip of SE2 so it can be
 * stopped, paused and resumed. The pause popup's sound button has to be wired by resetMuteButton
 * before switchMute runs, because switchMute refreshes that button's image.
 */
using UnityEngine;
using UnityEngine.UI;

public class soundController : MonoBehaviour {
    public static soundController instance = null;  //외부참조를 위해

    public AudioSource SE;
    public AudioSource SE2;

    public AudioClip buttonSE;
    public AudioClip touchSE;
    public AudioClip blockBreakSE;
    public AudioClip blockSpinSE;
    public AudioClip gameoverSE;
    public AudioClip getFaceIconSE;
    public AudioClip timeSE;
    public AudioClip turnEndSE;

    public Sprite soundOnImage;
    public Sprite soundOffImage;

    private GameObject soundButton;

    void Awake() {
        //Singleton
        if (instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
    }

    bool isMute() {
        // Read on every play rather than cached, so a switch takes effect with the next sound; a
        // missing key counts as not muted.
        return PlayerPrefs.GetInt("soundMute", 0) == 1;
    }

    void playSE(AudioClip clip) {
        if (!isMute()) {
            SE.PlayOneShot(clip);
        }
    }

    public void playButtonSE() {
        playSE(buttonSE);
    }

    public void playTouchSE() {
        playSE(touchSE);
    }

    public void playBlockBreakSE() {
        playSE(blockBreakSE);
    }

    public void playBlockSpinSE() {
        playSE(blockSpinSE);
    }

    public void playGameoverSE() {
        playSE(gameoverSE);
    }

    public void playGetFaceIconSE() {
        playSE(getFaceIconSE);
    }

    public void playTurnEndSE() {
        playSE(turnEndSE);
    }

    //남은 시간 경고음은 SE2에서
    public void playTimeSE() {
        if (!isMute()) {
            SE2.clip = timeSE;
            // Play restarts SE2 from the start of the clip instead of layering it as PlayOneShot
            // does, so repeated warnings do not stack.
            SE2.Play();
        }
    }

    public void stopSE2() {
        SE2.Stop();
    }

    public void pauseSE2() {
        SE2.Pause();
    }

    public void unPauseSE2() {
        SE2.UnPause();
    }

    //pausePopup의 사운드 버튼을 연결
    void resetMuteButton(GameObject pausePopup) {
        soundButton = pausePopup.transform.Find("soundButton").gameObject;
        soundButton.GetComponent<Button>().onClick.AddListener(switchMute);
    }

    public void switchMute() {
        // Flips the stored value: 1 becomes 0, and 0 or a missing key becomes 1.
        PlayerPrefs.SetInt("soundMute", isMute() ? 0 : 1);
        refreshSoundImage();
    }

    void refreshSoundImage() {
        Image soundImage = soundButton.GetComponent<Image>();
        if (isMute()) {
            soundImage.sprite = soundOffImage;
        } else {
            soundImage.sprite = soundOnImage;
        }
    }
}
