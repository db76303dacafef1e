// Stand-in for the engine's (Unity's) player loop: not an engine member, but what the example and
// the tests call to run frames, feed input, click and read the screen, and clear the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>What the game's messages threw: logged, and the frame goes on, as in the
        /// engine.</summary>
        public static List<Exception> Errors = new List<Exception>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<string> guiLabels = new List<string>();
        internal static string guiClick;
        internal static string typedText;
        static List<(KeyCode, bool)> pendingKeys = new List<(KeyCode, bool)>();
        static float mouseX, mouseY;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                }
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken) continue;
                mb.awoken = true;
                Call(mb, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) AwakeHierarchy(child.gameObject);
        }

        static List<MonoBehaviour> Live()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.enabled && !m.destroyed).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, message);
            }
        }

        /// <summary>One frame of dt seconds: input edges, Awake, Start, collisions, Update,
        /// LateUpdate, OnGUI, then the destruction asked for during the frame.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            foreach ((KeyCode k, bool press) in pendingKeys)
            {
                if (press && Input.held.Add(k)) Input.down.Add(k);
                if (!press && Input.held.Remove(k)) Input.up.Add(k);
            }
            pendingKeys.Clear();
            // Keyboard axes jump straight to -1, 0 or 1 with no smoothing, unlike Unity's default
            // Input Manager axes, which ease toward the pressed value.
            Input.axes["Horizontal"] = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
            Input.axes["Vertical"] = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
            Input.axes["Mouse X"] = mouseX;
            Input.axes["Mouse Y"] = mouseY;
            mouseX = mouseY = 0;

            foreach (GameObject go in objects.Where(g => g.transform.parentT == null).ToList()) AwakeHierarchy(go);
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            Physics.SendCollisions();
            Each("Update");
            Each("LateUpdate");
            guiLabels.Clear();
            Each("OnGUI");
            guiClick = null;
            FlushDestroy();
            Input.down.Clear();
            Input.up.Clear();
        }

        static void FlushDestroy()
        {
            List<Object> list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    go.transform.SetParent(null);
                    DestroyHierarchy(go);
                }
                else if (o is Component c)
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>Drops every object, as loading a new scene does.</summary>
        public static void Clear()
        {
            // Objects are dropped without any OnDestroy call, unlike Unity, which sends OnDestroy
            // to active behaviours when their scene unloads.
            foreach (GameObject go in objects.ToList())
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            pendingKeys.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Physics.Clear();
            guiLabels.Clear();
            guiClick = typedText = null;
        }

        public static void Key(KeyCode key, bool press) { pendingKeys.Add((key, press)); }

        public static void MoveMouse(float x, float y) { mouseX += x; mouseY += y; }

        public static void Type(string text) { typedText = text; }

        /// <summary>Clicks a visible UI button whose text is the label, else the menu button of
        /// that label on the next frame; false when neither is on screen.</summary>
        public static bool Click(string label)
        {
            foreach (Button b in Object.FindObjectsOfType<Button>())
            {
                Text t = b.GetComponent<Text>() ?? Object.FindObjectsOfType<Text>().FirstOrDefault(x => x.transform.parent == b.transform);
                if (b.enabled && t != null && t.text == label)
                {
                    b.onClick.Invoke();
                    return true;
                }
            }
            if (!guiLabels.Contains(label)) return false;
            guiClick = label;
            return true;
        }

        /// <summary>Every visible text and the labels of the last frame's menus.</summary>
        public static List<string> ScreenTexts()
        {
            List<string> all = Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => t.text).ToList();
            all.AddRange(guiLabels);
            return all;
        }
    }
}
