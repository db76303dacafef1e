/*
 * Holds one stack: an item type and how many of it.
 */
using UnityEngine;
using System.Net.Sockets;

    public class InventorySlot
    {
        public int count;
        public ItemType type;
    };
