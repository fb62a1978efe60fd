/// <summary>
/// The kinds of unit a cohort is made of.
/// </summary>
public enum UnitType
{
    Melee,
    Spear,
    Ranged,
    Mounted,
    Siege
}
