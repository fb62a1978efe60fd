/// <summary>
/// The screen the player is on.
/// </summary>
public enum WorldScreen
{
    Default,
    Home,
    Game,
    Map,
    Upgrade,
    UpgradeStarted,
    Attack,
    AttackStarted,
    Defend,
    DefendStarted
}
