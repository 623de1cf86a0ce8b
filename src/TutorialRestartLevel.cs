/*
 * When this object is destroyed, sets the Tutorial flag on the Animator of the object tagged
 * RestartButton, found once at start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialRestartLevel : MonoBehaviour {

	GameObject restartButton;

	// Use this for initialization
	void Start () {
		restartButton = GameObject.FindGameObjectWithTag ("RestartButton");
	}

	void OnDestroy() {
		if (restartButton != null)
			restartButton.GetComponent<Animator> ().SetBool ("Tutorial", true);
	}
}
