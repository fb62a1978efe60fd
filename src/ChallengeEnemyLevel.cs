/// <summary>
/// The level of a challenge unit: its data comes from the Basic or Advanced folder.
/// </summary>
public enum ChallengeEnemyLevel
{
    Basic,
    Advanced
}
