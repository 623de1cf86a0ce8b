/*
 * Stand-in for Unity's UI, events and assertions (not Unity): CanvasGroup, Canvas, Text, Image,
 * Button with its onClick event (the host wires it to the scripts' handlers and invokes it on a
 * click), CanvasScaler, UnityEvent and Assert. They keep their values; nothing is drawn.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.grey, colorMultiplier = 1f, fadeDuration = 0.1f };
        public Graphic targetGraphic;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode = ScaleMode.ScaleWithScreenSize;
        public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        public float matchWidthOrHeight;
        public Vector2 referenceResolution = new Vector2(750, 1334);
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, "Value was False"); }
        public static void IsTrue(bool condition, string message) { if (!condition) throw new AssertionException(message); }
        public static void IsFalse(bool condition) { IsTrue(!condition, "Value was True"); }
        public static void IsNotNull(object value) { IsTrue(!IsNull(value), "Value was Null"); }
        public static void IsNull(object value, string message = "Value was not Null") { IsTrue(IsNull(value), message); }
        public static void AreEqual<T>(T expected, T actual) { IsTrue(Equals(expected, actual), "Values are not equal: " + expected + " and " + actual); }

        static bool IsNull(object value) { return value == null || (value is Object && (Object)value == null); }
    }
}
