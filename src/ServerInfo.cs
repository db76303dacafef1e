/*
 * Plain data record for one listed server; it holds only public fields and has no behaviour.
 */
using UnityEngine;

public class ServerInfo
{
    public string name;
    public int maxPlayers;
    public int playingPlayers;
    public int ping;
    public bool isPassword;
}
