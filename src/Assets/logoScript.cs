using UnityEngine;
using System.Collections;

public class logoScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Resets the googleLogin flag on every launch.
        PlayerPrefs.SetInt("googleLogin", 0);
        StartCoroutine(nextSceen());
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator nextSceen() {
        yield return new WaitForSeconds(1.5f);
        // Loads build index 1, so Build Settings scene order matters.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);

    }
}
