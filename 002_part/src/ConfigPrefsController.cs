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

    // Tavern: wall levels that open the tavern and move the bartender, daily missions per weekly
    // (the last one pays a hero), weeklies, gems per daily by weekly tier, archer challenge lives.
    public static int[] tavernWallUnlockCondition = { 3, 10, 20 };
    public static int maxAmountOfDailies = 7;
    public static int maxAmountOfWeeklies = 3;
    public static int[] dailiesGemBaseReward = { 10, 15, 20, 25, 30, 40, 50 };
    public static int dailiesGemMinModifier = 5;
    public static int dailiesGemMaxModifier = 10;
    public static int challengeLives = 3;

    // Barbarian waves on the base: units of each cohort (0 melee, 1 ranged, 2 mounted) and the gold
    // each unit pays, growing with the wave.
    public static int[] barbarianUnitsBase = { 6, 3, 1 };
    public static float[] barbarianUnitsPerWave = { 1f, 0.5f, 0.25f };
    public static float barbarianIncomeBase = 10f;
    public static float barbarianIncomePerWave = 1.5f;

    public static int GetUnitsBarbarianAmount(int wave, int cohort)
    {
        return barbarianUnitsBase[cohort] + UnityEngine.Mathf.FloorToInt(barbarianUnitsPerWave[cohort] * wave);
    }

    public static float GetWaveBarbarianIncomeMoney(int wave, int unitAmount)
    {
        return unitAmount * (barbarianIncomeBase + barbarianIncomePerWave * wave);
    }

    /// <summary>
    /// A mercenary's name in the player's language.
    /// </summary>
    public static string GetMercenaryName(int characterIndex)
    {
        return I2.Loc.ScriptLocalization.Get("MAP/invasion_unit_mercenary" + characterIndex);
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
