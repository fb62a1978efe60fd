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

    // Highest level of the general's technologies, by group; experience the player needs for each level.
    public static int generalBaseMaxUpgrade = 10;
    public static int generalArmyMaxUpgrade = 5;
    public static int generalPowerMaxUpgrade = 3;
    public static int playerExperiencePointsPerLevel = 100;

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
