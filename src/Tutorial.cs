/*
 * Fades a hint panel's CanvasGroup. With no trigger, the hint fades in at start. With a trigger,
 * it pulses once that object becomes inactive. Any click or tap fades it from its current alpha to
 * zero. Both fade coroutines ease with smoothstep, then snap to the end value so alpha never stops
 * short.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour {

	public CanvasGroup Holder;

	public bool hasTrigger;
	public GameObject trigger;
	bool wasActivated = false;

	// Use this for initialization
	void Start () {
		if (!hasTrigger) {
			StartCoroutine (AnimateFade (0.0f, 1.0f, 1.0f, 0.75f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			StopAllCoroutines ();
			StartCoroutine (AnimateFade (Holder.alpha, 0.0f, 0.3f, 0.0f));
		}

		if (hasTrigger) {
			if (!trigger.activeSelf && !wasActivated) {
				wasActivated = true;
				// The int literal 3 selects the pulsing overload: three in-and-out cycles at one
				// second per leg, about six seconds in all. wasActivated stops this from
				// restarting every frame.
				StartCoroutine (AnimateFade (0.0f, 1.0f, 1.0f, 3, 0.0f));
			}
		}
	}

	private IEnumerator AnimateFade(float fromAlpha, float toAlpha, float duration, float delay) {
		yield return new WaitForSeconds (delay);
		float t = 0.0f;
		while (t < 1.0f) {
			float easeT = t * t * (3.0f - 2.0f * t);
			Holder.alpha = Mathf.Lerp (fromAlpha, toAlpha, easeT);
			yield return null;
			t += Time.deltaTime / duration;
		}
		Holder.alpha = toAlpha;
	}

	private IEnumerator AnimateFade(float fromAlpha, float toAlpha, float duration, int count, float delay) {
		yield return new WaitForSeconds (delay);
		for (int i = 0; i < count; i++) {
			float t = 0.0f;
			while (t < 1.0f) {
				float easeT = t * t * (3.0f - 2.0f * t);
				Holder.alpha = Mathf.Lerp (fromAlpha, toAlpha, easeT);
				yield return null;
				t += Time.deltaTime / duration;
			}
			Holder.alpha = toAlpha;

			t = 0.0f;
			while (t < 1.0f) {
				float easeT = t * t * (3.0f - 2.0f * t);
				Holder.alpha = Mathf.Lerp (toAlpha, fromAlpha, easeT);
				yield return null;
				t += Time.deltaTime / duration;
			}
			Holder.alpha = fromAlpha;
		}
	}
}
