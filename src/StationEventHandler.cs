/// <summary>
/// The game's events that daily challenge conditions listen to.
/// </summary>
public class StationEventHandler
{
    /// <summary>
    /// Static, so each signal is one instance shared game-wide; a callback added stays until
    /// removed.
    /// </summary>
    public static StationSignal onConquerCity = new StationSignal();
    public static StationSignal onEnemyKill = new StationSignal();
    /// <summary>
    /// The only signal here carrying a value, the amount of money gained.
    /// </summary>
    public static StationTypedSignal<float> onMoneyGained = new StationTypedSignal<float>();
    public static StationSignal onColonyUpgrade = new StationSignal();
    public static StationSignal onUpgradeWallArcher = new StationSignal();
    public static StationSignal onUpgradeWall = new StationSignal();
    public static StationSignal onWaveWon = new StationSignal();
}
