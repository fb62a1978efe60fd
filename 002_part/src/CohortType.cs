/// <summary>
/// How a cohort fights.
/// </summary>
public enum CohortType
{
    Mixed,
    Ranged,
    Siege
}
