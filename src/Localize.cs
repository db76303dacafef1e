using System;

public static class Localize
{
    /// <summary>
    /// The Chinese name of an item type's name from ItemSystem.ItemInfos, else the string as it is.
    /// </summary>
    public static string inject_translate(this string s)
    {
        ItemType t;
        if (Enum.TryParse(s, out t))
        {
            ItemInfo info = ItemSystem.API_GetItemInfo(t);
            if (info != null)
            {
                return info.Name;
            }
        }
        return s;
    }
}
