/*
 * Tracks the player's vitals as an ISystem. Update ticks them only once MapSystem.bMapReady is
 * set, and then writes them, truncated to integers, to StatsText every frame. Each drain is scaled
 * by the frame time and clamped at 0. Eating adds to the stats and then caps all three at 100.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health, hunger and thirst, 0 to 100. Hunger and thirst fall slowly; with either at 0, health
/// falls too.
/// </summary>
public class PlayerLifeFunctionsSystem : ISystem
{
    /// <summary>
    /// Set in Init, not Awake, so other code can only use it after Init has run.
    /// </summary>
    public static PlayerLifeFunctionsSystem Singleton;

    public float health = 100f;
    public float hunger = 100f;
    public float thirst = 100f;
    public float hungerPerSecond = 0.1f;
    public float thirstPerSecond = 0.15f;
    public float starvingHealthPerSecond = 0.5f;
    public Text StatsText;

    public override void Init()
    {
        Singleton = this;
        IsLoaded = true;
        health = 100f;
        hunger = 100f;
        thirst = 100f;
    }

    void Update()
    {
        if (!MapSystem.bMapReady)
        {
            return;
        }
        float dt = Time.deltaTime;
        // At the default rates a full bar of hunger empties in 1000 seconds and a full bar of
        // thirst in about 667.
        hunger = Math.Max(0f, hunger - hungerPerSecond * dt);
        thirst = Math.Max(0f, thirst - thirstPerSecond * dt);
        // The exact comparison works because the Max above pins a drained value to exactly 0f.
        if (hunger == 0f || thirst == 0f)
        {
            health = Math.Max(0f, health - starvingHealthPerSecond * dt);
        }
        StatsText.text = "健康 " + (int)health + "  饥饿 " + (int)hunger + "  口渴 " + (int)thirst;
    }

    /// <summary>
    /// Raw food feeds a little, cooked food more and heals, drinkable water quenches thirst.
    /// </summary>
    public void onItemEaten(ItemType t)
    {
        if (t == ItemType.Potato || t == ItemType.CodFish || t == ItemType.TenchFish)
        {
            hunger += 15f;
        }
        else if (t == ItemType.CookedPotato || t == ItemType.CookedCodFish || t == ItemType.CookedTenchFish)
        {
            hunger += 35f;
            health += 10f;
        }
        else if (t == ItemType.DrinkableWaterMug)
        {
            thirst += 40f;
        }
        // For example, hunger 90 plus a cooked food's 35 gives 125, which is capped to 100; an
        // item that matches no branch changes nothing.
        hunger = Math.Min(100f, hunger);
        health = Math.Min(100f, health);
        thirst = Math.Min(100f, thirst);
    }
}
