/*
 * The typed commands: each line does what a person or the device would (touch, keys, buttons,
 * native messages, screen size) and runs frames; `screen` and `inspect` print what can be seen.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        /// <summary>
        /// Counts the AudioSource.played entries already printed by `screen`, so each `screen`
        /// lists only the sounds heard since the previous one; it is static, so the count carries
        /// across scene loads.
        /// </summary>
        static int heard;

        /// <summary>
        /// Recomputed on each use, so a `display` command moves it: at 1080 by 1920 it is (540,
        /// 960, 0).
        /// </summary>
        static Vector3 Centre { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }

        /// <summary>
        /// The invariant culture makes "0.5" parse with a dot whatever the machine's culture is.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Wait(float seconds)
        {
            // Seconds become whole frames at 60 per second: `wait 0.5` steps 30 frames, `wait
            // 0.005` rounds to 0 and steps none; the loop also stops early once the game asks to
            // quit.
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !Host.QuitRequested; i++) Host.Step(App.Frame);
        }

        /// <summary>Runs one command line; false once the program should end.</summary>
        public static bool Run(string line)
        {
            // Empty entries are dropped so repeated spaces give no empty arguments; blank lines
            // and lines starting with // are skipped without being echoed.
            string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("//")) return true;
            Console.Out.WriteLine("> " + line.Trim());
            try
            {
                switch (a[0])
                {
                    // A missing argument throws IndexOutOfRangeException, which the catch below
                    // reports as a bad command.
                    case "wait": Wait(F(a[1])); break;
                    case "tap":
                        // A tap is a press at the centre for one frame and a release there for the
                        // next, two frames in all.
                        Host.SetMouse(true, Centre); Host.Step(App.Frame);
                        Host.SetMouse(false, Centre); Host.Step(App.Frame);
                        break;
                    case "swipe":
                        Vector3 d = new Vector3(F(a[1]), F(a[2]), 0);
                        Host.SetMouse(true, Centre); Host.Step(App.Frame);
                        // After the press, five frames move the pointer by fifths of the offset
                        // (`swipe 100 0` gives x offsets 20, 40, 60, 80, 100), then the release
                        // comes at the end point: seven frames in all.
                        for (int i = 1; i <= 5; i++) { Host.SetMouse(true, Centre + d * (i / 5f)); Host.Step(App.Frame); }
                        Host.SetMouse(false, Centre + d); Host.Step(App.Frame);
                        break;
                    case "key":
                        Host.SetKey(Key(a[1]), true); Host.Step(App.Frame);
                        Host.SetKey(Key(a[1]), false); Host.Step(App.Frame);
                        break;
                    case "hold":
                        // The key stays down for the whole wait, so `hold Space 1` keeps it
                        // pressed for 60 frames before the release frame.
                        Host.SetKey(Key(a[1]), true); Wait(F(a[2]));
                        Host.SetKey(Key(a[1]), false); Host.Step(App.Frame);
                        break;
                    case "click": Click(a[1]); break;
                    case "send":
                        // Words after the message name are joined by single spaces into one string
                        // argument; with none, null is passed.
                        GameObject target = Named(a[1]);
                        if (target == null) Console.Out.WriteLine("no object named " + a[1]);
                        else target.SendMessage(a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
                        Host.Step(App.Frame);
                        break;
                    case "load":
                        int index;
                        // A numeric argument is taken as a build index, anything else as a scene
                        // name.
                        if (int.TryParse(a[1], out index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(a[1]);
                        Host.Step(App.Frame);
                        break;
                    case "display":
                        // No frame is stepped here, so scripts see the new size and dpi only at
                        // the next step.
                        Screen.width = int.Parse(a[1]); Screen.height = int.Parse(a[2]); Screen.dpi = F(a[3]);
                        break;
                    case "device":
                        // The orientation name is matched ignoring case; an unknown name throws
                        // ArgumentException and is reported as a bad command.
                        Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), a[1], true);
                        break;
                    case "screen": Console.Out.Write(ScreenText()); break;
                    case "inspect": Console.Out.Write(Inspect(string.Join(" ", a.Skip(1)))); break;
                    case "quit": return false;
                    default: Console.Out.WriteLine("unknown command: " + a[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Only these three exception types are reported here; any other exception passes
                // out to the caller.
                Console.Out.WriteLine("bad command: " + line.Trim());
            }
            // A quit requested by the game during this command's frames also ends the run, not
            // only the `quit` command.
            return !Host.QuitRequested;
        }

        /// <summary>
        /// Key names are matched ignoring case, so "space" gives KeyCode.Space.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        /// <summary>The live scene object of that name, active or not (active ones first).</summary>
        public static GameObject Named(string name)
        {
            // The first search goes through FindObjectsOfType; only when it finds nothing does the
            // fallback walk each root's whole hierarchy with inactive children included. With
            // several objects of one name, the first found wins.
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name)
                ?? AllObjects().FirstOrDefault(g => g.name == name);
        }

        static System.Collections.Generic.IEnumerable<GameObject> AllObjects()
        {
            // Roots are the found transforms without a parent; GetComponentsInChildren(true) then
            // adds each root and all of its descendants.
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
        }

        static void Click(string name)
        {
            // Only an active button with exactly this name counts; the first one found is used.
            Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name && x.gameObject.activeInHierarchy);
            if (b == null) Console.Out.WriteLine("no active button " + name);
            else if (!Pressable(b)) Console.Out.WriteLine("button " + name + " cannot be pressed");
            else b.onClick.Invoke();
            // A frame is stepped even when no button was pressed.
            Host.Step(App.Frame);
        }

        /// <summary>Interactable, and no CanvasGroup above it blocks it (as Unity's event system
        /// does).</summary>
        static bool Pressable(Button b)
        {
            // The walk starts at the button itself and goes up to the root, so a CanvasGroup on
            // the button or on any ancestor that is not interactable or does not block raycasts
            // disables it.
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && (!g.interactable || !g.blocksRaycasts)) return false;
            }
            // Once no group blocks it, the button's own interactable flag decides.
            return b.interactable;
        }

        static string ScreenText()
        {
            StringBuilder s = new StringBuilder();
            Scene scene = SceneManager.GetActiveScene();
            Camera cam = Camera.main;
            // The header holds the scene name, its build index, the main camera's background as a
            // hex colour when a main camera exists, and the orientation.
            s.AppendLine("== " + scene.name + " (" + scene.buildIndex + ")" + (cam != null ? " background #" + ColorUtility.ToHtmlStringRGB(cam.backgroundColor) : "")
                + " orientation " + Screen.orientation);
            // GetComponentsInParent includes the text's own object; a text with no Canvas above it
            // passes the All check on an empty set and is listed.
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.GetComponentsInParent<Canvas>().All(c => c.enabled)))
                s.AppendLine("text " + t.name + ": \"" + t.text + "\"");
            // Every button is listed, with unpressable ones marked rather than left out.
            foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
                s.AppendLine("button " + b.name + (Pressable(b) ? "" : " (cannot be pressed)"));
            foreach (CanvasGroup g in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
                s.AppendLine("group " + g.name + " alpha " + g.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            int count = AudioSource.played.Count;
            if (count > heard) s.AppendLine("sounds: " + string.Join(", ", AudioSource.played.Skip(heard)));
            heard = count;
            // Board.Draw returns an empty string when no marked field is live, so non-level scenes
            // print no board.
            s.Append(Board.Draw());
            return s.ToString();
        }

        static string Inspect(string name)
        {
            GameObject go = Named(name);
            if (go == null) return "no object named " + name + "\n";
            StringBuilder s = new StringBuilder();
            s.AppendLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " tag " + go.tag
                + " position " + go.transform.position + " rotation " + go.transform.eulerAngles + " scale " + go.transform.localScale);
            foreach (Component c in go.GetComponents<Component>())
            {
                // The RectTransform gets its own line before the Transform check below skips it,
                // so it shows only its anchored position and none of its fields.
                if (c is RectTransform) s.AppendLine("  RectTransform: anchoredPosition=" + ((RectTransform)c).anchoredPosition);
                if (c is Transform) continue;
                s.Append("  " + c.GetType().Name + ":");
                // Only public instance fields are shown, each value formatted by Show.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    s.Append(" " + f.Name + "=" + Show(f.GetValue(c)));
                // Animators also list their parameters that are currently true.
                if (c is Animator) s.Append(" true=" + string.Join(",", ((Animator)c).TrueParameters));
                if (c is Behaviour) s.Append(" enabled=" + ((Behaviour)c).enabled);
                s.AppendLine();
            }
            return s.ToString();
        }

        static string Show(object v)
        {
            if (v == null) return "null";
            // The value is compared as a UnityEngine.Object so Unity's overloaded equality prints
            // a destroyed object as null instead of its name.
            if (v is UnityEngine.Object) return (UnityEngine.Object)v == null ? "null" : ((UnityEngine.Object)v).name;
            // Strings are checked before IEnumerable; otherwise a string would print as a list of
            // its characters.
            if (v is string) return "\"" + v + "\"";
            // Floats print with up to three decimals: 0.8 gives "0.8", one third gives "0.333".
            if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
            // Arrays and lists are shown recursively with the same rules, so an array of objects
            // prints as their names, such as [Wife,Child,Baby].
            if (v is IEnumerable) return "[" + string.Join(",", ((IEnumerable)v).Cast<object>().Select(Show)) + "]";
            return v.ToString();
        }
    }
}
