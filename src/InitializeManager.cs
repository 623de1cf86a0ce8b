/*
 * Requests a cloud storage update once, when this object starts.
 */
using UnityEngine;

public class InitializeManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		NativeCloudStorage.UpdateCloud ();
	}
}
