/// <summary>
/// The game's achievements; there is one, for hiding any item in a chest.
/// </summary>
public enum GameAchievment
{
    HideAnyItemInChest
}
