/*
 * Holds the recipes as parallel arrays of ingredient types and counts, rebuilt on each Init, and
 * crafts from the inventory. craftItem first checks every ingredient; if any fall short, it names
 * them all in one notification and takes nothing. Only when all are held does it take them and add
 * one item. Items without a recipe, such as Plank, get a notification and false.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crafting recipes and the crafting menu's action.
/// </summary>
public class CraftSystem : ISystem
{
    public static CraftSystem Singleton;

    public List<CraftableDef> defs = new List<CraftableDef>();

    /// <summary>
    /// types[i] is needed counts[i] times, so both arrays must have the same length.
    /// </summary>
    void add(ItemType created, ItemType[] types, int[] counts)
    {
        CraftableDef def = new CraftableDef();
        def.createdType = created;
        def.reqTypes = types;
        def.reqCnts = counts;
        defs.Add(def);
    }

    /// <summary>
    /// Every recipe is made of planks, leaves, scrap, rope, nails or a torch, none of which leads
    /// back to the recipe's own item.
    /// </summary>
    public override void Init()
    {
        Singleton = this;
        IsLoaded = true;
        // The list is cleared first so that a second Init doesn't list each recipe twice.
        defs.Clear();
        // Rope and nails are crafted from raw debris, so recipes that use them cost more raw
        // material than they list. A palm box's 6 planks, 2 rope and 2 nails come to 6 planks, 4
        // leaves and 2 scrap over five crafts.
        add(ItemType.Rope, new[] { ItemType.Leaves }, new[] { 2 });
        add(ItemType.Nails, new[] { ItemType.Scrap }, new[] { 1 });
        add(ItemType.Hook, new[] { ItemType.Plank, ItemType.Rope, ItemType.Scrap }, new[] { 2, 3, 2 });
        add(ItemType.Spear, new[] { ItemType.Plank, ItemType.Scrap }, new[] { 4, 2 });
        add(ItemType.Axe, new[] { ItemType.Plank, ItemType.Scrap, ItemType.Rope }, new[] { 3, 3, 2 });
        add(ItemType.Hammer, new[] { ItemType.Plank, ItemType.Scrap, ItemType.Rope }, new[] { 2, 2, 1 });
        add(ItemType.Crowbar, new[] { ItemType.Scrap, ItemType.Rope }, new[] { 4, 1 });
        add(ItemType.FishingRod, new[] { ItemType.Plank, ItemType.Rope, ItemType.Scrap }, new[] { 3, 3, 1 });
        add(ItemType.Torch, new[] { ItemType.Plank, ItemType.Leaves, ItemType.Rope }, new[] { 1, 2, 1 });
        add(ItemType.EmptyMug, new[] { ItemType.Scrap }, new[] { 2 });
        add(ItemType.Cooker, new[] { ItemType.Plank, ItemType.Scrap, ItemType.Rope }, new[] { 6, 3, 2 });
        add(ItemType.WaterPurifier, new[] { ItemType.Plank, ItemType.Scrap, ItemType.Rope }, new[] { 4, 4, 2 });
        add(ItemType.SeedPot, new[] { ItemType.Plank, ItemType.Rope }, new[] { 4, 2 });
        add(ItemType.PalmBox, new[] { ItemType.Plank, ItemType.Rope, ItemType.Nails }, new[] { 6, 2, 2 });
        add(ItemType.StandingTorch, new[] { ItemType.Plank, ItemType.Rope, ItemType.Torch }, new[] { 2, 1, 1 });
        add(ItemType.Chest, new[] { ItemType.Plank, ItemType.Nails }, new[] { 6, 2 });
        add(ItemType.Bed, new[] { ItemType.Plank, ItemType.Leaves, ItemType.Nails }, new[] { 8, 6, 3 });
        add(ItemType.Table, new[] { ItemType.Plank, ItemType.Nails }, new[] { 4, 2 });
        add(ItemType.Chair, new[] { ItemType.Plank, ItemType.Nails }, new[] { 3, 1 });
        add(ItemType.Bench, new[] { ItemType.Plank, ItemType.Nails }, new[] { 4, 2 });
    }

    public CraftableDef findDefForItem(ItemType t)
    {
        // Returns the first recipe for t, or null when there is none.
        return defs.Find(d => d.createdType == t);
    }

    /// <summary>
    /// The crafting menu's button: makes t when every ingredient is held, else says what is
    /// missing.
    /// </summary>
    public bool craftItem(ItemType t)
    {
        CraftableDef def = findDefForItem(t);
        if (def == null)
        {
            UIGamePlayMain.Singleton.API_ShowNotification("无法制作" + t.ToString().inject_translate() + "。");
            return false;
        }
        string missing = "";
        // Crafting a torch while holding 1 plank and 2 leaves but no rope adds " 1" and the
        // translated rope name to missing, and nothing is taken.
        for (int i = 0; i < def.reqTypes.Length; i++)
        {
            if (!InventorySystem.Singleton.hasItem(def.reqTypes[i], def.reqCnts[i]))
            {
                missing += " " + def.reqCnts[i] + " " + def.reqTypes[i].ToString().inject_translate();
            }
        }
        if (missing.Length > 0)
        {
            UIGamePlayMain.Singleton.API_ShowNotification("你需要" + missing + " 来制作" + t.ToString().inject_translate() + "。");
            return false;
        }
        for (int i = 0; i < def.reqTypes.Length; i++)
        {
            // Every ingredient passed the check above, so each take succeeds and its returned
            // count is not needed.
            InventorySystem.Singleton.takeFunds(def.reqTypes[i], def.reqCnts[i]);
        }
        InventorySystem.Singleton.addItem(t, 1);
        UIGamePlayMain.Singleton.API_ShowNotification("你制作了" + t.ToString().inject_translate() + "!");
        return true;
    }
}
