/*
 * Scene 0, "lib": the managers kept across scenes (music, level conditions, the native-call
 * receiver, orientation, cloud initialisation) and the splash screen that a tap fades out.
 */
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The build steps run in order and create every object of scene 0 here; the scene keeps no
    /// reference to them afterwards.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            GameObject music = Kit.Obj("MusicManager");
            MusicManagerControl mm = music.AddComponent<MusicManagerControl>();
            mm.audioSourceEffect = music.AddComponent<AudioSource>();
            Kit.Clips(mm);
            // Reflection sets to 0.8 each public field of MusicManagerControl whose name begins
            // with "Volume", so a new field following that naming gets the same start value
            // without changes here; other fields keep their defaults.
            foreach (FieldInfo f in typeof(MusicManagerControl).GetFields())
                if (f.Name.StartsWith("Volume")) f.SetValue(mm, 0.8f);

            GameObject conditions = Kit.Obj("LevelConditionManager");
            conditions.AddComponent<LevelConditionManager>();
            conditions.AddComponent<InitializeManager>();

            Kit.Obj("NativeCallsDelegate").AddComponent<NativeCallsDelegate>();
            Kit.Obj("OrientationManager").AddComponent<OrientationManager>();

            GameObject splash = Kit.UI("Splash", null);
            SplashScreenControl sc = splash.AddComponent<SplashScreenControl>();
            Kit.Animator(splash);
            sc.cg = splash.AddComponent<CanvasGroup>();
            // The splash's CanvasGroup starts fully transparent at alpha 0.
            sc.cg.alpha = 0f;
            GameObject logo = Kit.Text("Logo", splash.transform, "TAP TO START").gameObject;
            Kit.Animator(logo);
            // The logo text is the only entry in FadeOutObjects.
            sc.FadeOutObjects = new[] { logo };
        }
    }
}
