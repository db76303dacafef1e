public class MapSystem
{
    /// <summary>
    /// Set by CoreGameplay once every system is initialised; PlayerSystem does nothing before it.
    /// </summary>
    public static bool bMapReady;
}
