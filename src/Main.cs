public class Main
{
    /// <summary>
    /// 0 easy, 1 normal, 2 hard.
    /// </summary>
    public static int Difficulty = 1;

    /// <summary>
    /// Scales the wait between debris waves: harder games wait longer.
    /// </summary>
    public static float GetDifficulityInterpreted()
    {
        return 0.75f + Difficulty * 0.25f;
    }
}
