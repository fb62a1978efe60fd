/// <summary>
/// The heroes, numbered from 1; a hero's slot in heroeLvl is its number less one.
/// </summary>
public enum HeroeType
{
    None,
    Arcani,
    BarbarianCommander,
    // The General of the general gift (UIGeneralGift, hero slot 4).
    HeroGeneral = 5
}
