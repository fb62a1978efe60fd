/// <summary>
/// A cohort's unit, as the soldier table's subType column numbers it; the battle sounds are indexed by it.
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
