/*
 * Maps number keys 1 to 9 to quick-inventory slots and makes the matching slot's item the player's
 * active item.
 */
using UnityEngine;

public class KeyboardController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        for (int num = 1; num <= 9; num++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha0 + num))
            {
                ProcessQuickInvAccessKey(num);
            }
        }
    }

    private void ProcessQuickInvAccessKey(int num)
    {
        // The count check ignores keys past the filled slots; key 3 needs at least three items and
        // selects index 2.
        if (UIInventory.Singleton.QuickInventoryItems.Count >= num)
        {
            PlayerSystem.Singleton.setActiveItem(UIInventory.Singleton.QuickInventoryItems[num - 1].HoldingItemType, true);
        }
    }
}
