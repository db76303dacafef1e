using UnityEngine;

/// <summary>
/// A bed's "睡觉" button: health back up and the time of day moved on.
/// </summary>
public class BedScript : Station
{
    public float sleepHours = 8f;

    public void forceButtonHide()
    {
        bNoButton = true;
        destroyButton();
    }

    public void forceButtonShow()
    {
        bNoButton = false;
    }

    void Update()
    {
        showButton(true, "睡觉");
    }

    public void OnClicked3DText()
    {
        PlayerLifeFunctionsSystem.Singleton.health = 100f;
        AC.TimeOfDaySystemFree.TimeOfDayManager tod = CoreGameplay.Singleton.timeofdaymanager;
        tod.timeline = (tod.timeline + sleepHours) % 24f;
        UIGamePlayMain.Singleton.API_ShowNotification("你睡了一觉，恢复了健康。");
    }
}
