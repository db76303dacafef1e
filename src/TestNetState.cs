/// <summary>
/// The same three connection states as NetState, but internal to its assembly.
/// </summary>
enum TestNetState
{
    Connecting,
    Ready,
    ConnectionFailed
}
