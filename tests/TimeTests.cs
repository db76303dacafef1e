using AC.TimeOfDaySystemFree;
using UnityEngine;
using Xunit;

public class TimeTests : World
{
    static TimeOfDayManager Tod { get { return CoreGameplay.Singleton.timeofdaymanager; } }
    static Color Water { get { return GameObject.Find("WaterPlane").GetComponent<MeshRenderer>().material.GetColor("_horizonColor"); } }

    [Fact]
    public void ClockShowsHoursAndMinutes()
    {
        Tod.timeline = 7.09f;
        Frame();
        Assert.Equal("07:05", Find<UnityEngine.UI.Text>("Clock").text);
    }

    [Fact]
    public void SunCountsHoursDaysAndSwitchesItsLight()
    {
        Find<Daytime>("TimeOfDay").enabled = false;
        DayNightCycle sun = Find<DayNightCycle>("Sun");
        Wait(6f);
        Assert.InRange(sun.GetCurHour(), 15.5f, 16.5f);
        Assert.True(sun.light.enabled);
        Assert.Equal(0.2f, Water.r, 3);
        Wait(8f);
        Assert.False(sun.light.enabled);
        Assert.Equal(0.02f, Water.r, 3);
        Wait(25f);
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
            Assert.Equal(0.02f + 0.18f * blend[i], Water.r, 2);
        }
    }

    [Fact]
    public void StandingTorchLightsOnlyAtNight()
    {
        GameObject torch = Place(ItemType.StandingTorch, 1f, 0.3f, 1f);
        GameObject light = torch.transform.FindChild("Fire").GetChild(0).GetChild(0).gameObject;
        Tod.timeline = 22f;
        Frame();
        Assert.True(light.active);
        Tod.timeline = 12f;
        Frame();
        Assert.False(light.active);
    }
}
