/*
 * Owns the gameplay screen's shared widgets. Once the map is ready, it turns the left mouse button
 * and the R key into begin, held and end calls on every ISystem each frame, in the order of
 * CoreGameplay's array. Hold times are kept here and passed along, so every system sees the same
 * duration.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay screen: notifications, the hold circle, 3D buttons, and the routing of the use
/// button (left mouse) and the rotate key (R) to every system.
/// </summary>
public class UIGamePlayMain : MonoBehaviour
{
    public static UIGamePlayMain Singleton;

    public Text NotificationText;
    public Image FracCircle;
    public GameObject Prefab_Button3D;

    float useHeldTime;
    float rotateHeldTime;

    void Awake()
    {
        Singleton = this;
    }

    public void API_ShowNotification(string s)
    {
        NotificationText.text = s;
        NotificationText.gameObject.SetActive(true);
    }

    public void API_HideNotification()
    {
        NotificationText.text = "";
        NotificationText.gameObject.SetActive(false);
    }

    public void API_SetFracCircleFrac(float f)
    {
        FracCircle.fillAmount = f;
    }

    public MyButton3D createButton3D()
    {
        // New 3D buttons are parented to this screen object; Station destroys them itself when
        // they are no longer needed.
        GameObject go = Object.Instantiate(Prefab_Button3D) as GameObject;
        go.transform.SetParent(transform);
        return go.GetComponent<MyButton3D>();
    }

    /// <summary>
    /// The same test as the useDown read in Update, for callers outside that loop.
    /// </summary>
    public static bool IsbUseDownThisFrame()
    {
        return Input.GetMouseButtonDown(0);
    }

    void Update()
    {
        if (!MapSystem.bMapReady)
        {
            return;
        }
        ISystem[] systems = CoreGameplay.Singleton.systems;
        bool useDown = Input.GetMouseButtonDown(0);
        bool useHeld = Input.GetMouseButton(0);
        bool useUp = Input.GetMouseButtonUp(0);
        bool rotateHeld = Input.GetKey(KeyCode.R);
        bool rotateUp = Input.GetKeyUp(KeyCode.R);
        // A press restarts the use timer, so the press frame reports 0 and each later held frame
        // adds its delta.
        if (useDown)
        {
            useHeldTime = 0f;
        }
        else if (useHeld)
        {
            useHeldTime += Time.deltaTime;
        }
        if (rotateHeld)
        {
            rotateHeldTime += Time.deltaTime;
        }
        // In one frame a system can get OnUseBegin and OnUseEnd together for a click shorter than
        // a frame, but never OnUseHeld together with OnUseBegin.
        for (int i = 0; i < systems.Length; i++)
        {
            if (useDown)
            {
                systems[i].OnUseBegin();
            }
            else if (useHeld)
            {
                systems[i].OnUseHeld(useHeldTime);
            }
            if (useUp)
            {
                systems[i].OnUseEnd(useHeldTime);
            }
            if (rotateHeld)
            {
                systems[i].OnRotateHeld(rotateHeldTime);
            }
            if (rotateUp)
            {
                systems[i].OnRotateEnd(rotateHeldTime);
            }
        }
        // Reset after the loop so OnRotateEnd still receives the full hold time; the use timer is
        // reset on the next press instead.
        if (rotateUp)
        {
            rotateHeldTime = 0f;
        }
    }
}
