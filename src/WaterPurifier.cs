/*
 * Purifies water on the Station timer. startPurifier starts the countdown of purifySeconds, and
 * Update moves the state to Ready when it runs out. While ready, a collect button is shown to an
 * empty hand, and a click gives one drinkable water mug and empties the purifier.
 */
using UnityEngine;

public class WaterPurifier : Station
{
    public WaterPurifierState state;
    public float purifySeconds = 10f;


    public void startPurifier()
    {
        timeLeft = purifySeconds;
        state = WaterPurifierState.Purifying;
    }

    void Update()
    {
        if (state == WaterPurifierState.Purifying && countDown())
        {
            state = WaterPurifierState.Ready;
        }
        // Update runs showButton every frame, so the button disappears as soon as the player holds
        // any item.
        showButton(state == WaterPurifierState.Ready && handItem == ItemType.None, "收集");
    }

    public void OnClicked3DText()
    {
        if (state != WaterPurifierState.Ready)
        {
            return;
        }
        InventorySystem.Singleton.addItem(ItemType.DrinkableWaterMug, 1);
        state = WaterPurifierState.Empty;
        destroyButton();
    }
}
