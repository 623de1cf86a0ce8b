/*
 * Helpers the scene builders use to make objects the way a scene file holds them: placed and
 * parented objects, UI objects with RectTransforms, texts, buttons wired to handlers, animators
 * with their events, placeholder audio clips and prefab assets.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent, Vector3 position, string tag = "Untagged")
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        public static GameObject Obj(string name, Transform parent = null) { return Obj(name, parent, Vector3.zero); }

        public static GameObject UI(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = UI(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            return UI(name, parent).AddComponent<Image>();
        }

        public static Button Button(string name, Transform parent, Action onClick)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(() => onClick());
            return b;
        }

        public static CanvasGroup Group(string name, Transform parent, float alpha)
        {
            CanvasGroup cg = UI(name, parent).AddComponent<CanvasGroup>();
            cg.alpha = alpha;
            cg.interactable = alpha > 0;
            cg.blocksRaycasts = alpha > 0;
            return cg;
        }

        /// <summary>An Animator whose events stand in for its clips: (parameter, delay, message)
        /// triples.</summary>
        public static Animator Animator(GameObject go, params object[] events)
        {
            Animator a = go.AddComponent<Animator>();
            for (int i = 0; i + 2 < events.Length; i += 3)
                a.AddEvent((string)events[i], Convert.ToSingle(events[i + 1]), (string)events[i + 2]);
            return a;
        }

        public static BoxCollider Box(GameObject go, bool trigger = false, float size = 1f)
        {
            BoxCollider c = go.AddComponent<BoxCollider>();
            c.isTrigger = trigger;
            c.size = Vector3.one * size;
            return c;
        }

        /// <summary>An object with a trigger box and a mesh renderer.</summary>
        public static GameObject Trigger(string name, Transform parent, Vector3 position, float size = 1f)
        {
            GameObject go = Obj(name, parent, position);
            Box(go, true, size);
            go.AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>Gives every AudioClip field of a script a named placeholder clip.</summary>
        public static void Clips(MonoBehaviour script, float length = 1f)
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.FieldType == typeof(AudioClip) && f.GetValue(script) == null)
                    f.SetValue(script, AudioClip.Create(f.Name, length));
        }

        public static Color Hex(string html)
        {
            Color c;
            ColorUtility.TryParseHtmlString(html, out c);
            return c;
        }
    }
}
