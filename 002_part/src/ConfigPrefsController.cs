/// <summary>
/// The game's balance and configuration values.
/// </summary>
public static class ConfigPrefsController
{
    public static float speedNormal = 1f;
    public static float speedFast = 2f;

    // Bonus in percent of each card effect (indexed by CardEffect - 1), by card grade.
    public static float[] cardsEffectIron = { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };
    public static float[] cardsEffectTin = { 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };
    public static float[] cardsEffectBronze = { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 };
    public static float[] cardsEffectSilver = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
    public static float[] cardsEffectGold = { 15, 15, 15, 15, 15, 15, 15, 15, 15, 15 };

    // Store prices in gems: chests (Iron, Bronze, Silver, Gold x10), mercenaries; mercenaries also
    // need that many cities of the empire. Free chest video cooldowns in seconds.
    public static int[] storePriceChest = { 20, 50, 120, 1000 };
    public static int[] storeChestVideoCD = { 3600, 14400, 43200, 86400 };
    public static int[] storePriceMercenary = { 100, 150, 200, 150, 200, 250, 300, 300, 350 };
    public static int[] storeRequirementMercenary = { 1, 3, 5, 8, 10, 12, 15, 18, 20 };

    // The world map. Cost index of each city's invasion, from city 1 on; gold bonus by bank level;
    // gems for defending a colony, by its stars; gold to raise a colony from each level (max 4).
    public static int[] colonyCostIndex_hardcoded = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 6, 6, 7, 7, 7, 7, 7, 7, 7, 7, 8, 8, 8, 8, 8, 8, 8, 8, 9, 9, 9, 9, 9, 9, 9 };
    public static float[] bankMultiplier = { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
    public static int[] colonyCrystalsReward = { 5, 10, 20, 40 };
    public static int[] colonyUpgradePrice = { 500, 1000, 2000, 4000 };

    public static string GetMercenaryName(int mercenaryIndex)
    {
        return I2.Loc.ScriptLocalization.Get("MAP/invasion_unit_mercenary" + mercenaryIndex);
    }

    public static int heroesMaxLevel = 10;
    public static int heroBaseUpgradePrice = 50;
    public static float heroStatsPerLevel = 0.1f;

    /// <summary>
    /// Gems to take a hero to its next level: the base price times its current level.
    /// </summary>
    public static int GetHeroPrice(int heroIndex)
    {
        return heroBaseUpgradePrice * UnityEngine.Mathf.Max(1, PlayerPrefsController.heroeLvl[heroIndex]);
    }

    // A hero's stat grows by heroStatsPerLevel of its base stat for each level above the first.
    public static float GetUnitsRomanHeroHealth(float baseHealth, int level) { return HeroStat(baseHealth, level); }
    public static float GetUnitsRomanHeroAttack(float baseAttack, int level) { return HeroStat(baseAttack, level); }
    public static float GetUnitsRomanHeroRangedAttack(float baseRangedAttack, int level) { return HeroStat(baseRangedAttack, level); }
    public static float GetUnitsRomanHeroDefence(float baseDefence, int level) { return HeroStat(baseDefence, level); }

    static float HeroStat(float baseStat, int level)
    {
        return baseStat * (1 + heroStatsPerLevel * UnityEngine.Mathf.Max(0, level - 1));
    }
}
