/*
 * Runs a station that cooks one item at a time. startCooking stores the raw item and starts the
 * timer. Update moves the station to Ready once countDown reports the time is up, then shows the
 * collect button while the hand is empty. A click adds the cooked item and empties the station.
 * Calling startCooking again restarts the timer with the new item.
 */
using UnityEngine;

public class Cooker : Station
{
    public CookerState state;
    public float cookSeconds = 10f;

    ItemType cooking;

    public void startCooking(ItemType t)
    {
        cooking = t;
        timeLeft = cookSeconds;
        state = CookerState.Cooking;
    }

    void Update()
    {
        if (state == CookerState.Cooking && countDown())
        {
            state = CookerState.Ready;
        }
        showButton(state == CookerState.Ready && handItem == ItemType.None, "收集");
    }

    /// <summary>
    /// Takes the cooked food into the inventory and empties the cooker.
    /// </summary>
    public void OnClicked3DText()
    {
        if (state != CookerState.Ready)
        {
            return;
        }
        // Cod and tench become their cooked fish; any other item becomes a cooked potato.
        ItemType cooked = ItemType.CookedPotato;
        if (cooking == ItemType.CodFish)
        {
            cooked = ItemType.CookedCodFish;
        }
        else if (cooking == ItemType.TenchFish)
        {
            cooked = ItemType.CookedTenchFish;
        }
        InventorySystem.Singleton.addItem(cooked, 1);
        state = CookerState.Empty;
        destroyButton();
    }
}
