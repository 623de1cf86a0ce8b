/*
 * Stand-in for the native plugin's store rating prompt (not the plugin): it logs that the dialog
 * was shown.
 */
using UnityEngine;

public static class NativeFacebook
{
    public static void ShowNativeRateDialog()
    {
        Debug.Log("NativeFacebook: rate dialog shown");
    }
}
