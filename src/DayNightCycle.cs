/*
 * Turns this object around the world origin in fixed steps to act as the sun, and gets an hour
 * clock and a day count from the summed angle. It fades the water's horizon colour between the
 * night and midday colours by hour, and switches the light and its shadows off at night angles.
 * GetDaysPassed and GetCurHour expose the clock.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{


    public Light light;
    public GameObject WaterMat;
    public Color NightWaterCol;
    public Color MidDayWaterCol;

    float timeAccum;
    float sunTime;
    float allTime;
    float curHour;
    int totalDaysPassed;
    float intervalSunUpdate = 1.0f;
    Vector3 ax = new Vector3(0.707f, 0, 0.707f);
    float sunSpeed = 10.0f;
    float degDelta = 1.0f;
    /// <summary>
    /// Summed sun angle in degrees; starting at 180 starts the clock at hour 12.
    /// </summary>
    float allRot = 180.0f;
    // Use this for initialization
    void Start()
    {

    }

    public int GetDaysPassed()
    {
        return totalDaysPassed;
    }
    public float GetCurHour()
    {
        return curHour;
    }

    // Update is called once per frame
    void Update()
    {

        // Steps at most once per frame and keeps leftover time; with the defaults each step turns
        // 10 degrees, so a full day takes 36 seconds.
        if (sunTime > intervalSunUpdate)
        {
            float rot = intervalSunUpdate * sunSpeed;
            allRot += rot;
            transform.RotateAround(Vector3.zero, ax, rot);
            transform.LookAt(Vector3.zero);
            sunTime -= intervalSunUpdate;
        }
        float dt = Time.deltaTime;
        allTime += dt;
        sunTime += dt;

        // Wraps once past 360, so 370 becomes 10 and counts one day.
        if(allRot>360.0f)
        {
            allRot -= 360.0f;
            totalDaysPassed++;
        }
        float angf = allRot / 360.0f;
        curHour = angf * 24.0f;

        #region water
        float alpha = 0.0f;
        float hour = GetCurHour();
        if (hour<12.0f)
        {
            alpha = hour / 12.0f;
        }
        else
        {
            alpha = (24.0f - hour) / 12.0f;
        }
        Vector3 MidWater = new Vector3(255.0f * MidDayWaterCol.r, 255.0f* MidDayWaterCol.g, 255.0f * MidDayWaterCol.b);
        Vector3 NightWater = new Vector3(255.0f * NightWaterCol.r, 255.0f * NightWaterCol.g, 255.0f * NightWaterCol.b);
        Vector3 waterCol;
        float f = 0.0f;
        // Weight f is 0 before hour 5, ramps to 1 by hour 8, holds 1 until 18 and falls to 0 at
        // 20; hour 6.5 gives 0.5.
        if (hour<12.0f)
        {
            if (hour < 5.0f) f = 0.0f;
            else if (hour > 8.0f) f = 1.0f;
            else f = (hour - 5.0f) / 3.0f;
        }
        else if (hour < 18.0f)
        {
            f = 1.0f;
        }
        else if(hour > 20.0f)
        {
            f = 0.0f;
        }
        else
        {
            f = (20.0f - hour) / 2.0f;
        }
        waterCol = Vector3.Lerp(NightWater, MidWater, f);
        WaterMat.GetComponent<MeshRenderer>().material.SetColor("_horizonColor", new Vector4(waterCol.x / 255.0f, waterCol.y / 255.0f, waterCol.z / 255.0f, 0));

        Debug.Log(allRot + " + " + hour + " f " + f);

        #endregion
        // Angles above 280 or below 70 are after about hour 18.7 or before about hour 4.7.
        if (allRot>280.0f || allRot < 70.0f)
        {
            light.shadows = LightShadows.None;
            light.enabled = false;
        }
        else
        {
            light.shadows = LightShadows.Soft;
            light.enabled = true;
        }
    }
}
