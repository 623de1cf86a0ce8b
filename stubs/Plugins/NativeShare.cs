/*
 * Stand-in for the native share sheet plugin (not the plugin): it logs what would be shared; the
 * screenshot variant captures a screenshot first.
 */
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void ShareLink()
    {
        Debug.Log("NativeShare: share sheet with the game's link");
    }

    public void ShareScreenshotWithText(string text)
    {
        string path = Path.Combine(Application.persistentDataPath, "share.png");
        ScreenCapture.CaptureScreenshot(path);
        Debug.Log("NativeShare: share sheet with " + path + " and text \"" + text + "\"");
    }
}
