/*
 * Holds inspector references to the bee objects and their platforms; Start is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SecretsManagerControl : MonoBehaviour {

	public GameObject[] bees;
	public GameObject beesPlatform;
	public GameObject beesPlatformTransition;

	// Use this for initialization
	void Start () {

	}
}
