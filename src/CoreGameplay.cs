using UnityEngine;

/// <summary>
/// The game's root: initialises its systems in the order the scene lists them (BuildSystem before
/// ItemSystem, which spawns debris around the raft), then opens the map to the player.
/// </summary>
public class CoreGameplay : MonoBehaviour
{
    public static CoreGameplay Singleton;

    public ISystem[] systems;
    public InAppPurchases iaps = new InAppPurchases();
    public AC.TimeOfDaySystemFree.TimeOfDayManager timeofdaymanager;

    void Awake()
    {
        Singleton = this;
    }

    void Start()
    {
        MapSystem.bMapReady = false;
        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].Init();
        }
        MapSystem.bMapReady = true;
        PlayerSystem.Singleton.enablePlayerMovement();
    }

    public void SendToAll_OnChangedActiveItem()
    {
        if (NetworkManager.Singleton != null)
        {
            NetworkManager.Singleton.onLocalPlayerChangedActiveItem(PlayerSystem.Singleton.getActiveItem());
        }
    }
}
