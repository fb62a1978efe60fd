/// <summary>
/// What an equipped card boosts; the first five are offensive, the rest defensive.
/// </summary>
public enum CardEffect
{
    None,
    HeroesDamage,
    MeleeDamage,
    JavalineDamage,
    SpearDamage,
    CavalryDamage,
    ArcherDamage,
    TowerDamage,
    CatapultDamage,
    SkillCooldown,
    ExtraWallLife
}
