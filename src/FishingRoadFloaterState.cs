/// <summary>
/// Names the states of the fishing rod's floater: thrown, waiting, caught by a fish (moving or
/// stopped), an obstacle hit, and taken out with or without a fish.
/// </summary>
public enum FishingRoadFloaterState
{
    Thrown,
    Waiting,
    CaughtByFish,
    CaughtByFishAndStopped,
    HitObstacle,
    TakenOut_Fish,
    TakenOut_NoFish
}
