/*
 * Rebuilds the quick bar every frame from InventorySystem's list of stacks. QuickInventoryItems is
 * trimmed or grown to the same length and each stack's type is copied across, so a bar index is
 * also a stack index. The chest window's text is refreshed only while a chest is set and the
 * window is active. MoveToChest and TakeFromChest pass through to that chest and answer false when
 * none is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quick inventory bar, one entry per inventory stack, and the window that moves items
/// between the inventory and a chest.
/// </summary>
public class UIInventory : MonoBehaviour
{
    public static UIInventory Singleton;

    public List<QuickInventoryItem> QuickInventoryItems = new List<QuickInventoryItem>();
    public Text QuickInventoryText;
    public GameObject MovingItemsWindow;
    public Text MovingItemsText;

    Chest movingChest;

    void Awake()
    {
        Singleton = this;
    }

    void Update()
    {
        if (InventorySystem.Singleton == null)
        {
            return;
        }
        List<InventorySlot> items = InventorySystem.Singleton.items;
        string s = "";
        // Trimming first means the loop below only ever appends, adding one entry when i reaches
        // the current count.
        while (QuickInventoryItems.Count > items.Count)
        {
            QuickInventoryItems.RemoveAt(QuickInventoryItems.Count - 1);
        }
        for (int i = 0; i < items.Count; i++)
        {
            if (i == QuickInventoryItems.Count)
            {
                QuickInventoryItems.Add(new QuickInventoryItem());
            }
            QuickInventoryItems[i].HoldingItemType = items[i].type;
            // Labels start at 1: a first stack of 3 items reads "1:", then its translated name,
            // then "x3".
            s += (i + 1) + ":" + items[i].type.ToString().inject_translate() + "x" + items[i].count + " ";
        }
        QuickInventoryText.text = s;
        if (movingChest == null)
        {
            MovingItemsWindow.SetActive(false);
        }
        else if (MovingItemsWindow.active)
        {
            // Only reached while the window is shown; a hidden window keeps the text from the last
            // frame it was shown.
            s = "箱子:";
            foreach (InventorySlot slot in movingChest.getItems())
            {
                s += " " + slot.type.ToString().inject_translate() + "x" + slot.count;
            }
            MovingItemsText.text = s;
        }
    }

    public void OpenMovingItemsWindowEx(Chest chest)
    {
        movingChest = chest;
        MovingItemsWindow.SetActive(true);
    }

    public void CloseMovingItemsWindow()
    {
        movingChest = null;
        MovingItemsWindow.SetActive(false);
    }

    public bool MoveToChest(ItemType t, int count)
    {
        // Each answer comes from the chest, so a refused move reports false and the caller decides
        // what to do.
        return movingChest != null && movingChest.tryAddItem(t, count);
    }

    public bool TakeFromChest(ItemType t, int count)
    {
        return movingChest != null && movingChest.takeItem(t, count);
    }
}
