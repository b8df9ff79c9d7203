using UnityEngine;

public class screenManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}

    public void play1PGame() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }

    public void play2PGame() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }
}
