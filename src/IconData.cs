/*
 * Holds sprite references assigned in the Unity inspector, one per item or tool icon, plus a
 * default icon and a free-slot image; it has no logic of its own.
 */
using UnityEngine;



public class IconData : MonoBehaviour
{

    public Sprite defaultico;
    public Sprite axe;
    public Sprite free_slot;
    public Sprite barrel;
    public Sprite cooker;
    public Sprite fish;
    public Sprite fishing_rod;
    public Sprite hammer;
    public Sprite hand;
    public Sprite hook;
    public Sprite leaves;
    public Sprite mug;
    public Sprite plank;
    public Sprite potato;
    public Sprite rope;
    public Sprite scrap;
    public Sprite seed_pot;
    public Sprite spear;
    public Sprite water_purifier;
    public Sprite seeds;
    public Sprite torch;
    public Sprite crowbar;
    public Sprite bench;
    public Sprite table;
    public Sprite nails;
    public Sprite chair;
    public Sprite chest;
    public Sprite bed;

}
