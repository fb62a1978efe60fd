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

    // Store prices in gems: chests (Bronze, Silver, Gold, Gold x10), mercenaries; mercenaries also
    // need that percent of the map's cities. Free chest video cooldowns in seconds.
    public static int[] storePriceChest = { 20, 50, 120, 1000 };
    public static int[] storeChestVideoCD = { 3600, 14400, 43200, 86400 };
    public static int[] storePriceMercenary = { 100, 150, 200, 150, 200, 250, 300, 300, 350 };
    public static int[] storeRequirementMercenary = { 1, 3, 5, 8, 10, 12, 15, 18, 20 };
    // Hero prices in gems, by hero slot (as the heroes' purchasePrice in ConfigHeroesData).
    public static int[] storePriceHero = { 0, 200, 300, 400, 500, 600, 800 };

    // The rate prompt shows from this wave on.
    public static int rateMinWave = 6;

    // The world map. Cost index of each city's invasion, from city 1 on; gold bonus by bank level;
    // gems for defending a colony, by its stars; gold to raise a colony from each level (max 4).
    public static int[] colonyCostIndex_hardcoded = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 6, 6, 7, 7, 7, 7, 7, 7, 7, 7, 8, 8, 8, 8, 8, 8, 8, 8, 9, 9, 9, 9, 9, 9, 9 };
    public static float[] bankMultiplier = { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
    public static int[] colonyCrystalsReward = { 5, 10, 20, 40 };
    public static int[] colonyUpgradePrice = { 500, 1000, 2000, 4000 };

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

    // Damage of tower and catapult ammo: the base plus this much a level; each level of the general's
    // tower/catapult technology adds this share of it.
    public static int damageTowerAmmoSmallBase = 10;
    public static int damageTowerAmmoSmallPerLevel = 2;
    public static int damageTowerAmmoBigBase = 25;
    public static int damageTowerAmmoBigPerLevel = 5;
    public static int damageCatapultAmmoSmallBase = 30;
    public static int damageCatapultAmmoSmallPerLevel = 6;
    public static int damageCatapultAmmoBigBase = 80;
    public static int damageCatapultAmmoBigPerLevel = 15;
    public static float generalBaseTowerDamagePerLevel = 0.05f;
    public static float generalBaseCatapultDamagePerLevel = 0.05f;

    // Gems to reset the general's technologies, for each player level (up to 10).
    public static int generalResetCostPerLevel = 10;

    // Coins for each tier's level of each unit (rows follow CohortSubType from Melee), and the stats
    // of a unit's first tier at level 0 (rows follow CohortType) with the share each subtype takes
    // (rows follow CohortSubType).
    public static float[][] upgradeUnitPrice =
    {
        new float[] { 100, 400, 1200, 3000 },
        new float[] { 150, 500, 1500, 3500 },
        new float[] { 150, 500, 1500, 3500 },
        new float[] { 250, 800, 2000, 5000 },
        new float[] { 400, 1200, 3000, 8000 }
    };
    public static float[] unitsBaseHealth = { 100, 70, 300 };
    public static float[] unitsBaseAttack = { 10, 12, 40 };
    public static float[] unitsBaseDefence = { 8, 4, 20 };
    public static float[] unitsSubTypeShare = { 1f, 1f, 1.1f, 1f, 1.4f, 1f };
    // Each tier doubles the first tier's stats; each level in a tier adds this share.
    public static float unitsStatsPerTech = 0.1f;

    public static float GetUpgradeUnitPrice(CohortType cohortType, CohortSubType subType, int tier)
    {
        return upgradeUnitPrice[(int)subType - 1][tier];
    }

    public static float GetUnitsRomanHealth(CohortType cohortType, CohortSubType subType, int tier, int tech) { return UnitStat(unitsBaseHealth, cohortType, subType, tier, tech); }
    public static float GetUnitsRomanAttack(CohortType cohortType, CohortSubType subType, int tier, int tech) { return UnitStat(unitsBaseAttack, cohortType, subType, tier, tech); }
    public static float GetUnitsRomanDefence(CohortType cohortType, CohortSubType subType, int tier, int tech) { return UnitStat(unitsBaseDefence, cohortType, subType, tier, tech); }

    static float UnitStat(float[] baseStats, CohortType cohortType, CohortSubType subType, int tier, int tech)
    {
        return baseStats[(int)cohortType] * unitsSubTypeShare[(int)subType] * (1 + tier) * (1 + unitsStatsPerTech * tech);
    }

    public static string GetMercenaryName(int characterIndex)
    {
        return I2.Loc.ScriptLocalization.Get("MAP/invasion_unit_mercenary" + characterIndex);
    }
}
