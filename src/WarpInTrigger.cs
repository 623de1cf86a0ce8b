/*
 * Warps child objects into place when the player enters this trigger, saving progress first if it
 * is a savepoint. Each direct child of every ToWarpIn transform gets its own coroutine. That
 * coroutine waits a random delay, then eases the child from its current position down to height
 * zero over two seconds.
 */
using UnityEngine;
using System.Collections;

public class WarpInTrigger : MonoBehaviour {

	public Transform[] ToWarpIn;
	public bool isSavepoint;
	public int savepointState;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<MeshRenderer> ().enabled = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			// saving here
			if (isSavepoint) {
				BeeLevelManager.Get ().SaveProgress (savepointState);
            }

			// warpping here
			foreach (Transform trans in ToWarpIn) {
				foreach (Transform t in trans) {
					// Random.Range with int arguments excludes the top, so this gives 0 to 5 and
					// delays of 0.0 to 0.5 seconds in tenths.
					float delay = Random.Range (0, 6) / 10f;
					Vector3 toPos = new Vector3 (t.transform.position.x, 0, t.transform.position.z);
					StartCoroutine (WarpIn (t, t.position, toPos, 2.0f, delay));
				}
			}
		}
	}

	IEnumerator WarpIn(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay) {
		yield return new WaitForSeconds (delay);
		float t = 0.0f;
		while (t < 1.0f) {
			float easeT = Mathf.Sin (t * Mathf.PI * 0.5f);
			trans.position = Vector3.Lerp (fromPos, toPos, easeT);
			yield return null;
			t += Time.deltaTime / duration;
		}
		trans.position = toPos;
	}
}
