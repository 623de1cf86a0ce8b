/*
 * Saves a screenshot named after the given suffix into the persistent data folder while the
 * screenshot button is hidden. The capture waits half a second, and the button returns 1.5 seconds
 * after capture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Screenshot : MonoBehaviour {

	public Image ScreenshotBtn;
	/// <summary>
	/// Passed to CaptureScreenshot as the supersize factor, so values above one multiply the saved
	/// image's resolution.
	/// </summary>
	public int scale;

	/// <summary>
	/// Takes the screenshot.
	/// </summary>
	public void TakeScreenshot(string suffix){
		// hide button
		ScreenshotBtn.enabled = false;

		// take screenshot
		string path = Application.persistentDataPath + "/screenshot_" + suffix + ".png";

		// capture
		StartCoroutine(CaptureDelayed(path,0.5f));
	}

	IEnumerator CaptureDelayed (string path, float delay) {
		//wait for graphics to render
		yield return new WaitForSeconds (delay);
		ScreenCapture.CaptureScreenshot (path, scale);

		// show button after delay
		StartCoroutine(ShowButtonDelayed(1.5f));
	}

	IEnumerator ShowButtonDelayed (float delay) {
		yield return new WaitForSeconds (delay);

		ScreenshotBtn.enabled = true;
	}
}
