/*
 * Menu script: on start it asks the googlePlay singleton to begin sign-in. Its 1P button loads
 * scene 4 while firstPlay is still 1, otherwise scene 2; the 2P button loads scene 3.
 */
using UnityEngine;

public class screenManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        googlePlay.instance.googlePlayStart();
	}

    // Update is called once per frame
    void Update () {
	
	}

    public void play1PGame() {
        if (PlayerPrefs.GetInt("firstPlay", 1) == 1) {
            UnityEngine.SceneManagement.SceneManager.LoadScene(4);
        } else {
            UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        }
    }

    public void play2PGame() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }
}
