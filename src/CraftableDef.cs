/*
 * Holds the item type a recipe produces and arrays of required types and counts.
 */
using UnityEngine;

    public class CraftableDef
    {
        public ItemType createdType;
        public ItemType[] reqTypes;
        public int[] reqCnts;
    };
