using UnityEngine;

/// <summary>
/// A shop entry; its button hands it to MainSystem.BuyIap.
/// </summary>
public class PurchableItem : MonoBehaviour
{
    public PurchableItemType PurchType;
}
