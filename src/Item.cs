/*
 * Drives a floating item. Unless a net holds it, the item drifts by ItemSystem's cd offset each
 * frame while off the hook; its collider is removed and it is later destroyed once it is far past
 * BuildSystem's maxZ. Every frame it measures its distance to the player and asks the inventory to
 * pick it up when close.
 */
using UnityEngine;



public class Item : MonoBehaviour
{
    public ItemType type;

    public static float autoPickDistance = 0.5f;


    [HideInInspector]
    public HookLogic attachedToHook;

    [HideInInspector]
    public CatcherNet ownerNet;


    [HideInInspector]
    public float lastDistanceToPlayer;

    Collider col;

    /// <summary>
    /// Removes the collider so the item stops colliding, then records the net, which also stops the
    /// drift in Update.
    /// </summary>
    public void onCaughtInNet(CatcherNet n)
    {
        if (col != null)
        {
            col.enabled = false;
            GameObject.Destroy(col);
            col = null;
        }
        ownerNet = n;
    }
    // Use this for initialization
    void Start()
    {
        col = transform.GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ownerNet == null)
        {
            Vector3 pos = transform.position;
            // Past maxZ + 10 the collider is removed so the item can no longer be hooked; past
            // maxZ + 50 the item's object is destroyed.
            if (pos.z > BuildSystem.Singleton.maxZ + 10 && col != null)
            {
                col.enabled = false;
                GameObject.Destroy(col);
                col = null;
                return;
            }
            if (transform.position.z > BuildSystem.Singleton.maxZ + 50)
            {
                GameObject.Destroy(gameObject);
                return;
            }

            if (attachedToHook == null)
            {
                transform.Translate(ItemSystem.Singleton.cd, Space.World);
            }

        }
        if (PlayerMovement.Singleton != null)
        {

            Vector3 delta = PlayerMovement.Singleton.transform.position - transform.position;
            // Height counts a quarter. Example: a player 1 unit above and 0.2 across gives √(0.04
            // + 0.0625) ≈ 0.32, under the 0.5 pick-up distance.
            delta.y *= 0.25f;
            lastDistanceToPlayer = delta.magnitude;

            if (lastDistanceToPlayer < autoPickDistance)
            {
                InventorySystem.Singleton.pickupItem(this);
            }
        }
    }
}
