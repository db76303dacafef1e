/// <summary>
/// Cooker's cycle: Empty until startCooking, Cooking while the timer runs, Ready once it ends, and
/// Empty again after collecting.
/// </summary>
public enum CookerState
{
    Empty,
    Cooking,
    Ready
}
