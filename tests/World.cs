/*
 * Base class for every test. The constructor resets the host, seeds Unity's Random with 7, builds
 * the scene and runs one frame, and Dispose fails the test if the host logged any errors. The
 * helpers turn key presses, mouse moves and elapsed time into host calls, and read game state
 * through the game's singletons. Parallel runs are disabled because the tests share one host and
 * scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on the example's scene after its first frame.</summary>
public abstract class World : IDisposable
{
    protected World()
    {
        Host.Clear();
        Host.Errors.Clear();
        UnityEngine.Random.InitState(7);
        Scene.Build();
        Host.Frame(Program.FrameSeconds);
    }

    public void Dispose()
    {
        // Checked before clearing, so errors raised anywhere in the test body fail it.
        Assert.Empty(Host.Errors);
        Host.Clear();
    }

    protected static void Wait(float seconds) { Program.Wait(seconds); }
    protected static void Frame() { Host.Frame(Program.FrameSeconds); }

    /// <summary>
    /// Press and release each get their own frame, so the game sees a key-down frame followed by a
    /// key-up frame.
    /// </summary>
    protected static void Tap(KeyCode key)
    {
        Host.Key(key, true);
        Frame();
        Host.Key(key, false);
        Frame();
    }

    /// <summary>
    /// The key stays down for the whole Wait, then one more frame delivers the release.
    /// </summary>
    protected static void Hold(KeyCode key, float seconds)
    {
        Host.Key(key, true);
        Wait(seconds);
        Host.Key(key, false);
        Frame();
    }

    protected static InventorySystem Inv { get { return InventorySystem.Singleton; } }
    protected static PlayerSystem Player { get { return PlayerSystem.Singleton; } }
    protected static Transform PlayerBody { get { return PlayerMovement.Singleton.transform; } }

    protected static int Count(ItemType t)
    {
        InventorySlot s = Inv.items.Find(x => x.type == t);
        // A type with no slot counts as zero.
        return s == null ? 0 : s.count;
    }

    protected static void Give(ItemType t, int n = 1) { Inv.addItem(t, n, false); }

    protected static void Hand(ItemType t)
    {
        Give(t);
        Player.setActiveItem(t, false);
        Frame();
    }

    /// <summary>Stands at x,z and turns the view with the mouse: yaw degrees right, pitch down.</summary>
    protected static void Stand(float x, float z, float yaw, float pitchDown)
    {
        PlayerBody.position = new Vector3(x, 0.3f, z);
        PlayerBody.rotation = Quaternion.Euler(0, yaw, 0);
        // The view is first moved a fixed -200, then by (80 - pitchDown)/2. For example, pitchDown
        // 70 gives a second move of 5, and 80 gives 0.
        Host.MoveMouse(0, -200f);
        Frame();
        Host.MoveMouse(0, (80f - pitchDown) / 2f);
        Frame();
    }

    protected static string Notice { get { return UIGamePlayMain.Singleton.NotificationText.text; } }

    protected static GameObject Place(ItemType t, float x, float y, float z)
    {
        GameObject go = ItemSystem.createItemOfType(t);
        go.transform.position = new Vector3(x, y, z);
        Frame();
        return go;
    }

    /// <summary>
    /// GameObject.Find returns null for an unknown name, so a missing object makes this throw.
    /// </summary>
    protected static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// Matches a substring in any text the host reports as on screen.
    /// </summary>
    protected static bool OnScreen(string text) { return Host.ScreenTexts().Any(s => s.Contains(text)); }
}
