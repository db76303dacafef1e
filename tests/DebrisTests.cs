/*
 * Checks floating debris, pickup popups, catcher nets, the item table and crafting, using the
 * World harness that each fact inherits. Debris clones the item prefab of the given type from
 * ItemSystem's list and places it at sea level, y 0, and Floating counts every object tagged
 * "Items". Each fact then steps time with Frame and Wait and asserts on positions, inventory
 * counts, the notice text or the popup slots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DebrisTests : World
{
    static Item Debris(ItemType t, float x, float z)
    {
        // First throws when no prefab carries an Item of type t, so a type without a prefab fails
        // the fact here.
        Item prefab = ItemSystem.Singleton.itemPrefabs.Select(p => p.GetComponent<Item>()).First(i => i.type == t);
        Item item = Object.Instantiate(prefab);
        item.transform.position = new Vector3(x, 0, z);
        return item;
    }

    static int Floating { get { return GameObject.FindGameObjectsWithTag("Items").Length; } }

    [Fact]
    public void DebrisComesInWavesDriftsAndIsDroppedDownstream()
    {
        // The scene starts with between 16 and 20 floating items.
        Assert.InRange(Floating, 16, 20);
        Item item = Debris(ItemType.Plank, 30f, -20f);
        Wait(2f);
        // A plank set at z -20 must be near -19 two seconds later, so debris drifts about 1 unit
        // toward +z in 2 s.
        Assert.InRange(item.transform.position.z, -19.1f, -18.9f);
        int before = Floating;
        // After a further 31 s the count must have grown, so a new wave arrives within that span.
        Wait(31f);
        Assert.True(Floating > before);
        // Debris 49.9 past BuildSystem's maxZ must be removed within 1 s; the GameObject is held
        // so that it can be compared with null once destroyed.
        Item far = Debris(ItemType.Scrap, 30f, BuildSystem.Singleton.maxZ + 49.9f);
        GameObject farObject = far.gameObject;
        Wait(1f);
        Assert.True(farObject == null);
    }

    [Fact]
    public void PlayerPicksUpDebrisNearbyWithAPopup()
    {
        // Debris at (0.2, 0) is close enough that two frames take it into the inventory.
        Debris(ItemType.Plank, 0.2f, 0f);
        Frame();
        Frame();
        Assert.Equal(1, Count(ItemType.Plank));
        NewQueueItem popup = UINewItemQueue.Singleton.Slots.First(s => s.gameObject.active);
        // The popup shows the translated name, 木板 for Plank as ItemTableGoldValuesAndUseableItems
        // also checks, and the added count.
        Assert.Equal("木板", popup.Name.text);
        Assert.Equal("+1", popup.Num.text);
        // By 2.5 s later the popup has hidden itself.
        Wait(2.5f);
        Assert.False(popup.gameObject.active);
    }

    [Fact]
    public void PopupsReuseTheOldestWhenAllAreShowing()
    {
        ItemType[] types = { ItemType.Plank, ItemType.Rope, ItemType.Scrap, ItemType.Nails, ItemType.Leaves };
        foreach (ItemType t in types)
        {
            // Five additions are made, Leaves last, each raising a popup.
            Inv.addItem(t, 2);
        }
        // The newest addition, 叶子 for Leaves, must be in the queue's last child slot, with every
        // slot still shown.
        Assert.Equal("叶子", UINewItemQueue.Singleton.transform.GetChild(UINewItemQueue.Singleton.Slots.Length - 1).GetComponent<NewQueueItem>().Name.text);
        Assert.All(UINewItemQueue.Singleton.Slots, s => Assert.True(s.gameObject.active));
    }

    [Fact]
    public void CatcherNetHoldsDebrisUntilPickedUp()
    {
        Item item = Debris(ItemType.Leaves, 1.5f, -3f);
        Wait(1.5f);
        // Within 1.5 s, debris starting at (1.5, -3) must be caught by a net, which sets ownerNet.
        Assert.NotNull(item.ownerNet);
        float z = item.transform.position.z;
        Wait(3f);
        // While the net holds it, the item does not move along z, even over 3 s.
        Assert.Equal(z, item.transform.position.z);
        PlayerBody.position = item.transform.position;
        Frame();
        Assert.Equal(1, Count(ItemType.Leaves));
    }

    [Fact]
    public void ItemTableGoldValuesAndUseableItems()
    {
        Assert.Equal("锅", ItemSystem.API_GetItemInfo(ItemType.Cooker).Name);
        // Barrel has no item info entry, yet getGoldValue still prices it at 15 below.
        Assert.Null(ItemSystem.API_GetItemInfo(ItemType.Barrel));
        Assert.Equal("木板", "Plank".inject_translate());
        Assert.Equal(4, ItemSystem.Singleton.getGoldValue(ItemType.Plank));
        Assert.Equal(6, ItemSystem.Singleton.getGoldValue(ItemType.CookedPotato));
        Assert.Equal(15, ItemSystem.Singleton.getGoldValue(ItemType.Barrel));
        Assert.False(ItemSystem.isItemUseable(ItemType.Rope));
        Assert.True(ItemSystem.isItemUseable(ItemType.Hook));
    }

    [Fact]
    public void CraftedGoldValuesSumTheirIngredientsDownToMaterials()
    {
        // Rope must come to 6 and Chest to 32, and the loop asks that every craftable's created
        // type has a positive value.
        Assert.Equal(6, ItemSystem.Singleton.getGoldValue(ItemType.Rope));
        Assert.Equal(32, ItemSystem.Singleton.getGoldValue(ItemType.Chest));
        foreach (CraftableDef def in CraftSystem.Singleton.defs)
        {
            Assert.True(ItemSystem.Singleton.getGoldValue(def.createdType) > 0);
        }
    }

    [Fact]
    public void CraftingTakesIngredientsOrSaysWhatIsMissing()
    {
        // With 3 leaves, one rope is crafted and 1 leaf is left, so a rope takes 2; the second
        // attempt fails, the notice names the 2 leaves needed, and the last leaf is not taken.
        Give(ItemType.Leaves, 3);
        Assert.True(CraftSystem.Singleton.craftItem(ItemType.Rope));
        Assert.Equal(1, Count(ItemType.Rope));
        Assert.Equal(1, Count(ItemType.Leaves));
        Assert.False(CraftSystem.Singleton.craftItem(ItemType.Rope));
        Assert.Contains("你需要 2 叶子", Notice);
        Assert.Equal(1, Count(ItemType.Leaves));
    }
}
