/// <summary>
/// The kind of soldier within a cohort; the battle sounds are indexed by it.
/// </summary>
public enum CohortSubType
{
    None,
    Melee,
    Spear,
    Javaline,
    Mounted,
    Siege
}
