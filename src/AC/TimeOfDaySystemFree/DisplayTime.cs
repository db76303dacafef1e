/*
 * Each frame, writes the TimeOfDayManager's current hour and minute into a UI Text as HH:MM. The
 * manager is looked up once in Start on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AC.TimeOfDaySystemFree
{
    public class DisplayTime : MonoBehaviour
    {
        public Text timeText;
        TimeOfDayManager m_TODManager;

        // Use this for initialization
        void Start()
        {
            m_TODManager = GetComponent<TimeOfDayManager>();
        }
        // upadtes the text display of the time
        void Update()
        {
            if (timeText != null && m_TODManager != null)
            {
                timeText.text = GetTimeString();
            }
        }
        public string GetTimeString()
        {
            // Pads single digits with a leading zero, so Hour 7 and Minute 5 give "07:05". It
            // relies on Start having already set the manager.
            string h = m_TODManager.Hour < 10 ? "0" + m_TODManager.Hour : "" + m_TODManager.Hour;
            string m = m_TODManager.Minute < 10 ? "0" + m_TODManager.Minute : "" + m_TODManager.Minute;
            return h + ":" + m;
        }
    }
}
