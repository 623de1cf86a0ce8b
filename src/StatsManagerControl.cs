/*
 * Holds inspector Text fields for a statistics screen, and Start is empty. LoadStartScene switches
 * to the scene named StartScene, which must be in the build settings for loading by name to work.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StatsManagerControl : MonoBehaviour 
{
	// info
	public Text PlaytimeValueText;
	public Text LevelProgressValueText;
	public Text StarsValueText;
	public Text BeeCubesValueText;
	public Text LevelReloadsValueText;
	public Text FinishedLevelsValueText;
	public Text FallingToDeathValueText;
	public Text FoundSecretsValueText;
	public Text AppStartsValueText;
	public Text OSValueText;

	// Use this for initialization
	void Start () 
	{

	}

	public void LoadStartScene () 
	{
		SceneManager.LoadScene ("StartScene");
	}
}
