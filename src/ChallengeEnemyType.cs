/// <summary>
/// The kind of unit a challenge wave spawns.
/// </summary>
public enum ChallengeEnemyType
{
    Soldier,
    SoldierShield,
    Mounted,
    Siege
}
