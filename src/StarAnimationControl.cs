/*
 * After a delay set through StartFadeOut, sets the FadeOut animator flag and glides this UI
 * element toward the target's anchored position, read once at start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarAnimationControl : MonoBehaviour {

	public GameObject m_targetObject;
	private Vector2 m_fadeOutTarget;
	private bool m_fadeOutActive = false;
	private float m_moveSpeed = 3f;

	// Use this for initialization
	void Start () {
		m_fadeOutTarget = m_targetObject.GetComponent<RectTransform> ().anchoredPosition;
	}
	
	void Update() {
		if (m_fadeOutActive) {
			// Each frame this closes a fixed share of the remaining gap, about 5% at 60 fps
			// (deltaTime times 3), so the star slows as it nears the target.
			Vector2 tempVec = Vector2.Lerp (gameObject.GetComponent<RectTransform> ().anchoredPosition, m_fadeOutTarget, Time.deltaTime * m_moveSpeed);
			gameObject.GetComponent<RectTransform> ().anchoredPosition = tempVec;
		}
	}
	IEnumerator StartFadeOutRoutine (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		m_fadeOutActive = true;
		gameObject.GetComponent<Animator> ().SetBool ("FadeOut", true);
	}

	public void StartFadeOut (float delay)
	{
		StartCoroutine (StartFadeOutRoutine (delay));
	}
}
