/*
 * Runs a potato planter of three slots on the Station base. Each slot holds the seconds it has
 * left; Update counts it down and stops at exactly 0 once grown. Update also shows the harvest
 * button while any slot is grown and the hand is empty. A click clears every grown slot at once
 * and adds potatoesPerPlant potatoes per cleared slot.
 */
using UnityEngine;

/// <summary>
/// Slots of planted potatoes; each grows for a while and is harvested as two potatoes.
/// </summary>
public class SeedBox : Station
{
    public float growSeconds = 20f;
    public int potatoesPerPlant = 2;

    /// <summary>
    /// Seconds left per slot: below 0 empty, 0 grown.
    /// </summary>
    float[] slots = { -1f, -1f, -1f };

    public int getFreeSlots()
    {
        int free = 0;
        foreach (float s in slots)
        {
            if (s < 0f)
            {
                free++;
            }
        }
        return free;
    }

    /// <summary>
    /// Fills only the first empty slot; with no slot free the call has no effect.
    /// </summary>
    public void addSeed(ItemType t)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] < 0f)
            {
                slots[i] = growSeconds;
                return;
            }
        }
    }

    int countGrown()
    {
        int grown = 0;
        foreach (float s in slots)
        {
            if (s == 0f)
            {
                grown++;
            }
        }
        return grown;
    }

    void Update()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] > 0f)
            {
                // Max pins a finished slot to exactly 0, which the equality test in countGrown
                // relies on; empty slots below 0 are skipped.
                slots[i] = System.Math.Max(0f, slots[i] - Time.deltaTime);
            }
        }
        showButton(countGrown() > 0 && handItem == ItemType.None, "收获");
    }

    public void OnClicked3DText()
    {
        int grown = countGrown();
        if (grown == 0)
        {
            return;
        }
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] == 0f)
            {
                slots[i] = -1f;
            }
        }
        // For example, two grown slots give 2 × 2 = 4 potatoes.
        InventorySystem.Singleton.addItem(ItemType.Potato, grown * potatoesPerPlant);
        destroyButton();
    }
}
