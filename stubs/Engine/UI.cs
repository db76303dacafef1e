// Stand-in for the engine's (Unity's) UI: Text, Image, Button, the immediate-mode GUILayout, and
// Input, all fed and read by the host instead of a screen, a mouse and a keyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action a) { listeners.Add(a); }
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Space(float pixels) { }

        /// <summary>True on the frame the host clicks this label.</summary>
        public static bool Button(string label)
        {
            Host.guiLabels.Add(label);
            if (Host.guiClick != label) return false;
            Host.guiClick = null;
            return true;
        }

        public static void Label(string text) { Host.guiLabels.Add(text); }

        /// <summary>Takes the text the host types, else keeps the given one.</summary>
        public static string TextField(string text)
        {
            if (Host.typedText != null)
            {
                text = Host.typedText;
                Host.typedText = null;
            }
            Host.guiLabels.Add("[" + text + "]");
            return text;
        }
    }

    public enum KeyCode
    {
        None, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, D, E, R, S, W, Space, Escape, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
    }
}
