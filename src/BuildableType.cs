/// <summary>
/// Scene gives Floor_Catcher to the one tile that carries a CatcherNet.
/// </summary>
public enum BuildableType
{
    Floor,
    Floor_Catcher,
    Wall,
    WallBalustrade,
    WallWithWindow,
    Stairs
}
