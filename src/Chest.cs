/*
 * Keeps a chest's items as a list of InventorySlot stacks, at most maxSize slots of up to
 * maxItemsPerSlot each, and shows a floating 3D button above the chest that opens the item-moving
 * window. tryAddItem checks the player's inventory and the free space before filling stacks
 * through registerSlot, and only then takes the items from the inventory. takeItem checks the
 * total first, drains stacks from the end, prunes the emptied ones with removeEmptySlots and gives
 * the items to the inventory. readFrom and writeTo store the slot list as a count followed by type
 * and count pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;



    public class Chest : MonoBehaviour
    {

        /// <summary>
        /// Button created through UIGamePlayMain; null when none exists or after destroyButton.
        /// </summary>
        [HideInInspector]
        public MyButton3D but;
        /// <summary>
        /// When true, setupButton destroys the button instead of creating one, so the chest stays
        /// without a button until forceButtonShow clears the flag.
        /// </summary>
        [HideInInspector]
        public bool bNoButton;

        public List<InventorySlot> items = new List<InventorySlot>();

        /// <summary>
        /// With these values a chest holds at most 8 × 10 = 80 items across all types.
        /// </summary>
        int maxSize = 8;
        int maxItemsPerSlot = 10;

        /// <summary>
        /// The flag is set before destroying, so a later recreateButton will not bring the button
        /// back.
        /// </summary>
        public void forceButtonHide()
        {
            bNoButton = true;
            destroyButton();
        }

        /// <summary>
        /// Destroys the button's object and clears the reference; repeat calls do nothing because
        /// of the null check.
        /// </summary>
        public void destroyButton()
        {
            if (but == null) return;
            GameObject.Destroy(but.gameObject);
            but = null;
        }

        public void OnDestroy()
        {
            destroyButton();
        }

        /// <summary>
        /// Reuses the existing button or creates one, then places it one unit above the chest,
        /// makes this object its owner and sets its label.
        /// </summary>
        void setupButton(string s)
        {
            if (bNoButton)
            {
                destroyButton();
                return;
            }
            if (but == null)
            {
                but = UIGamePlayMain.Singleton.createButton3D();
            }
            but.SetButton3DPos(transform.position + Vector3.up);
            but.SetOwner(gameObject);
            but.SetButton3DText(s);
            but.gameObject.active = true;

        }
        public void OnClicked3DText()
        {
            UIInventory.Singleton.OpenMovingItemsWindowEx(this);
        }

        /// <summary>
        /// Returns the first stack of type t that still has room; otherwise appends a new empty
        /// stack of t, or returns null when all maxSize slots are taken. Example: with stacks t:10
        /// and t:6 it returns the second; with eight full stacks it returns null.
        /// </summary>
        InventorySlot registerSlot(ItemType t)
        {
            for (int i = 0;i<items.Count;i++)
            {
                InventorySlot item = items[i];
                if (item.type == t)
                {
                    if (item.count < maxItemsPerSlot)
                    {
                        return item;
                    }
                }
            }
            if (items.Count == maxSize)
            {
                return null;
            }
            InventorySlot ss = new InventorySlot();
            ss.type = t;
            ss.count = 0;
            items.Add(ss);
            return ss;
        }

        public void recreateButton()
        {
            setupButton("开");
        }
        public void forceButtonShow()
        {
            bNoButton = false;
            recreateButton();
        }

        // Use this for initialization
        void Start()
        {
            recreateButton();
        }

        // Update is called once per frame
        void Update()
        {
            if (but != null)
                but.SetButton3DPos(transform.position + Vector3.up * 0.4f);
        }

        /// <summary>
        /// i is decremented after RemoveAt so the element shifted into position i is checked too;
        /// without it, the second of two adjacent empty slots would be skipped.
        /// </summary>
        void removeEmptySlots()
        {
            for (int i = 0;i<items.Count;i++)
            {
                InventorySlot slot = items[i];
                if (slot.type == ItemType.None || slot.count == 0)
                {
                    items.RemoveAt(i);
                    i--;
                }
            }
        }

        public bool takeItem(ItemType t,int ccount)
        {
            int count = ccount;
            int totalItemsChestHas = calculateTotalItemCount(t);
            if (totalItemsChestHas < count)
            {
                UIGamePlayMain.Singleton.API_ShowNotification("这个箱子里的物品不够。这里有" + totalItemsChestHas + " 个物品, 而你却要 " + count + ".");
                return false;
            }
            // Walks from the last slot back, so the most recently added stacks are drained first.
            // Example: stacks of t holding 10 and 4, taking 6: the 4 is emptied and marked None,
            // leaving 2, then the 10 becomes 8.
            for (int i = items.Count-1;i>=0;i--)
            {
                InventorySlot slot = items[i];
                if (slot.type == t)
                {
                    if (count >= slot.count)
                    {
                        count -= slot.count;
                        slot.count = 0;
                        slot.type = ItemType.None;
                        if (count == 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        slot.count -= count;
                        break;
                    }
                }
            }
            // The loop only marks emptied stacks as None with count 0; they are removed here.
            removeEmptySlots();
            UIGamePlayMain.Singleton.API_ShowNotification("你得到了" + ccount + " " + t.ToString().inject_translate() + " 从箱子里.");
            // The full requested count goes to the inventory, because the total check above
            // guarantees the chest held that many.
            InventorySystem.Singleton.addItem(t, ccount);
            return true;
        }
        public int calculateTotalItemCount(ItemType t)
        {
            int total = 0;
            for (int i = 0; i < items.Count; i++)
            {
                InventorySlot item = items[i];
                if (item.type == t)
                {
                    total = total + item.count;
                }
            }
            return total;
        }

        /// <summary>
        /// Counts each free slot at maxItemsPerSlot plus the room left in stacks already of type t.
        /// Example: 3 slots used, one of them t holding 7: (8 − 3) × 10 + 3 = 53.
        /// </summary>
        public int calculateAvailablePlaceFor(ItemType t)
        {
            int max = (maxSize-items.Count)*maxItemsPerSlot;
            for (int i = 0; i < items.Count; i++)
            {
                InventorySlot item = items[i];
                if (item.type == t)
                {
                    max += maxItemsPerSlot - item.count;
                }
            }
            return max;
        }
        /// <summary>
        /// Both checks run before any stack changes, so a refused request leaves the chest and the
        /// inventory as they were.
        /// </summary>
        public bool tryAddItem(ItemType t,int ccount)
        {
            int count = ccount;
            if (!InventorySystem.Singleton.hasItem(t, count))
            {
                UIGamePlayMain.Singleton.API_ShowNotification("你库存中的物品不够。");
                return false;
            }
            int max = calculateAvailablePlaceFor(t);
            if (max < count)
            {
                UIGamePlayMain.Singleton.API_ShowNotification("这个箱子里没有空闲的格位了。你需要再建一个");
                return false;
            }
            // Each pass fills the stack returned by registerSlot with the smaller of its room and
            // what is left. Example: adding 13 when a t stack holds 7 adds 3 there, then 10 to a
            // new stack.
            while (true)
            {
                if (count == 0)
                {
                    break;
                }
                InventorySlot reg = registerSlot(t);
                if (reg == null)
                {
                    return false;
                }
                int left = maxItemsPerSlot - reg.count;
                int countAdd;
                if (left > count)
                {
                    countAdd = count;
                }
                else
                {
                    countAdd = left;
                }
                reg.count = reg.count + countAdd;
                count -= countAdd;
            }
            // The inventory is charged only after every item has been placed.
            InventorySystem.Singleton.takeFunds(t, ccount);
            UIGamePlayMain.Singleton.API_ShowNotification("你移动了" + ccount + " " + t.ToString().inject_translate() + " 到箱子里.");

            ScoreSystem.ReportFinishedAchievment(GameAchievment.HideAnyItemInChest);

            return true;
        }

        public List<InventorySlot> getItems()
        {
            return items;
        }

        public int getMaxSize()
        {
            return maxSize;
        }

        /// <summary>
        /// Appends the slots it reads to the current list; the layout matches writeTo: an Int32
        /// slot count, then an Int32 type and an Int32 count per slot.
        /// </summary>
        public void readFrom(BinaryReader br)
        {
            int chestCount = br.ReadInt32();
            for (int i = 0; i < chestCount; i++)
            {
                InventorySlot slot = new InventorySlot();
                slot.type = (ItemType)br.ReadInt32();
                slot.count = br.ReadInt32();
                items.Add(slot);
            }
        }
        public void writeTo(BinaryWriter bw)
        {
            int chestCount = items.Count;
            bw.Write(chestCount);
            for (int i = 0; i < chestCount; i++)
            {
                InventorySlot slot = items[i];
                bw.Write((int)slot.type);
                bw.Write(slot.count);
            }
        }
    };
