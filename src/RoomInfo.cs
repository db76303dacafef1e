/// <summary>
/// One room of the master server's list, as TCPRequestGetRoomsList reads it.
/// </summary>
public struct RoomInfo
{
    public string name;
    public int players;
    public int maxPlayers;
    public int time;
    public bool isPassword;
}
