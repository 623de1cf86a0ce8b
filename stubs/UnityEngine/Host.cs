/*
 * Stand-in for the Unity player loop (not Unity). The host program drives the engine through the
 * static class Host:
 *   Host.AddScene(name, build)      appends a scene to the build list (its index is its position);
 *                                   build() creates the scene's objects and wires their fields.
 *   Host.Prefab(name)               makes a prefab asset (no scene, no messages, not found or hit).
 *   Host.Step(dt)                   runs one frame: pending scene load; Start of new behaviours;
 *                                   physics (rigidbodies, trigger/collision messages); Update; due
 *                                   invokes, coroutines and animation events; LateUpdate; destroys.
 *   Host.SetMouse / Host.SetKey     the input state for the next frame (Down/Up last one frame).
 *   Host.Reset()                    forgets every object, scene, timer and input (for tests).
 * Objects made while a scene is built (or copied by Instantiate) get Awake and OnEnable once the
 * build is done, as a scene file's objects do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Timer
        {
            public Component owner;
            public double due;
            public Action action;
            public string invokeName;
            public long order;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<Object> destroyQueue = new HashSet<Object>();
        static readonly List<KeyValuePair<string, Action>> buildList = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static int deferDepth;
        static long timerOrder;
        static int pendingScene = -1;

        internal static double time;
        internal static int frame;
        internal static bool mouseHeld, mouseWasHeld;
        internal static Vector3 mousePos;
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysWereHeld = new HashSet<KeyCode>();

        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts so far (each is logged, as Unity logs it).</summary>
        public static int ExceptionCount { get; private set; }

        public static int ActiveSceneIndex { get; private set; } = -1;
        public static string ActiveSceneName { get; private set; } = "";

        public static void AddScene(string name, Action build) { buildList.Add(new KeyValuePair<string, Action>(name, build)); }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        public static void SetMouse(bool held, Vector3 position) { mouseHeld = held; mousePos = position; }
        public static void SetKey(KeyCode key, bool held) { if (held) keysHeld.Add(key); else keysHeld.Remove(key); }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed) DestroyNow(go, true);
            objects.Clear(); timers.Clear(); coroutines.Clear(); destroyQueue.Clear();
            buildList.Clear();
            Physics.Clear();
            AudioSource.played.Clear();
            deferDepth = 0; pendingScene = -1; time = 0; frame = 0;
            mouseHeld = mouseWasHeld = false; keysHeld.Clear(); keysWereHeld.Clear();
            ActiveSceneIndex = -1; ActiveSceneName = ""; QuitRequested = false; ExceptionCount = 0;
            Time.deltaTime = 0;
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            time += dt;
            frame++;
            Input.Advance();
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadNow(s);
            }
            RunStarts();
            Physics.Simulate(dt);
            foreach (MonoBehaviour mb in Running()) if (Runs(mb)) Call(mb, "Update", null, false);
            RunTimersAndCoroutines();
            foreach (MonoBehaviour mb in Running()) if (Runs(mb)) Call(mb, "LateUpdate", null, false);
            FlushDestroyQueue();
        }

        // ---------------------------------------------------------------- objects and messages

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.Live).ToList(); }

        internal static IEnumerable<Component> LiveComponents()
        {
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        static List<MonoBehaviour> Running()
        {
            return LiveComponents().OfType<MonoBehaviour>().Where(m => m.started).ToList();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.Live && mb.gameObject.activeInHierarchy; }

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (deferDepth > 0) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.Live && go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        /// <summary>Runs build() with Awake/OnEnable held back until every object it made is wired.</summary>
        static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                deferDepth--;
                if (deferDepth == 0) WakePending();
            }
        }

        static void WakePending()
        {
            List<GameObject> gos = objects.Where(g => g.Live && !g.activated).ToList();
            foreach (GameObject go in gos)
            {
                if (!go.Live || !go.activeInHierarchy) continue;
                go.activated = true;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.awoken && !mb.destroyed) Wake(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (deferDepth > 0 || !go.Live) return;
            foreach (MonoBehaviour mb in Subtree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (mb.destroyed) continue;
                if (nowActive)
                {
                    mb.gameObject.activated = true;
                    Wake(mb);
                }
                else
                {
                    if (mb.enabled && mb.awoken) Call(mb, "OnDisable", null, false);
                    StopCoroutine(mb, null);
                    CancelInvokes(mb, null);
                }
            }
            if (!nowActive)
                timers.RemoveAll(t => t.owner != null && !(t.owner is MonoBehaviour) && Subtree(go).Contains(t.owner.gameObject));
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(go.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t != go.transform && !t.gameObject.activeSelf) continue;
                list.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            return list;
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (deferDepth > 0 || !mb.awoken) return;
            Call(mb, enabled ? "OnEnable" : "OnDisable", null, false);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in LiveComponents().OfType<MonoBehaviour>().Where(m => m.awoken && !m.started && m.enabled).ToList())
                {
                    if (mb.started || !Runs(mb)) continue;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start", null, true);
                }
            }
        }

        static MethodInfo[] FindMethods(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo[] found;
            if (!methodCache.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                methodCache[key] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls a script method by name, whatever its access, as Unity's messages do.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool startIfCoroutine)
        {
            MethodInfo[] ms = FindMethods(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object a = arg;
                Type pt = ps[0].ParameterType;
                if (a is string && pt != typeof(string) && pt.IsPrimitive)
                    a = Convert.ChangeType(a, pt, System.Globalization.CultureInfo.InvariantCulture);
                args = new[] { a };
            }
            try
            {
                object r = m.Invoke(mb, args);
                if (startIfCoroutine && r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            ExceptionCount++;
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }

        // ---------------------------------------------------------------- timers and coroutines

        internal static void Schedule(Component owner, float delay, Action action, string invokeName = null)
        {
            timers.Add(new Timer { owner = owner, due = time + delay, action = action, invokeName = invokeName, order = timerOrder++ });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, mb) && t.invokeName != null && (name == null || t.invokeName == name));
        }

        static bool OwnerAlive(Component c)
        {
            return ReferenceEquals(c, null) || (!c.destroyed && c.gameObject.Live && c.gameObject.activeInHierarchy);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine co)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!ReferenceEquals(c.owner, mb)) continue;
                if (co == null || ReferenceEquals(c, co))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.waitFor = y;
                co.resumeFrame = frame + 1;
                co.resumeTime = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
                return;
            }
            coroutines.Remove(co);
        }

        static void RunTimersAndCoroutines()
        {
            while (true)
            {
                Timer t = timers.Where(x => x.due <= time + 1e-6).OrderBy(x => x.due).ThenBy(x => x.order).FirstOrDefault();
                if (t == null) break;
                timers.Remove(t);
                if (!OwnerAlive(t.owner)) continue;
                try { t.action(); }
                catch (Exception e) { LogException(e); }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!OwnerAlive(co.owner)) { co.done = true; coroutines.Remove(co); continue; }
                if (frame < co.resumeFrame || time + 1e-6 < co.resumeTime) continue;
                Coroutine waited = co.waitFor as Coroutine;
                if (waited != null && !waited.done) continue;
                Advance(co);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

        static void FlushDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj) { DestroyNow(obj, true); }

        static void DestroyNow(Object obj, bool messages)
        {
            Component c = obj as Component;
            if (c != null)
            {
                // Unity refuses to destroy a Transform and logs an error instead, while this stub
                // destroys the Transform's whole GameObject.
                if (c is Transform) { DestroyNow(c.gameObject, messages); return; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (messages && mb != null && mb.awoken && c.gameObject.Live)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
                    Call(mb, "OnDestroy", null, false);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null) { obj.destroyed = true; return; }
            List<GameObject> all = new List<GameObject>();
            Collect(go.transform, all);
            bool live = go.Live;
            if (messages && live)
            {
                foreach (GameObject g in all)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToArray())
                    {
                        if (mb.enabled && g.activeInHierarchy) Call(mb, "OnDisable", null, false);
                        Call(mb, "OnDestroy", null, false);
                    }
            }
            if (go.transform.m_parent != null) go.transform.m_parent.children.Remove(go.transform);
            go.transform.m_parent = null;
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component k in g.components) k.destroyed = true;
                objects.Remove(g);
            }
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform c in t.children) Collect(c, all);
        }

        // ---------------------------------------------------------------- scenes

        internal static int SceneIndex(string name) { return buildList.FindIndex(b => b.Key == name); }

        internal static void RequestLoad(int index, string label)
        {
            if (index < 0 || index >= buildList.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pendingScene = index;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.m_parent == null && !g.keepOnLoad).ToArray())
                if (!go.destroyed) DestroyNow(go, true);
            ActiveSceneIndex = index;
            ActiveSceneName = buildList[index].Key;
            Build(buildList[index].Value);
            RunStarts();
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject result = null;
            Build(() =>
            {
                result = CopyTree(src, map);
                foreach (KeyValuePair<Object, Object> p in map.ToList())
                    if (p.Key is Component && !(p.Key is Transform))
                        CopyFields(p.Key, p.Value, map, IsEngine(p.Key.GetType()));
                result.name = src.name + "(Clone)";
                Transform rt = result.transform;
                if (parent != null) rt.SetParent(parent, false);
                else if (!position.HasValue) { rt.position = src.transform.position; rt.rotation = src.transform.rotation; }
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
            });
            return comp != null ? map[comp] : result;
        }

        static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            Transform st = src.transform;
            if (st is RectTransform)
            {
                RectTransform r = new RectTransform(), sr = (RectTransform)st;
                go.SwapTransform(r);
                r.anchoredPosition = sr.anchoredPosition; r.sizeDelta = sr.sizeDelta;
            }
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            map[src] = go;
            map[st] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.m_gameObject = go;
                go.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool engine)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool eng = engine || IsEngine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (!eng && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) l.Add(CloneValue(e, map));
                return l;
            }
            // Unity does not serialize Dictionary fields, so Instantiate leaves them as the new
            // instance's initializers set them. This stub instead gives the clone a shallow copy
            // of the source dictionary, without remapping any Object inside it.
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(vt, v);
            return v;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }


    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Host.time; } }
    }

    /// <summary>
    /// Holds only four keys, unlike Unity's KeyCode with its full keyboard, mouse and joystick set.
    /// None is 0 in both.
    /// </summary>
    public enum KeyCode { None, Escape, UpArrow, DownArrow }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Input
    {
        static bool mouseDown, mouseUp;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Set by the host.</summary>
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;

        internal static void Advance()
        {
            mouseDown = Host.mouseHeld && !Host.mouseWasHeld;
            mouseUp = !Host.mouseHeld && Host.mouseWasHeld;
            Host.mouseWasHeld = Host.mouseHeld;
            down.Clear();
            foreach (KeyCode k in Host.keysHeld) if (!Host.keysWereHeld.Contains(k)) down.Add(k);
            Host.keysWereHeld.Clear();
            Host.keysWereHeld.UnionWith(Host.keysHeld);
        }

        public static Vector3 mousePosition { get { return Host.mousePos; } }
        /// <summary>
        /// Only button 0 is tracked here. Buttons 1 and 2 always read false, while Unity reports
        /// the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && Host.mouseWasHeld; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return Host.keysWereHeld.Contains(key); }
    }

    /// <summary>The screen; the host sets width, height and dpi.</summary>
    public static class Screen
    {
        /// <summary>
        /// These are plain writable fields that the host sets, whereas in Unity width, height and
        /// dpi are read-only values that come from the device.
        /// </summary>
        public static int width = 750;
        public static int height = 1334;
        public static float dpi = 326;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait = true, autorotateToPortraitUpsideDown;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>PERSISTENT_DATA_PATH, else a folder of the user's.</summary>
        public static string persistentDataPath
        {
            // Unity builds this path from the platform and the company and product names. This
            // stub takes PERSISTENT_DATA_PATH or a fixed unity-player folder under local
            // application data, and it creates the folder on every read.
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>The game's data folder: "Data" in the save folder here.</summary>
        public static string dataPath
        {
            get
            {
                string p = Path.Combine(persistentDataPath, "Data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// Only logs the URL, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>
        /// Unity ends the player here, and the editor ignores the call. This stub logs and raises
        /// QuitRequested, and frames keep running for as long as the host keeps calling Step.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes plain lines to standard output, with "Warning: " and "Error: " prefixes on the
        /// other two. Unity sends messages with stack traces to its console and player log.
        /// </summary>
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The constructor keeps nothing of the type it is given. Unity uses that type to add the
    /// listed components automatically.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        /// <summary>
        /// Before the first load this gives an empty name and buildIndex -1, whereas a running
        /// Unity player always has an active scene.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveSceneName, buildIndex = Host.ActiveSceneIndex }; }

        public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(sceneBuildIndex, sceneBuildIndex.ToString()); }
        public static void LoadScene(string sceneName) { Host.RequestLoad(Host.SceneIndex(sceneName), sceneName); }
        /// <summary>
        /// As with LoadScene, the load only happens at the next Step. The returned operation has
        /// none of the isDone, progress or allowSceneActivation that Unity's AsyncOperation has.
        /// Yielding it in a coroutine resumes one frame later, whereas Unity resumes once the load
        /// is done.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}
