/*
 * Collects floating items that touch the hook while the player's hook is in looting mode: each one
 * is parented to the hook, marked with attachedToHook, added to pickedUp and dropped from
 * ItemSystem's list. Collisions with objects on layer 12 go to onSharkHit, which does nothing, and
 * items already held by a net are ignored.
 */
using System.Collections.Generic;
using UnityEngine;



public class HookLogic : MonoBehaviour
{
    public List<Item> pickedUp = new List<Item>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void onSharkHit(Collision c)
    {

    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision == null) return;
        if (collision.gameObject == null)
        {
            return;
        }
        if (collision.gameObject.layer == 12)
        {
            onSharkHit(collision);
            return;
        }
        if (!collision.gameObject.CompareTag("Items"))
        {
            return;
        }
        if (!PlayerSystem.Singleton.isHookInLootingMode())
        {
            return;
        }
        Item item = collision.gameObject.GetComponent<Item>();
        if (item == null) return;
        if (item.ownerNet!=null)
        {
            return;
        }

        item.attachedToHook = this;
        item.gameObject.transform.SetParent(transform);
        pickedUp.Add(item);

        ItemSystem.Singleton.removeItemFromList(collision.gameObject);

    }
}
