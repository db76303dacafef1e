/// <summary>
/// Shared by the hook, the fishing rod and the swung tools; InHand means not busy.
/// </summary>
public enum HookState
{
    InHand,
    FlyingToTarget,
    AtTarget,
    ReturningToHand,
    WaitForReleaseBeforeReturningToHand,
    FishingRod_FlyingToTarget
}
