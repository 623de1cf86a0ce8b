/*
 * Central audio player that persists across scene loads and is reached through the static Get.
 * Start reads the saved master volume, adds one AudioSource per sound category to this object, and
 * starts the intro, menu and atmosphere tracks. The music methods fade those tracks with the
 * FadeMusic coroutine, keeping one coroutine handle per track so that a new fade replaces the
 * running one. Effect methods play a clip once after checking the SOUND setting, while music fades
 * check MUSIC. Every volume goes through FinalVolume, which scales by masterVolume and caps at 1.
 */
using UnityEngine;
using System.Collections;

public class MusicManagerControl : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside rather than created in Start; used by the woosh methods and
    /// PlayEffect.
    /// </summary>
    public AudioSource audioSourceEffect;
    public AudioClip IntroMusic;
    public AudioClip MenuMusic;
    public AudioClip IngameAtmo;

    public AudioClip Woosh;
    public AudioClip WooshOut;
    public AudioClip WooshMenu;

    public AudioClip CubeActivated;
    public AudioClip CubeDeactivated;
    public AudioClip FloorDestroyer;
    public AudioClip BrokenTrigger;
    public AudioClip Broken;
    public AudioClip Laser;
    public AudioClip Trampolin;
    public AudioClip TrampolinShort;
    public AudioClip Switcher;
    public AudioClip Multi;
    public AudioClip MoveH;
    public AudioClip MoveV;
    public AudioClip PortalAppears;
    public AudioClip PortalEnter;
    public AudioClip Final;
    public AudioClip Star;
    public AudioClip Button;

    public AudioClip Step;

    /// <summary>
    /// Intro track source, created in Start; unlike the menu and atmosphere sources it does not
    /// loop.
    /// </summary>
    AudioSource ASMusic;
    [Range(0f, 1f)]
    public float VolumeMusic;

    AudioSource ASMenu;
    [Range(0f, 1f)]
    public float VolumeMenu;

    AudioSource ASAtmo;
    [Range(0f, 1f)]
    public float VolumeAtmo;

    AudioSource ASPlayer;
    [Range(0f, 1f)]
    public float VolumePlayer;

    /// <summary>
    /// Each cube type has its own source, so setting one category's volume before a clip leaves the
    /// other categories' levels alone.
    /// </summary>
    AudioSource ASCube;
    [Range(0f, 1f)]
    public float VolumeCube;
    AudioSource ASRedCube;
    [Range(0f, 1f)]
    public float VolumeRedCube;
    AudioSource ASYellowCube;
    [Range(0f, 1f)]
    public float VolumeYellowCube;
    AudioSource ASBlueCube;
    [Range(0f, 1f)]
    public float VolumeBlueCube;
    AudioSource ASGreenCube;
    [Range(0f, 1f)]
    public float VolumeGreenCube;
    AudioSource ASBrokenCube;
    [Range(0f, 1f)]
    public float VolumeBrokenCube;
    /// <summary>
    /// Shares ASBrokenCube; PlayBroken uses this level instead of VolumeBrokenCube.
    /// </summary>
    [Range(0f, 1f)]
    public float VolumeBrokenCubeReleasing;
    AudioSource ASMultiCube;
    [Range(0f, 1f)]
    public float VolumeMultiCube;
    AudioSource ASMoveCube;
    [Range(0f, 1f)]
    public float VolumeMoveCube;
    AudioSource ASPortalCube;
    [Range(0f, 1f)]
    public float VolumePortalAppears;
    /// <summary>
    /// ASPortalCube plays both portal sounds, with VolumePortalAppears and VolumePortalCube as
    /// their separate levels.
    /// </summary>
    [Range(0f, 1f)]
    public float VolumePortalCube;
    AudioSource ASFinalCube;
    [Range(0f, 1f)]
    public float VolumeFinalCube;

    AudioSource ASStar;
    [Range(0f, 1f)]
    public float VolumeStar;

    [Range(0f, 1f)]
    public float VolumeWooshIngame;
    [Range(0f, 1f)]
    public float VolumeWooshMenu;

    /// <summary>
    /// The inspector limits this to 0.5–1.5, but Start overwrites it from the saved VOLUME_LEVEL
    /// and ToggleMasterVolumen can set it to 0.25 or 1.75.
    /// </summary>
    [Range(0.5f, 1.5f)]
    public float masterVolume = 1f;

    /// <summary>
    /// One handle per faded track, so a new fade on a track can stop the previous fade on the same
    /// source.
    /// </summary>
    Coroutine CoroutineMusic, CoroutineAtmo, CoroutineMenu;

    /// <summary>
    /// Holds the most recently awakened manager; Get returns null until some Awake has run.
    /// </summary>
    static MusicManagerControl instance;
    public static MusicManagerControl Get()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        // Keeps this object and its added sources alive when a new scene is loaded.
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {
        // VOLUME_LEVEL stores the master volume as a percentage; the default of 100 gives 1.0.
        int masterTemp = Game.Get().GetIntegerForKey(Game.VOLUME_LEVEL, 100);
        masterVolume = masterTemp / 100.0f;
        ASMusic = gameObject.AddComponent<AudioSource>();
        // The music sources start silent; a fade or the MUSIC check below raises their volume.
        ASMusic.volume = 0;
        ASMusic.clip = IntroMusic;
        ASMenu = gameObject.AddComponent<AudioSource>();
        ASMenu.loop = true;
        ASMenu.volume = 0;
        ASMenu.clip = MenuMusic;
        ASAtmo = gameObject.AddComponent<AudioSource>();
        ASAtmo.volume = 0;
        ASAtmo.loop = true;
        ASAtmo.clip = IngameAtmo;

        ASPlayer = gameObject.AddComponent<AudioSource>();
        // Effect sources get their base volume here, and every Play method that uses them sets it
        // again through FinalVolume before each clip.
        ASPlayer.volume = VolumePlayer;

        ASCube = gameObject.AddComponent<AudioSource>();
        ASCube.volume = VolumeCube;
        ASRedCube = gameObject.AddComponent<AudioSource>();
        ASRedCube.volume = VolumeRedCube;
        ASYellowCube = gameObject.AddComponent<AudioSource>();
        ASYellowCube.volume = VolumeYellowCube;
        ASBlueCube = gameObject.AddComponent<AudioSource>();
        ASBlueCube.volume = VolumeBlueCube;
        ASGreenCube = gameObject.AddComponent<AudioSource>();
        ASGreenCube.volume = VolumeGreenCube;
        ASBrokenCube = gameObject.AddComponent<AudioSource>();
        ASBrokenCube.volume = VolumeBrokenCube;
        ASMultiCube = gameObject.AddComponent<AudioSource>();
        ASMultiCube.volume = VolumeMultiCube;
        ASMoveCube = gameObject.AddComponent<AudioSource>();
        ASMoveCube.volume = VolumeMoveCube;
        ASPortalCube = gameObject.AddComponent<AudioSource>();
        ASPortalCube.volume = VolumePortalAppears;
        ASFinalCube = gameObject.AddComponent<AudioSource>();
        ASFinalCube.volume = VolumeFinalCube;

        ASStar = gameObject.AddComponent<AudioSource>();
        ASStar.volume = VolumeStar;
        // All three tracks start now, even when silent, so later fades only change volume; the
        // menu stays at 0 until PlayMenu.
        ASMenu.Play();
        ASAtmo.Play();
        ASMusic.Play();
        // With music enabled, intro and atmosphere jump straight to their full levels without a
        // fade.
        if (Game.Get().GetBoolForKey(Game.MUSIC, true))
        {
            ASMusic.volume = FinalVolume(VolumeMusic);
            ASAtmo.volume = FinalVolume(VolumeAtmo);
        }
    }

    public void PlayIngameAtmo()
    {
        // Restarts only a stopped source; a source that is already playing keeps its position.
        if (!ASAtmo.isPlaying)
            ASAtmo.Play();

        // When MUSIC is off, the source still plays but its volume is left as it is.
        if (Game.Get().GetBoolForKey(Game.MUSIC, true))
        {
            if (CoroutineAtmo != null)
                StopCoroutine(CoroutineAtmo);
            CoroutineAtmo = StartCoroutine(FadeMusic(ASAtmo, FinalVolume(VolumeAtmo), 2.0f, false));
        }
    }
    public void ReduceIngameAtmo()
    {
        if (Game.Get().GetBoolForKey(Game.MUSIC, true))
        {
            if (CoroutineAtmo != null)
                StopCoroutine(CoroutineAtmo);
            // Halves the atmosphere level; for example, VolumeAtmo 0.6 with master 1.0 fades to
            // 0.3 over one second.
            CoroutineAtmo = StartCoroutine(FadeMusic(ASAtmo, FinalVolume(VolumeAtmo) * 0.5f, 1.0f, false));
        }
    }
    public void StopIngameAtmo()
    {
        // Fading out ignores the MUSIC setting, and the source keeps playing at volume 0.
        if (CoroutineAtmo != null)
            StopCoroutine(CoroutineAtmo);
        CoroutineAtmo = StartCoroutine(FadeMusic(ASAtmo, 0f, 2.0f, false));
    }


    public void PlayMenu()
    {
        // Opening the menu also halves the atmosphere.
        ReduceIngameAtmo();
        if (!ASMenu.isPlaying)
            ASMenu.Play();
        if (Game.Get().GetBoolForKey(Game.MUSIC, true))
        {
            if (CoroutineMenu != null)
                StopCoroutine(CoroutineMenu);
            CoroutineMenu = StartCoroutine(FadeMusic(ASMenu, FinalVolume(VolumeMenu), 0.5f, false));
        }
    }

    public void PlayIntro()
    {
        if (!ASMusic.isPlaying)
            ASMusic.Play();

        if (Game.Get().GetBoolForKey(Game.MUSIC, true))
        {
            if(CoroutineMusic != null)
                StopCoroutine(CoroutineMusic);
            // The intro fades to its full level in half a second.
            CoroutineMusic = StartCoroutine(FadeMusic(ASMusic, FinalVolume(VolumeMusic), 0.5f, false));
        }
    }

    public void StopIntro()
    {
        if (CoroutineMusic != null)
            StopCoroutine(CoroutineMusic);
        // Only this fade passes stop = true, so ASMusic is actually stopped once it is silent.
        CoroutineMusic = StartCoroutine(FadeMusic(ASMusic, 0f, 2.0f, true));
    }

    public void StopMenu()
    {
        // Stopping the menu also fades out and stops the intro.
        StopIntro();
        if (CoroutineMenu != null)
            StopCoroutine(CoroutineMenu);
        CoroutineMenu = StartCoroutine(FadeMusic(ASMenu, 0f, 2.0f, false));
    }

    IEnumerator FadeMusic(AudioSource aSource, float toVolume, float duration, bool stop)
    {
        // Starts from the source's current volume, so a fade that replaces an interrupted one
        // continues from wherever that one left off.
        float fromVolume = aSource.volume;
        // duration is in seconds; for example, 2.0 at 60 fps adds about 0.0083 per frame, roughly
        // 120 frames.
        for (float t = 0; t < 1.0f; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            aSource.volume = Mathf.Lerp(fromVolume, toVolume, easeT);
            yield return null;
        }
        // The loop stops short of t = 1, so the exact target is set here.
        aSource.volume = toVolume;
        if (stop)
            aSource.Stop();
    }

    public void PlayStep()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            // Integer Random.Range excludes the upper bound: the volume factor is 0.6 to 0.9 and
            // the pitch is 0.6 or 0.7.
            float rV = Random.Range(6, 10) / 10f;
            ASPlayer.volume = rV * FinalVolume(VolumePlayer);
            ASPlayer.pitch = Random.Range(6, 8) / 10f;
            ASPlayer.PlayOneShot(Step);
        }
    }

    public void PlayCubeActivated()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            // Cube activation and deactivation share ASCube and VolumeCube.
            ASCube.volume = FinalVolume(VolumeCube);
            ASCube.PlayOneShot(CubeActivated);
        }
    }

    public void PlayCubeDeactivated()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASCube.volume = FinalVolume(VolumeCube);
            ASCube.PlayOneShot(CubeDeactivated);
        }
    }

    public void PlayFloorDestroyer()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASRedCube.volume = FinalVolume(VolumeRedCube);
            ASRedCube.PlayOneShot(FloorDestroyer);
        }
    }

    public void PlayLaser()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASYellowCube.volume = FinalVolume(VolumeYellowCube);
            ASYellowCube.PlayOneShot(Laser);
        }
    }

    public void PlayTrampolin()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASBlueCube.volume = FinalVolume(VolumeBlueCube);
            ASBlueCube.PlayOneShot(Trampolin);
        }
    }

    public void PlayTrampolinShort()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASBlueCube.volume = FinalVolume(VolumeBlueCube);
            ASBlueCube.PlayOneShot(TrampolinShort);
        }
    }

    public void PlaySwitcher()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASGreenCube.volume = FinalVolume(VolumeGreenCube);
            ASGreenCube.PlayOneShot(Switcher);
        }
    }

    public void PlayBrokenTrigger()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASBrokenCube.volume = FinalVolume(VolumeBrokenCube);
            ASBrokenCube.PlayOneShot(BrokenTrigger);
        }
    }

    public void PlayBroken()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASBrokenCube.volume = FinalVolume(VolumeBrokenCubeReleasing);
            ASBrokenCube.PlayOneShot(Broken);
        }
    }

    public void PlayMulti()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASMultiCube.volume = FinalVolume(VolumeMultiCube);
            ASMultiCube.PlayOneShot(Multi);
        }
    }

    public void PlayMove(bool horizontal)
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASMoveCube.volume = FinalVolume(VolumeMoveCube);
            if (horizontal)
                ASMoveCube.PlayOneShot(MoveH);
            else
                ASMoveCube.PlayOneShot(MoveV);
        }
    }

    public void PlayPortalAppears(bool onOff)
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASPortalCube.volume = FinalVolume(VolumePortalAppears);
            // The volume is set even when onOff is false; only playing the clip depends on it.
            if (onOff)
                ASPortalCube.PlayOneShot(PortalAppears);
        }
    }

    public void PlayPortalEnter(bool onOff)
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASPortalCube.volume = FinalVolume(VolumePortalCube);
            if (onOff)
                ASPortalCube.PlayOneShot(PortalEnter);
        }
    }

    public void PlayFinal()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASFinalCube.volume = FinalVolume(VolumeFinalCube);
            ASFinalCube.PlayOneShot(Final);
        }
    }

    public void PlayWoosh()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            // The three woosh methods set audioSourceEffect's volume, and later PlayEffect calls
            // play at that volume.
            audioSourceEffect.volume = FinalVolume(VolumeWooshIngame);
            audioSourceEffect.PlayOneShot(Woosh);
        }
    }
    public void PlayWooshOut()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            audioSourceEffect.volume = FinalVolume(VolumeWooshIngame);
            audioSourceEffect.PlayOneShot(WooshOut);
        }
    }
    public void PlayWooshMenu()
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            audioSourceEffect.volume = FinalVolume(VolumeWooshMenu);
            audioSourceEffect.PlayOneShot(WooshMenu);
        }
    }

    public void PlayButton()
    {
        PlayEffect(Button);
    }

    public void PlayStar(int i)
    {
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            ASStar.volume = FinalVolume(VolumeStar);
            ASStar.PlayOneShot(Star);
        }
    }

    void PlayEffect(AudioClip effect)
    {
        // Unlike the other effect methods, this keeps the source's current volume instead of
        // applying FinalVolume.
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
            audioSourceEffect.PlayOneShot(effect);
    }

    float FinalVolume(float vol)
    {
        // Example: vol 0.8 with master 1.75 gives 1.4, which is capped to 1.0.
        return Mathf.Min(vol * masterVolume, 1.0f);
    }

    public void ToggleMasterVolumen()
    {
        // From 1.0 the master goes to 1.75, then 2.5 wraps to 0.25, and then back to 1.0.
        masterVolume += 0.75f;
        if (masterVolume > 1.75f)
            masterVolume = 0.25f;

        // Restarting the fades applies the new master level to the menu and atmosphere, while the
        // intro fades out.
        StopIntro();
        PlayMenu();
        PlayIngameAtmo();
   
        // Stored as a percentage, with the int cast truncating; for example, 1.75 becomes 175.
        Game.Get().SetIntegerForKey(Game.VOLUME_LEVEL, (int)(masterVolume*100f));
        Game.Get().PushToCloud(Game.VOLUME_LEVEL, (int)(masterVolume * 100f));
        Game.Get().flush();
    }
}
