/*
 * Puts the menu into permadeath mode for this trigger's stage when an object tagged "Player"
 * enters it. It stores the stage, refreshes the stage panel, fades the camera to the hardcore
 * colour and hides the default menu elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardcoreTrigger : MonoBehaviour
{
  public Canvas ui;
  public Text defaultLevel;
  public Text title;
  public Text subTitle;
  public Button LevelSelect;
  public Button Info;
  public Button Settings;
  public int stage;
  public HardcoreUI hardcoreUI;
  public Color hardcoreBackground;
  public Color defaultBackground;

  void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Player")
    {
      PermaDeathManager.SetStage(stage);
      hardcoreUI.UpdateWithStage(stage);

      GameModeManager.Get().SetCurrentMode(GameModeManager.GameMode.PERMADEATH);

      // Mirrors the default trigger: this shows the stage canvas and locks level selection while
      // the mode is active.
      ui.enabled = true;
      defaultLevel.enabled = false;
      LevelSelect.interactable = false;
      PermaDeathManager.ShowGateInstant = true;
      Camera.main.GetComponent<CameraControl>().FadeColor(hardcoreBackground, 1f);
      title.gameObject.SetActive(false);
      subTitle.gameObject.SetActive(false);
    }
  }
}
