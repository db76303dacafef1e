/*
 * Shows a short list of picked-up item notices, each entry a NewQueueItem drawn from a fixed pool.
 * Start fills Slots with one hidden, unparented prefab instance per array entry. OnNewItem shows
 * the next hidden entry, or reuses the first child of this object when all of them are visible.
 * RespawnItem parents the entry here, fills in its name and +count text and moves it to the end of
 * the sibling order.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class UINewItemQueue : MonoBehaviour
{
    public static UINewItemQueue Singleton;
    public Object Prefab_NewItem;
    public NewQueueItem[] Slots;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < this.Slots.Length; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(Prefab_NewItem) as GameObject;
            NewQueueItem newItem = go.GetComponent<NewQueueItem>();
            newItem.transform.SetParent(null);
            newItem.transform.localScale = Vector3.one;
            newItem.alpha = 1;
            newItem.gameObject.SetActive(false);
            Slots[i] = newItem;
        }
    }
    void Awake()
    {
        Singleton = this;
    }

    /// <summary>
    /// Inserts a space at each word boundary in an enum name: before a capital that starts a
    /// lowercase word, after any non-capital followed by a capital, and between a letter and any
    /// other character. Example: FishingRod gives Fishing Rod; HTMLParser2 gives HTML Parser 2.
    /// </summary>
    public static string HELPER_FormatFixEnumStringToSpaced(string stringToFix)
    {
        Regex r = new Regex(@"
                (?<=[A-Z])(?=[A-Z][a-z]) |
                 (?<=[^A-Z])(?=[A-Z]) |
                 (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);

        string spaced = r.Replace(stringToFix, " ");

        return spaced;
    }

    void RespawnItem(NewQueueItem slot,ItemType itemtype, int count)
    {

        slot.gameObject.SetActive(true);

        slot.gameObject.transform.SetParent(transform);
        slot.gameObject.transform.localScale = Vector3.one;

        slot.alpha = 1;

        ItemInfo item = ItemSystem.API_GetItemInfo(itemtype);

        if (item != null) {
            slot.Name.text = item.Name;
        } else
            slot.Name.text =  HELPER_FormatFixEnumStringToSpaced(itemtype.ToString());

        slot.Num.text = "+" + count;

        // Keeps newer entries after older ones, so child 0 is the entry OnNewItem reuses when
        // every slot is in use.
        slot.gameObject.transform.SetSiblingIndex(Slots.Length);
    }

    public void OnNewItem(ItemType type,int count)
    {
        bool found = false;
        foreach (NewQueueItem slot in Slots)
        {
            if (!slot.gameObject.active)
            {
                RespawnItem(slot, type, count);
                found = true;
                break;
            }
        }
        if (!found)
        {
            Transform tr = transform.GetChild(0); 
            if (tr != null)
            {
                RespawnItem(tr.gameObject.GetComponent<NewQueueItem>(), type, count);
            }
            else
            {
                RespawnItem(Slots[Slots.Length - 1], type, count);
            }
        }
    }

}
