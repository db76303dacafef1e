using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's items, one InventorySlot stack per item type.
/// </summary>
public class InventorySystem : ISystem
{
    public static InventorySystem Singleton;

    public List<InventorySlot> items = new List<InventorySlot>();

    /// <summary>
    /// A new game holds one hook.
    /// </summary>
    public override void Init()
    {
        Singleton = this;
        IsLoaded = true;
        items.Clear();
        addItem(ItemType.Hook, 1, false);
    }

    InventorySlot findSlot(ItemType t)
    {
        return items.Find(s => s.type == t);
    }

    /// <summary>
    /// Always true for None, so the hand can be emptied.
    /// </summary>
    public bool hasItem(ItemType t, int n)
    {
        if (t == ItemType.None)
        {
            return true;
        }
        InventorySlot slot = findSlot(t);
        return slot != null && slot.count >= n;
    }

    public void addItem(ItemType t, int n, bool showNewItem = true)
    {
        InventorySlot slot = findSlot(t);
        if (slot == null)
        {
            slot = new InventorySlot();
            slot.type = t;
            items.Add(slot);
        }
        slot.count += n;
        if (showNewItem && UINewItemQueue.Singleton != null)
        {
            UINewItemQueue.Singleton.OnNewItem(t, n);
        }
    }

    /// <summary>
    /// Takes n of t and returns n, or takes nothing and returns 0 when fewer are held.
    /// </summary>
    public int takeFunds(ItemType t, int n)
    {
        InventorySlot slot = findSlot(t);
        if (slot == null || slot.count < n)
        {
            return 0;
        }
        slot.count -= n;
        if (slot.count == 0)
        {
            items.Remove(slot);
        }
        PlayerSystem.Singleton.removeItemFromHandIfNotPresentInInventory();
        return n;
    }

    /// <summary>
    /// An item is picked up once, even when the hook and the player reach it in the same frame.
    /// </summary>
    public void pickupItem(Item item)
    {
        if (item == null || !item.enabled)
        {
            return;
        }
        item.enabled = false;
        addItem(item.type, 1);
        Destroy(item.gameObject);
    }
}
