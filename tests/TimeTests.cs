/*
 * Drives the time-of-day manager through the shared World harness and checks that the on-screen
 * clock, the sun's hour and light, the water plane's horizon tint and a placed torch's flame
 * follow the time. Most tests set the timeline hour directly and render one frame before reading
 * results; one lets simulated seconds pass instead.
 */
using AC.TimeOfDaySystemFree;
using UnityEngine;
using Xunit;

public class TimeTests : World
{
    static TimeOfDayManager Tod { get { return CoreGameplay.Singleton.timeofdaymanager; } }
    /// <summary>
    /// Reads the horizon colour from the water plane's material; the tests compare its red channel
    /// against 0.02 at night and 0.2 by day.
    /// </summary>
    static Color Water { get { return GameObject.Find("WaterPlane").GetComponent<MeshRenderer>().material.GetColor("_horizonColor"); } }

    [Fact]
    public void ClockShowsHoursAndMinutes()
    {
        Tod.timeline = 7.06f;
        Frame();
        Assert.Equal("07:05", Find<UnityEngine.UI.Text>("Clock").text);
    }

    [Fact]
    public void SunAndClockKeepOneTimeAndSwitchTheLight()
    {
        DayNightCycle sun = Find<DayNightCycle>("Sun");
        UnityEngine.UI.Text clock = Find<UnityEngine.UI.Text>("Clock");
        for (int second = 1; second <= 39; second++)
        {
            Wait(1f);
            // Parses "HH:MM" into fractional hours so it can be compared with the sun; for example
            // "15:30" gives 15 + 30/60 = 15.5.
            float clockHour = int.Parse(clock.text.Substring(0, 2)) + int.Parse(clock.text.Substring(3)) / 60f;
            float apart = Mathf.Abs(clockHour - sun.GetCurHour());
            // The gap is measured around the 24-hour circle, so 23.8 against 0.2 counts as 0.4
            // apart rather than 23.6.
            Assert.True(System.Math.Min(apart, 24f - apart) <= 0.7f, clock.text + " / " + sun.GetCurHour());
            // Six seconds in, the sun should be near 16:00 with its light on and the day tint. By
            // second 14 the light is off and the water shows the night tint.
            if (second == 6)
            {
                Assert.InRange(sun.GetCurHour(), 15.5f, 16.5f);
                Assert.True(sun.light.enabled);
                Assert.Equal(0.2f, Water.r, 3);
            }
            if (second == 14)
            {
                Assert.False(sun.light.enabled);
                Assert.Equal(0.02f, Water.r, 3);
            }
        }
        // Over the 39 simulated seconds the cycle crosses midnight once.
        Assert.Equal(1, sun.GetDaysPassed());
    }

    [Fact]
    public void WaterTintFollowsTheHourRamp()
    {
        float[] hours = { 4f, 6.5f, 12f, 19f, 21f };
        float[] blend = { 0f, 0.5f, 1f, 0.5f, 0f };
        for (int i = 0; i < hours.Length; i++)
        {
            Tod.timeline = hours[i];
            Frame();
            // The expected red is interpolated between 0.02 and 0.2. For example, at 6.5 h a blend
            // of 0.5 gives 0.02 + 0.09 = 0.11, checked to two decimals.
            Assert.Equal(0.02f + 0.18f * blend[i], Water.r, 2);
        }
    }

    [Fact]
    public void StandingTorchLightsOnlyAtNight()
    {
        GameObject torch = Place(ItemType.StandingTorch, 1f, 0.3f, 1f);
        // The first grandchild under Fire is the object whose active flag should follow night
        // time.
        GameObject light = torch.transform.FindChild("Fire").GetChild(0).GetChild(0).gameObject;
        Tod.timeline = 22f;
        Frame();
        Assert.True(light.active);
        Tod.timeline = 12f;
        Frame();
        Assert.False(light.active);
    }
}
