/*
 * Keeps one ad object alive across scenes and passes calls on to the Advertisement API. It
 * initialises only when the network is reachable and shows interstitial placements chosen by
 * player count. Only the rewarded placement has a callback, which forwards a finished result to
 * the game field by message.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class adController : MonoBehaviour {
    public static adController instance = null;  //외부참조를 위해

    public GameObject gameField;    //보상형 광고가 끝나면 알려줄 게임판

    private const string gameId = "YOUR_GAME_ID";
    //0: 2인용, 1: 1인용
    private string[] placementIds = { "video2P", "video1P" };

    void Awake() {
        //Singleton
        if (instance == null) {
            instance = this;
        } else {
            // A second copy destroys its own object, so the first one stays the instance other
            // scripts reach.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
    }

    public void ADInitialize() {
        if (!Advertisement.isInitialized) {
            Advertisement.Initialize(gameId);
        }
    }

    public void hideBanner() {
        Advertisement.HideBanner();
    }

    public void showAD(int adType, bool gameoverFlag) {
        Debug.Log("showAD " + adType + (gameoverFlag ? " gameover" : ""));
        // adType must be 0 or 1 to index placementIds, and any other value throws
        // IndexOutOfRangeException; gameoverFlag only changes the log line.
        Advertisement.Show(placementIds[adType]);
    }

    public void netWorkCheck() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("network not reachable");
        } else {
            ADInitialize();
        }
    }

    public void ShowRewardedAd() {
        ShowOptions options = new ShowOptions();
        options.resultCallback = handleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    private void handleShowResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            // Skipped or failed results send nothing, so the game field is told only when the
            // rewarded ad ran to its end.
            gameField.SendMessage("showRewardedAdAfeter");
        }
    }

    //테스트 광고
    public void showTestAD() {
        Advertisement.Show("video");
    }
}
