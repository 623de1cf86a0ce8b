using UnityEngine;

public class ProgressManagerControl : MonoBehaviour {

    // Progress Saving variables
    private static int ProgressOverall { get; set; }
    private static int LastPlayedLevel { get; set; }

    // Use this for initialization
    void Start () {

	}
}
