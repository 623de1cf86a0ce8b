/*
 * Switches the menu back to default mode when an object tagged "Player" enters this trigger,
 * reversing what the hardcore trigger sets up.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultTrigger : MonoBehaviour
{
  public Canvas ui;
  public Text defaultLevel;
  public Text title;
  public Text subTitle;
  public Button LevelSelect;
  public Button Info;
  public Button Settings;
  public Color defaultBackground;

  void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Player")
    {
      // Hides the hardcore canvas and restores the level label and level-select button. The camera
      // background then fades to the default colour over one second.
      ui.enabled = false;
      defaultLevel.enabled = true;
      LevelSelect.interactable = true;
      GameModeManager.Get().SetCurrentMode(GameModeManager.GameMode.DEFAULT);
      Camera.main.GetComponent<CameraControl>().FadeColor(defaultBackground, 1f);
      title.gameObject.SetActive(true);
      subTitle.gameObject.SetActive(true);
    }
  }
}
