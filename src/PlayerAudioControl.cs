/*
 * Relays animation-event calls to the shared manager's footstep and menu woosh sounds.
 */
using UnityEngine;

public class PlayerAudioControl : MonoBehaviour
{
    public void PlayStepFromAnimation()
    {
        MusicManagerControl.Get().PlayStep();
    }

    public void PlayWhooshFromAnimation()
    {
        MusicManagerControl.Get().PlayWooshMenu();
    }
}
