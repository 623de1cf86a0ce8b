/*
 * Receives cloud key-value change messages on an object kept across scenes and merges them into
 * local storage. Each message has the form "key;value". "True" or "False" overwrites the stored
 * bool. Keys starting with pe_de_ga_le store a non-empty value as a string. Any other value must
 * parse as an integer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NativeCallsDelegate : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad (transform.gameObject);
	}

	void Start() {
		NativeCloudStorage.UpdateCloud ();
	}

	public void KeyValueChangeFromICloud(string message) {
		string[] data = message.Split (new char[]{ ';' });
		Debug.Log ("iCloud Message received: key ( " + data [0] + " ) value (" + data [1] + ")");

		// iCloud Sync
		if(data[1].Equals("True") || data[1].Equals("False")) {
			bool oldVal = Game.Get ().GetBoolForKey (data [0], false);
			bool newVal = bool.Parse (data [1]);
			Game.Get ().SetBoolForKey (data [0], newVal);
			Game.Get ().flush ();
			Debug.Log ("iCloud Sync: changed key ( " + data [0] + " ) value from: " + oldVal + " to: " + newVal);
		} else if (data [0].StartsWith ("pe_de_ga_le")) {
			string val = data [1];
			if (val.Length > 0) {
				Debug.Log("NEW PERMA DEATH GAME STARTET ON OTHER DEVICE");
				Game.Get ().SetStringForKey (data [0], val);
			}
		} else {
			int oldVal = Game.Get ().GetIntegerForKey (data [0], 0);
			int newVal = int.Parse (data [1]);

			// Integers only move upward: with 5 stored, an incoming 7 is saved, while an incoming
			// 3 keeps 5 and logs a warning. A permadeath game's progress (pe_de_ga_pr) is taken as it
			// comes, as a new game on another device sets it back to 0.
			if (newVal >= oldVal || data [0].StartsWith ("pe_de_ga_pr")) {
				// iCloud Sync
				Game.Get ().SetIntegerForKey (data [0], newVal);
				Game.Get().flush();
				Debug.Log ("iCloud Sync: changed key ( " + data [0] + " ) value from: " + oldVal + " to: " + newVal);
			} else {
				Debug.LogWarning ("iCloud Sync: Did NOT change key ( " + data [0] + " ) value from: " + oldVal + " to: " + newVal);
			}
		}


	}
}
