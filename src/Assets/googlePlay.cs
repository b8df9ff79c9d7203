/*
 * Wraps Google Play Games sign-in, achievements and the leaderboard behind one persistent
 * singleton that other scripts reach through googlePlay.instance. googlePlayStart activates the
 * Play Games platform and may try one automatic sign-in. The open methods sign in on demand and
 * pass the UI call as the post-login callback, so the UI appears only after authentication
 * succeeds. Both unlock and increment take an achievement name, turn it into an index with
 * achievementTextToIndex, then into an ID with getAchievementCode.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Parameterless continuation that googlePlayLogin runs after a successful sign-in; method groups
/// such as Social.ShowAchievementsUI convert to it directly.
/// </summary>
public delegate void callback();


public class googlePlay : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; screenManager, for example, calls googlePlayStart through
    /// it.
    /// </summary>
    public static googlePlay instance = null;  //외부참조를 위해

    //testText를 옮겨왔음
    public UnityEngine.UI.Text testText1;
    public UnityEngine.UI.Text testText2;

    private static System.Action<bool> actionAfterLogin1;
    private static System.Action<bool> actionAfterLogin2;
    private static System.Action<bool> actionAfterLogin3;
    private static Dictionary<string, int> productPriceSale;

    /// <summary>
    /// Keeps the first instance as the singleton and destroys the GameObject of any later copy;
    /// DontDestroyOnLoad keeps the object alive across scene loads.
    /// </summary>
    void Awake() {
        //Singleton
        if (instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    public void googlePlayStart() {
        //처음 실행할 때, 로그인 join하려고. OnSceneLoaded  //핸드폰 상태바에서 확인 할 수 있음.

        //**재설치시 PlayPrefs값은 모두 사라지기 때문에 if문은 무시된다.
        //그래서 if문안에 firstPlay를 위해 저장했던거는 다 무시되서 로그인이 안된다.

        //*선+구현 플레이 스토어 계정 연동
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes PlayGamesPlatform the Social.Active backend; the casts in showLeaderboard
        // and incrementAchievement depend on this having run first.
        PlayGamesPlatform.Activate();      

        //***.prefs로 실제기기에 저장될 데이터이기 때문에
        //Preferences Window -> External Tool -> Android Sdk
        int firstPlay = PlayerPrefs.GetInt("firstPlay", 1);
        // Auto sign-in is tried only when the stored firstPlay value is not 1 (its default when
        // unset) and googleLogin is still 0. Setting googleLogin to 1 before logging in means
        // later calls skip it until logoScript resets it to 0.
        if (firstPlay != 1) {
            int loginTry = PlayerPrefs.GetInt("googleLogin", 0);
            if (loginTry == 0) {
                PlayerPrefs.SetInt("googleLogin", 1);
                // noActionFunc is passed because googlePlayLogin always invokes its callback on
                // success.
                googlePlayLogin(this.noActionFunc);
            }
         }      
    }


    void noActionFunc() {
    }

    //* 로그인
    public void googlePlayLogin(callback loginAfterAction) {
        // The callback runs only when authentication succeeds; on failure only "fail" is logged
        // and the caller is not told.
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                loginAfterAction();
            } else {
                Debug.Log("fail");
            }
        });
    }

    //* 업적달성 
    //1.Achievement활성화 2.Report Progress
    public void openAchievements() {
        soundController.instance.playButtonSE();

        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            // When not signed in, the achievements UI is handed over as the callback, so it opens
            // only after a successful login.
            googlePlayLogin(Social.ShowAchievementsUI);
        }
    }

    //*리더보드(점수표) 업로드
    //구글 플레이와 연계 
    public void openRank() {
        soundController.instance.playButtonSE();

        if (Social.localUser.authenticated) {
            showLeaderboard();
        }
        else {
            googlePlayLogin(showLeaderboard);
        }
    }

    /// <summary>
    /// Casts Social.Active to PlayGamesPlatform to show one specific leaderboard by its ID.
    /// </summary>
    void showLeaderboard() {
        //Leaderboards
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    public void unlockAchievementByName(string name, System.Action<bool> afterReport = null) {
        int index = achievementTextToIndex(name);
        // Unknown names (index -1) are dropped silently, and afterReport is then never called.
        if (index != -1) {
            unlockAchievement(index, afterReport);
        }
    }

    public void unlockAchievement(int index, System.Action<bool> afterReport = null) {
        string achievementCode = getAchievementCode(index);
        // Progress 100.0 reports the achievement as fully complete; afterReport, if given,
        // receives whether the report succeeded.
        Social.ReportProgress(achievementCode, 100.0, (bool success) => {
            if (afterReport != null) {
                afterReport(success);
            }
        });
    }

    public void incrementAchievementByName(string name) {
        int index = achievementTextToIndex(name);
        if (index != -1) {
            incrementAchievement(index);
        }
    }

    //* increments the progress of an achievement by second value (second value = 1)만큼 점진적으로 추가해준다?
    //성공할시 체크처럼 표시가 뜨는데 버그인가? 체크나타남
    public void incrementAchievement(int index) {
        // Adds one step to an incremental achievement through the PlayGamesPlatform cast; the
        // success flag is ignored.
        string achievementCode = getAchievementCode(index);
        Debug.Log("increment Achievement request");
        ((PlayGamesPlatform)Social.Active).IncrementAchievement(achievementCode, 1, (bool success) => {
        });
    }

    //*스코어 업로드
    public void reportScore(int gameScore) {
        // Posts the score to the fixed leaderboard ID and discards the outcome.
        Social.ReportScore(
            gameScore,
            "YOUR_LEADERBOARD_ID",
            (bool success) => { }
        );
    }

    //*업적코드를 번역해주는 함수
    private int achievementTextToIndex(string achievementText) {
        // Exact, case-sensitive match: the twelve rank names map to 0–11 and the twelve zodiac
        // names to 12–23, and anything else maps to -1. For example, "Gold" gives 8 and "Aries"
        // gives 12.
        int out_int = -1;
        switch (achievementText) {
            case "Beginner":
                out_int = 0;
                break;
            case "Intermediate":
                out_int = 1;
                break;
            case "Advanced":
                out_int = 2;
                break;
            case "Expert":
                out_int = 3;
                break;
            case "Master":
                out_int = 4;
                break;
            case "Hero":
                out_int = 5;
                break;
            case "Bronze":
                out_int = 6;
                break;
            case "Silver":
                out_int = 7;
                break;
            case "Gold":
                out_int = 8;
                break;
            case "Platinum":
                out_int = 9;
                break;
            case "Diamond":
                out_int = 10;
                break;
            case "Challenger":
                out_int = 11;
                break;
            // 12궁
            case "Aries":
                out_int = 12;
                break;
            case "Taurus":
                out_int = 13;
                break;
            case "Gemini":
                out_int = 14;
                break;
            case "Cancer":
                out_int = 15;
                break;
            case "Leo":
                out_int = 16;
                break;
            case "Virgo":
                out_int = 17;
                break;
            case "Libra":
                out_int = 18;
                break;
            case "Scorpio":
                out_int = 19;
                break;
            case "Sagittarius":
                out_int = 20;
                break;
            case "Capricorn":
                out_int = 21;
                break;
            case "Aquarius":
                out_int = 22;
                break;
            case "Pisces":
                out_int = 23;
                break;
            default:
                out_int = -1;
                break;
        }

        return out_int;
    }

    //업적의 코드
    private string getAchievementCode(int index) {
        string[] achievementCode = { "YOUR_ACHIEVEMENT_ID_00",
        "YOUR_ACHIEVEMENT_ID_01",
        "YOUR_ACHIEVEMENT_ID_02",
        "YOUR_ACHIEVEMENT_ID_03",
        "YOUR_ACHIEVEMENT_ID_04",
        "YOUR_ACHIEVEMENT_ID_05",
        "YOUR_ACHIEVEMENT_ID_06",
        "YOUR_ACHIEVEMENT_ID_07",
        "YOUR_ACHIEVEMENT_ID_08",
        "YOUR_ACHIEVEMENT_ID_09",
        "YOUR_ACHIEVEMENT_ID_10",
        "YOUR_ACHIEVEMENT_ID_11",
        "YOUR_ACHIEVEMENT_ID_12",
        "YOUR_ACHIEVEMENT_ID_13",
        "YOUR_ACHIEVEMENT_ID_14",
        "YOUR_ACHIEVEMENT_ID_15",
        "YOUR_ACHIEVEMENT_ID_16",
        "YOUR_ACHIEVEMENT_ID_17",
        "YOUR_ACHIEVEMENT_ID_18",
        "YOUR_ACHIEVEMENT_ID_19",
        "YOUR_ACHIEVEMENT_ID_20",
        "YOUR_ACHIEVEMENT_ID_21",
        "YOUR_ACHIEVEMENT_ID_22",
        "YOUR_ACHIEVEMENT_ID_23"};

        // The array is rebuilt on every call and the index must be 0–23. Every non-negative result
        // of achievementTextToIndex is in that range, but a direct unlockAchievement or
        // incrementAchievement call with any other value throws IndexOutOfRangeException.
        return achievementCode[index];
    }
}
