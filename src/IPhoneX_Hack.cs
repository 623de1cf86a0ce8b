/*
 * For portrait screens more than twice as tall as they are wide, raises the attached camera's
 * orthographic size and makes the attached CanvasScaler match by width. Either component may be
 * absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class IPhoneX_Hack : MonoBehaviour {

	bool isIPhoneX;

	// Use this for initialization
	void Start () {
		float height = Screen.height;
		float width = Screen.width;

		// For example, 2436 by 1125 gives about 2.17 and qualifies, while 1920 by 1080 gives about
		// 1.78 and keeps the defaults.
		isIPhoneX = (height / width > 2.0f);

		if (isIPhoneX) {

			// set camera size to higher, because X has an aspect ratio of 2.08, and is therefore elongated
			Camera cam = GetComponent<Camera> ();
			if (cam != null) {
				cam.orthographicSize = 10.5f;
			}

			// update CanvasScaler to be independant from aspect ratio
			CanvasScaler scaler = GetComponent<CanvasScaler> ();
			if (scaler != null) {
				scaler.matchWidthOrHeight = 0.0f;
			}

		}
	}
}
