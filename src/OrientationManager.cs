/*
 * Locks phones to portrait and tablets to landscape. The tablet decision is made once, from the
 * physical screen diagonal. A coroutine then polls every half second so a tablet follows whichever
 * landscape side the device is held in, and the object persists across scenes to keep polling.
 */
using UnityEngine;
using System.Collections;

public class OrientationManager : MonoBehaviour {

	bool isTablet;

	// Use this for initialization
	void Start () {
		// Pixels divided by dots per inch gives inches. For example, 2048 by 2732 at 264 dpi gives
		// about 7.76 and 10.35 inches, a diagonal near 12.9, so it counts as a tablet.
		float horizontalDPI = Screen.width / Screen.dpi;
		float verticalDPI = Screen.height / Screen.dpi;
		float diagonalDPI = Mathf.Sqrt (Mathf.Pow (horizontalDPI, 2) + Mathf.Pow (verticalDPI, 2));

		if (diagonalDPI > 6.5f) {
			isTablet = true;
		}

		if (isTablet) {
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		} else {
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = false;
			if(Input.deviceOrientation != DeviceOrientation.Portrait)
				Screen.orientation = ScreenOrientation.Portrait;
		}

		StartCoroutine (UpdateDelayed ());

		DontDestroyOnLoad (transform.gameObject);
	}

	IEnumerator UpdateDelayed() {
		WaitForSeconds wait = new WaitForSeconds(0.5f);
		while(true) {
			HandleRotation ();
			yield return wait;
		}
	}

	void HandleRotation() {
		// check two possible orientations on tablet
		if (isTablet) {
			// Other device readings, such as face up or portrait, leave the current landscape side
			// unchanged.
			if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
				Screen.autorotateToLandscapeLeft = true;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			} else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
				Screen.autorotateToLandscapeRight = true;
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
		}
	}

}
