/*
 * Shows the native rate dialog at most once for each of three prompt points, chosen by time (1, 2
 * or 3; other values do nothing). Each point has its own stored flag. If the flag is unset, the
 * dialog opens, the flag is set locally and pushed to cloud storage, and storage is flushed, so
 * later visits skip the prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AskForRate : MonoBehaviour {

	public int time = 1;

	// Use this for initialization
	void Start () {
		if (time == 1) {
			bool askForRate = Game.Get ().GetBoolForKey (Game.ASK_FOR_RATE_FIRST, false);
			if (!askForRate) {
				NativeFacebook.ShowNativeRateDialog ();
				Game.Get ().SetBoolForKey (Game.ASK_FOR_RATE_FIRST, true);
				Game.Get ().PushToCloud (Game.ASK_FOR_RATE_FIRST, true);
				Game.Get ().flush ();
			}
		} else if (time == 2) {
			bool askForRate = Game.Get ().GetBoolForKey (Game.ASK_FOR_RATE_SECOND, false);
			if (!askForRate) {
				NativeFacebook.ShowNativeRateDialog ();
				Game.Get ().SetBoolForKey (Game.ASK_FOR_RATE_SECOND, true);
				Game.Get ().PushToCloud (Game.ASK_FOR_RATE_SECOND, true);
				Game.Get ().flush ();
			}
		} else if (time == 3) {
			bool askForRate = Game.Get ().GetBoolForKey (Game.ASK_FOR_RATE_THIRD, false);
			if (!askForRate) {
				NativeFacebook.ShowNativeRateDialog ();
				Game.Get ().SetBoolForKey (Game.ASK_FOR_RATE_THIRD, true);
				Game.Get ().PushToCloud (Game.ASK_FOR_RATE_THIRD, true);
				Game.Get ().flush ();
			}
		}
	}
}
