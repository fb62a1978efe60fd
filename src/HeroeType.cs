/// <summary>
/// The heroes, numbered from 1; a hero's slot in heroeLvl is its number less one (the store's hero
/// window describes slot 2 as Arcani and slot 3 as the Barbarian Commander).
/// </summary>
public enum HeroeType
{
    None,
    Arcani = 3,
    BarbarianCommander = 4,
    // The General of the general gift (UIGeneralGift, hero slot 4).
    HeroGeneral = 5
}
