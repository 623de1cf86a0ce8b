/*
 * Switch for either the sound or the music setting. On start it reads the stored value, which
 * defaults to on, and shows the matching image. Toggle flips the value, saves it locally and to
 * the cloud, flushes, and updates the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour {

  public enum SettingType { 
    SOUND,
    MUSIC
  };

  public SettingType type;
  public Image ImageOn;
  public Image ImageOff;

  private bool isOn;

  void Start() {
    
    switch (type) {
      case SettingType.SOUND:
        isOn = Game.Get().GetBoolForKey(Game.SOUND, true);
        break;
      case SettingType.MUSIC:
        isOn = Game.Get().GetBoolForKey(Game.MUSIC, true);
        break;
      default:
        break;
    }
    UpdateImages();
  }
  public void Toggle() {
    MusicManagerControl.Get().PlayButton();
    isOn = !isOn;
    switch (type) {
      case SettingType.SOUND:
        Game.Get().SetBoolForKey(Game.SOUND, isOn);
        Game.Get().PushToCloud(Game.SOUND, isOn);
        break;
      case SettingType.MUSIC:
        Game.Get().SetBoolForKey(Game.MUSIC, isOn);
        Game.Get().PushToCloud(Game.MUSIC, isOn);
        // Changing the music setting also starts or stops both the menu music and the in-game
        // atmosphere, so the change is heard at once.
        if (isOn) {
          MusicManagerControl.Get().PlayMenu();
          MusicManagerControl.Get().PlayIngameAtmo();
        } else {
          MusicManagerControl.Get().StopMenu();
          MusicManagerControl.Get().StopIngameAtmo();
        }
        break;
      default:
        break;
    }
    Game.Get().flush();
    UpdateImages();
  }

  private void UpdateImages() {
    ImageOn.enabled = isOn;
    ImageOff.enabled = !isOn;
  }
}
