/// <summary>
/// The part of a challenge enemy an arrow receiver stands for.
/// </summary>
public enum ChallengeEnemyPart
{
    Body,
    Head,
    Legs,
    Shield,
    CriticalHitpoint
}
