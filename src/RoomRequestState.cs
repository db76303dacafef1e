/// <summary>
/// Progress of a lobby request; NetworkManager ends the request at any state but Waiting.
/// </summary>
public enum RoomRequestState
{
    Waiting,
    Ready,
    Error
}
