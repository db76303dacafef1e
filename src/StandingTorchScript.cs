/*
 * Start finds the Fire child, its FireEx child and FireEx's first child; Update turns that last
 * object on only while the time-of-day timeline is below 6 or above 18, and setEnabled switches
 * Fire and FireEx. Both need Start to have run first.
 */
using UnityEngine;



public class StandingTorchScript : MonoBehaviour
{
    GameObject fire;
    GameObject fireEx;
    GameObject light;
    // Use this for initialization
    void Start()
    {
        fire = transform.FindChild("Fire").gameObject;
        fireEx = fire.transform.FindChild("FireEx").gameObject;
        light = fireEx.transform.GetChild(0).gameObject;
    }
    public void setEnabled(bool b)
    {
        fire.active = b;
        fireEx.active = b;
    }
    // Update is called once per frame
    void Update()
    {
        float time = CoreGameplay.Singleton.timeofdaymanager.timeline;

        if (time < 6 || time > 18)
        {
            light.active = true;
        }
        else
        {
            light.active = false;
        }
    }
}
