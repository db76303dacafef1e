/// <summary>
/// Progress of one network connection: connecting, ready or failed.
/// </summary>
public enum NetState
{
    Connecting,
    Ready,
    ConnectionFailed
}
