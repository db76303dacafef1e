using UnityEngine;

/// <summary>
/// Grows a palm from seeds; the axe fells a grown palm (its child object) or damages the box.
/// </summary>
public class PalmBox : Station
{
    public PalmBoxState state;
    public float growSeconds = 30f;
    public int health = 100;
    public GameObject palm;


    public void startGrowing()
    {
        timeLeft = growSeconds;
        state = PalmBoxState.Growing;
    }

    void Update()
    {
        if (state == PalmBoxState.Growing && countDown())
        {
            state = PalmBoxState.Ready;
        }
        palm.SetActive(state != PalmBoxState.Empty);
    }

    /// <summary>
    /// A grown palm gives planks, leaves and seeds and leaves the box empty.
    /// </summary>
    public void onAxeHit()
    {
        if (state != PalmBoxState.Ready)
        {
            UIGamePlayMain.Singleton.API_ShowNotification("这棵树还没有长成。");
            return;
        }
        InventorySystem.Singleton.addItem(ItemType.Plank, 4);
        InventorySystem.Singleton.addItem(ItemType.Leaves, 4);
        InventorySystem.Singleton.addItem(ItemType.Seeds, 2);
        UIGamePlayMain.Singleton.API_ShowNotification("你砍倒了棕榈树！");
        state = PalmBoxState.Empty;
    }

    /// <summary>
    /// As Buildable's: at 0 health the box is destroyed and the call answers true.
    /// </summary>
    public bool applyDamage(int d)
    {
        health -= d;
        if (health <= 0)
        {
            PlayerSystem.Singleton.onObjectDestroyed(gameObject);
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
