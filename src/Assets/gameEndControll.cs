/*
 * Controls a popup that can quit the app: enabling it resets the Animator's hideTrigger, popupHide
 * plays the hide animation for 0.7 seconds, then disables the mask and the popup itself.
 */
using UnityEngine;
using System.Collections;

public class gameEndControll : MonoBehaviour {
	public GameObject popupMask;

	void OnEnable(){
		Animator animator = GetComponent<Animator> ();
		animator.SetBool ("hideTrigger", false);
	}

	//quit application
	public void gameEnd() {
		Application.Quit ();
	}

	public void popupHide() {
		soundController.instance.playButtonSE ();
		StartCoroutine (popupHideAction());
	}

	private IEnumerator popupHideAction() {
		Animator gameEndPopupAnim = GetComponent<Animator> ();
		gameEndPopupAnim.SetBool ("hideTrigger", true);
		yield return new WaitForSeconds (0.7f);
		popupMask.SetActive (false);
		gameObject.SetActive (false);
	}
}
