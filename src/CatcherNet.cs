using UnityEngine;

/// <summary>
/// On the catcher floor: drifting debris that touches it is caught and waits there for the player.
/// </summary>
public class CatcherNet : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        Item item = collision.gameObject.GetComponent<Item>();
        if (item == null || item.ownerNet != null || item.attachedToHook != null)
        {
            return;
        }
        item.onCaughtInNet(this);
    }
}
