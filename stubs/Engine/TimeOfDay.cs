// Stand-in for the time-of-day asset's manager (AC.TimeOfDaySystemFree), which is outside code not
// in this repository: a timeline of hours 0-24 that advances with the day length and wraps.
using UnityEngine;

namespace AC.TimeOfDaySystemFree
{
    public class TimeOfDayManager : MonoBehaviour
    {
        /// <summary>Hours, 0 to 24.</summary>
        public float timeline = 8f;
        /// <summary>Real seconds one whole day lasts.</summary>
        public float dayInSeconds = 240f;

        public int Hour { get { return (int)timeline; } }
        public int Minute { get { return (int)((timeline - Hour) * 60f); } }

        void Update()
        {
            timeline += Time.deltaTime * 24f / dayInSeconds;
            if (timeline >= 24f) timeline -= 24f;
        }
    }
}
