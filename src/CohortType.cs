/// <summary>
/// A cohort's kind, as the soldier table's cohortType column numbers it.
/// </summary>
public enum CohortType
{
    Mixed,
    Ranged,
    Siege
}
