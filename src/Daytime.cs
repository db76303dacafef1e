/*
 * Sets the water's horizon colour each frame from the time-of-day manager's timeline hour. It
 * blends the night and midday colours with the same hour ramp as DayNightCycle, and does nothing
 * while the water object is inactive.
 */
using UnityEngine;

public class Daytime : MonoBehaviour
{

    public GameObject WaterMat;
    public AC.TimeOfDaySystemFree.TimeOfDayManager timeofdaymanager;
    public Color NightWaterCol;
    public Color MidDayWaterCol;
    void Update()
    {
        if (!WaterMat.active) return;
        Vector3 MidWater = new Vector3(255.0f * MidDayWaterCol.r, 255.0f * MidDayWaterCol.g, 255.0f * MidDayWaterCol.b);
        Vector3 NightWater = new Vector3(255.0f * NightWaterCol.r, 255.0f * NightWaterCol.g, 255.0f * NightWaterCol.b);
        Vector3 waterCol;
        float f = 0.0f;
        float hour = timeofdaymanager.timeline;
        // The blend weight is 1 from hour 8 to 18 and 0 outside hours 5 to 20; hour 19 gives 0.5.
        if (hour < 12.0f)
        {
            if (hour < 5.0f) f = 0.0f;
            else if (hour > 8.0f) f = 1.0f;
            else f = (hour - 5.0f) / 3.0f;
        }
        else if (hour < 18.0f)
        {
            f = 1.0f;
        }
        else if (hour > 20.0f)
        {
            f = 0.0f;
        }
        else
        {
            f = (20.0f - hour) / 2.0f;
        }
        waterCol = Vector3.Lerp(NightWater, MidWater, f);
        WaterMat.GetComponent<MeshRenderer>().material.SetColor("_horizonColor", new Vector4(waterCol.x / 255.0f, waterCol.y / 255.0f, waterCol.z / 255.0f, 0));
    }
}
