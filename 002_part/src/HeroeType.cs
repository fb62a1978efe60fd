/// <summary>
/// The heroes, numbered from 1; a hero's slot in heroeLvl is its number less one.
/// </summary>
public enum HeroeType
{
    None,
    Arcani,
    BarbarianCommander
}
