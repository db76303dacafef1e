/// <summary>
/// One entry of the quick inventory bar: the item type of one inventory stack.
/// </summary>
public class QuickInventoryItem
{
    public ItemType HoldingItemType;
}
