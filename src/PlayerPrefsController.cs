/*
 * Keeps the player's progress in PlayerPrefs and hands it to the rest of the game as static
 * members. Scalar values (gems, money, levels, the general's technologies, flags and dates) are
 * read and written straight to PlayerPrefs on each access, and the gem and money setters also
 * raise NotificationManager.ItemChanged. Lists and arrays live in static fields: Load fills them
 * once from comma-separated strings, and the Save methods write them back and, mostly, flush with
 * PlayerPrefs.Save. Callers change the arrays in place and must call the matching Save method;
 * otherwise the change is lost on the next Load. The static constructor runs Load, so the arrays
 * are filled before any member is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's saved state, kept in PlayerPrefs. Single values are read and written straight
/// through; the lists and arrays are loaded once and written back by their Save methods.
/// </summary>
public static class PlayerPrefsController
{
    public const string TUTORIAL_STEP_PREFIX = "tutorialStep_";
    /// <summary>
    /// These counts set the length Load pads each fixed array to, so code may index heroeLvl up to
    /// HERO_COUNT - 1, CitiesLevel up to CITY_COUNT - 1, and so on, even on a fresh save.
    /// </summary>
    public const int TUTORIAL_STEP_COUNT = 28;
    public const int HERO_COUNT = 7;
    public const int MERCENARY_COUNT = 9;
    public const int CITY_COUNT = 80;
    public const int CARD_SLOTS = 3;
    public const int MONTH_GIFT_DAYS = 30;
    public const int TOWER_SLOTS = 2;
    public const int CATAPULT_SLOTS = 2;
    public const int HERO_SLOTS = 2;
    public const int UNIT_TIERS = 4;

    public static bool isFastForward { get { return GetBool("isFastForward", false); } set { SetBool("isFastForward", value); } }
    public static bool isSfx { get { return GetBool("isSfx", true); } set { SetBool("isSfx", value); } }
    public static bool isMusic { get { return GetBool("isMusic", true); } set { SetBool("isMusic", value); } }

    public static int playerGems
    {
        get { return PlayerPrefs.GetInt("playerGems", 0); }
        // The value is written before the event is raised, so a listener that reads playerGems
        // sees the new amount; every += or -= through this property raises the event once.
        set
        {
            PlayerPrefs.SetInt("playerGems", value);
            NotificationManager.RaiseItemChanged(Items.Gem);
        }
    }

    public static float playerMoney
    {
        get { return PlayerPrefs.GetFloat("playerMoney", 0); }
        set
        {
            // Money is stored as a float, unlike gems, so fractional income builds up without
            // being rounded.
            PlayerPrefs.SetFloat("playerMoney", value);
            NotificationManager.RaiseItemChanged(Items.Coin);
        }
    }

    public static int playerWave { get { return PlayerPrefs.GetInt("playerWave", 0); } set { PlayerPrefs.SetInt("playerWave", value); } }
    public static float playerExp { get { return PlayerPrefs.GetFloat("playerExp", 0); } set { PlayerPrefs.SetFloat("playerExp", value); } }
    // Discount of the running offer, in percent.
    public static int offerRatio { get { return PlayerPrefs.GetInt("offerRatio", 0); } set { PlayerPrefs.SetInt("offerRatio", value); } }
    public static int playerLevel { get { return PlayerPrefs.GetInt("playerLevel", 0); } set { PlayerPrefs.SetInt("playerLevel", value); } }
    public static int WallLvl { get { return PlayerPrefs.GetInt("WallLvl", 0); } set { PlayerPrefs.SetInt("WallLvl", value); } }
    public static int ArchersLvl { get { return PlayerPrefs.GetInt("ArchersLvl", 0); } set { PlayerPrefs.SetInt("ArchersLvl", value); } }

    // Towers, catapults and their ammo start at level 1 (their prices are indexed by level - 1).
    public static int TowerLvl { get { return PlayerPrefs.GetInt("TowerLvl", 1); } set { PlayerPrefs.SetInt("TowerLvl", value); } }
    public static int CatapultLvl { get { return PlayerPrefs.GetInt("CatapultLvl", 1); } set { PlayerPrefs.SetInt("CatapultLvl", value); } }
    public static int TowerAmmoBigLvl { get { return PlayerPrefs.GetInt("TowerAmmoBigLvl", 1); } set { PlayerPrefs.SetInt("TowerAmmoBigLvl", value); } }
    public static int TowerAmmoSmallLvl { get { return PlayerPrefs.GetInt("TowerAmmoSmallLvl", 1); } set { PlayerPrefs.SetInt("TowerAmmoSmallLvl", value); } }
    public static int CatapultAmmoBigLvl { get { return PlayerPrefs.GetInt("CatapultAmmoBigLvl", 1); } set { PlayerPrefs.SetInt("CatapultAmmoBigLvl", value); } }
    public static int CatapultAmmoSmallLvl { get { return PlayerPrefs.GetInt("CatapultAmmoSmallLvl", 1); } set { PlayerPrefs.SetInt("CatapultAmmoSmallLvl", value); } }

    // The general's technologies, one level per point spent.
    public static readonly string[] GeneralTechKeys =
    {
        "GeneralTechBase_TowerDamage",
        "GeneralTechBase_CatapultDamage",
        "GeneralTechBase_WallHp",
        "GeneralTechBase_ArchersDamage",
        "GeneralTechBase_ArchersRange",
        "GeneralTechBase_IncomeColony",
        "GeneralTechBase_IncomeKill",
        "GeneralTechBase_ExperienceKill",
        "GeneralTechArmy_MeleeDamage",
        "GeneralTechArmy_RangedDamage",
        "GeneralTechArmy_SiegeDamage",
        "GeneralTechArmy_SiegeHealth",
        "GeneralTechArmy_SpawnCooldown",
        "GeneralTechArmy_HeroHealth",
        "GeneralTechArmy_HeroDamage",
        "GeneralTechArmy_MercenaryCost",
        "GeneralTechPowers_WarCry",
        "GeneralTechPowers_CatapultsShower",
        "GeneralTechPowers_ArchersShower",
    };
    public static int GeneralTechBase_TowerDamage { get { return PlayerPrefs.GetInt("GeneralTechBase_TowerDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_TowerDamage", value); } }
    public static int GeneralTechBase_CatapultDamage { get { return PlayerPrefs.GetInt("GeneralTechBase_CatapultDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_CatapultDamage", value); } }
    public static int GeneralTechBase_WallHp { get { return PlayerPrefs.GetInt("GeneralTechBase_WallHp", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_WallHp", value); } }
    public static int GeneralTechBase_ArchersDamage { get { return PlayerPrefs.GetInt("GeneralTechBase_ArchersDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_ArchersDamage", value); } }
    public static int GeneralTechBase_ArchersRange { get { return PlayerPrefs.GetInt("GeneralTechBase_ArchersRange", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_ArchersRange", value); } }
    public static int GeneralTechBase_IncomeColony { get { return PlayerPrefs.GetInt("GeneralTechBase_IncomeColony", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_IncomeColony", value); } }
    public static int GeneralTechBase_IncomeKill { get { return PlayerPrefs.GetInt("GeneralTechBase_IncomeKill", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_IncomeKill", value); } }
    public static int GeneralTechBase_ExperienceKill { get { return PlayerPrefs.GetInt("GeneralTechBase_ExperienceKill", 0); } set { PlayerPrefs.SetInt("GeneralTechBase_ExperienceKill", value); } }
    public static int GeneralTechArmy_MeleeDamage { get { return PlayerPrefs.GetInt("GeneralTechArmy_MeleeDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_MeleeDamage", value); } }
    public static int GeneralTechArmy_RangedDamage { get { return PlayerPrefs.GetInt("GeneralTechArmy_RangedDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_RangedDamage", value); } }
    public static int GeneralTechArmy_SiegeDamage { get { return PlayerPrefs.GetInt("GeneralTechArmy_SiegeDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_SiegeDamage", value); } }
    public static int GeneralTechArmy_SiegeHealth { get { return PlayerPrefs.GetInt("GeneralTechArmy_SiegeHealth", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_SiegeHealth", value); } }
    public static int GeneralTechArmy_SpawnCooldown { get { return PlayerPrefs.GetInt("GeneralTechArmy_SpawnCooldown", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_SpawnCooldown", value); } }
    public static int GeneralTechArmy_HeroHealth { get { return PlayerPrefs.GetInt("GeneralTechArmy_HeroHealth", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_HeroHealth", value); } }
    public static int GeneralTechArmy_HeroDamage { get { return PlayerPrefs.GetInt("GeneralTechArmy_HeroDamage", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_HeroDamage", value); } }
    public static int GeneralTechArmy_MercenaryCost { get { return PlayerPrefs.GetInt("GeneralTechArmy_MercenaryCost", 0); } set { PlayerPrefs.SetInt("GeneralTechArmy_MercenaryCost", value); } }
    public static int GeneralTechPowers_WarCry { get { return PlayerPrefs.GetInt("GeneralTechPowers_WarCry", 0); } set { PlayerPrefs.SetInt("GeneralTechPowers_WarCry", value); } }
    public static int GeneralTechPowers_CatapultsShower { get { return PlayerPrefs.GetInt("GeneralTechPowers_CatapultsShower", 0); } set { PlayerPrefs.SetInt("GeneralTechPowers_CatapultsShower", value); } }
    public static int GeneralTechPowers_ArchersShower { get { return PlayerPrefs.GetInt("GeneralTechPowers_ArchersShower", 0); } set { PlayerPrefs.SetInt("GeneralTechPowers_ArchersShower", value); } }
    public static int playerExpPoints { get { return PlayerPrefs.GetInt("playerExpPoints", 0); } set { PlayerPrefs.SetInt("playerExpPoints", value); } }

    public static bool CardTutorialCompleted { get { return GetBool("CardTutorialCompleted", false); } set { SetBool("CardTutorialCompleted", value); } }
    public static bool GemGiftBought { get { return GetBool("GemGiftBought", false); } set { SetBool("GemGiftBought", value); } }
    public static bool NewGiftBought { get { return GetBool("NewGiftBought", false); } set { SetBool("NewGiftBought", value); } }
    public static string GemGiftShowPrevDate { get { return PlayerPrefs.GetString("GemGiftShowPrevDate", ""); } set { PlayerPrefs.SetString("GemGiftShowPrevDate", value); } }
    public static string MonthGiftCollectPrevDate { get { return PlayerPrefs.GetString("MonthGiftCollectPrevDate", ""); } set { PlayerPrefs.SetString("MonthGiftCollectPrevDate", value); } }

    /// <summary>
    /// Buying the month gift starts its days from today; it counts as bought while it has days left.
    /// </summary>
    public static bool MonthGiftBought
    {
        // Only the remaining days count, so a gift bought 30 or more days ago reads as not bought
        // even though its stored flag is still 1.
        get { return MonthGiftLeftDays > 0; }
        set
        {
            SetBool("MonthGiftBought", value);
            if (value)
            {
                // The buy date is stored as text; MonthGiftLeftDays parses it back.
                PlayerPrefs.SetString("MonthGiftBuyDate", TimeManager.GetLocalTimeFormat());
            }
        }
    }

    public static int MonthGiftLeftDays
    {
        get
        {
            // Checking the flag first means the buy date is only parsed once a purchase has been
            // recorded.
            if (!GetBool("MonthGiftBought", false))
            {
                return 0;
            }
            DateTime bought = DateTime.ParseExact(PlayerPrefs.GetString("MonthGiftBuyDate"), "yyyy-MM-dd", null);
            // Whole calendar days since purchase are subtracted from 30: bought 3 days ago gives
            // 30 - 3 = 27; bought 35 days ago gives -5, clamped to 0.
            return Mathf.Max(0, MONTH_GIFT_DAYS - (DateTime.Now.Date - bought).Days);
        }
    }

    /// <summary>
    /// True while the bought month gift has days left and has not been collected today.
    /// </summary>
    public static bool MonthGiftCollectToday()
    {
        // The last collect date is compared as text with today's formatted date, so collecting
        // sets MonthGiftCollectPrevDate to today and this turns false until the date string
        // changes.
        return MonthGiftLeftDays > 0 && MonthGiftCollectPrevDate != TimeManager.GetLocalTimeFormat();
    }

    /// <summary>
    /// Which tutorial steps are done, read from the "tutorialStep_N" keys.
    /// </summary>
    public static bool[] tutorialSteps
    {
        get
        {
            // A new array is built on each read, so writing into it saves nothing; steps are
            // stored through their own "tutorialStep_N" keys (for example "tutorialStep_3" for
            // index 3), where 1 means done.
            bool[] steps = new bool[TUTORIAL_STEP_COUNT];
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i] = PlayerPrefs.GetInt(TUTORIAL_STEP_PREFIX + i, 0) == 1;
            }
            return steps;
        }
    }

    public static List<CardEffect> cardEffectArray;
    public static List<CardGrade> cardGradeArray;

    // The equipped cards last for one battle and are not saved.
    public static CardEffect[] cardEffectActivated;
    public static CardGrade[] cardGradeActivated;

    // The game ships for Android, where interstitials are shown through the SDK.
    public static AdModel gameAdModel = AdModel.Android;

    public static int[] heroeLvl;
    public static HeroeType[] heroeSelected;
    public static TowerAmmoType[] TowerAmmo;
    public static CatapultAmmoType[] CatapultAmmo;

    // Levels bought in each tier of each unit (3 a tier).
    public static int[] UnitsTechMelee;
    public static int[] UnitsTechSpear;
    public static int[] UnitsTechRanged;
    public static int[] UnitsTechMounted;
    public static int[] UnitsTechSiege;
    public static bool[] UnitsTechMercenary;
    public static bool[] CitiesConquered;
    // Each city's colony level (0-4) and defence stars, by city index.
    public static int[] CitiesLevel;
    public static int[] CitiesStars;

    static PlayerPrefsController()
    {
        // Runs on first use of any member of the class, so callers never see null arrays before
        // the engine's own Load.
        Load();
    }

    public static void SaveCards()
    {
        // Enum values are saved as their integer values, and Load casts them back, so renumbering
        // CardEffect or CardGrade changes what old saves load as.
        SaveList("cardEffectArray", cardEffectArray.Select(v => (int)v));
        SaveList("cardGradeArray", cardGradeArray.Select(v => (int)v));
    }

    public static void SaveJustCharacters()
    {
        SaveList("heroeLvl", heroeLvl);
        // Booleans are saved as 1 or 0, the same encoding Load reads back with v == 1.
        SaveList("UnitsTechMercenary", UnitsTechMercenary.Select(v => v ? 1 : 0));
    }

    /// <summary>
    /// Saves what was bought for the base: the ammo in each slot, the heroes in the slots and their levels.
    /// </summary>
    public static void SaveBoughtBuilding()
    {
        SaveList("TowerAmmo", TowerAmmo.Select(v => (int)v));
        SaveList("CatapultAmmo", CatapultAmmo.Select(v => (int)v));
        SaveList("heroeSelected", heroeSelected.Select(v => (int)v));
        // Hero levels and mercenaries are written here too, so a single flush covers all of them.
        SaveJustCharacters();
        PlayerPrefs.Save();
    }

    public static void SaveBoughtUnitTech()
    {
        SaveList("UnitsTechMelee", UnitsTechMelee);
        SaveList("UnitsTechSpear", UnitsTechSpear);
        SaveList("UnitsTechRanged", UnitsTechRanged);
        SaveList("UnitsTechMounted", UnitsTechMounted);
        SaveList("UnitsTechSiege", UnitsTechSiege);
        PlayerPrefs.Save();
    }

    public static bool CheckHeroSelected(HeroeType heroType)
    {
        // Contains compares HeroeType values, so a hero counts as selected in any of the
        // HERO_SLOTS slots.
        return heroeSelected.Contains(heroType);
    }

    /// <summary>
    /// Takes the price in gems and gives back the points spent on the general's technologies.
    /// </summary>
    public static void ResetXP(int priceForReset)
    {
        // Goes through the playerGems setter, so the gem change is written and announced before
        // the points come back.
        playerGems -= priceForReset;
        foreach (string key in GeneralTechKeys)
        {
            // Each technology's level is added back as points and the key is zeroed: levels 2, 0
            // and 3 return 5 points. The loop covers only the keys in GeneralTechKeys.
            playerExpPoints += PlayerPrefs.GetInt(key, 0);
            PlayerPrefs.SetInt(key, 0);
        }
        PlayerPrefs.Save();
    }

    public static void SaveLevelUp(int levels)
    {
        playerLevel += levels;
        PlayerPrefs.Save();
    }

    public static void SaveBoughtGeneralTech()
    {
        // The technology properties already write on each set, so only the flush to storage is
        // left.
        PlayerPrefs.Save();
    }

    public static void SaveCitiesConquered()
    {
        SaveList("CitiesConquered", CitiesConquered.Select(v => v ? 1 : 0));
        SaveList("CitiesLevel", CitiesLevel);
        SaveList("CitiesStars", CitiesStars);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The general's technologies take effect: the base is set up again with them.
    /// </summary>
    public static void UpdateSkills()
    {
        UpgradesController upgrades = StationInjector.the.InjectInstance<UpgradesController>();
        if (upgrades != null)
        {
            // When no UpgradesController is registered, nothing is rebuilt; the new levels still
            // apply the next time the base is set up.
            upgrades.SetInitialStructure();
        }
    }

    /// <summary>
    /// The saved progress the cloud save keeps: one "key=value" line per saved value.
    /// </summary>
    public static string CloudSaveWrite()
    {
        // playerMoney is written with the invariant culture so the decimal separator is always a
        // dot, whatever the device's locale.
        var lines = new List<string>
        {
            "playerGems=" + playerGems,
            "playerMoney=" + playerMoney.ToString(System.Globalization.CultureInfo.InvariantCulture),
            "playerWave=" + playerWave, "playerLevel=" + playerLevel, "playerExpPoints=" + playerExpPoints,
            "WallLvl=" + WallLvl, "ArchersLvl=" + ArchersLvl
        };
        foreach (string key in GeneralTechKeys)
        {
            lines.Add(key + "=" + PlayerPrefs.GetInt(key, 0));
        }
        // These entries copy the stored comma strings as they are, so they hold what the last
        // SaveList wrote, not unsaved in-memory changes; an unsaved key gives "key=".
        foreach (string key in new[] { "cardEffectArray", "cardGradeArray", "heroeLvl", "heroeSelected", "UnitsTechMercenary", "CitiesConquered", "CitiesLevel", "CitiesStars" })
        {
            lines.Add(key + "=" + PlayerPrefs.GetString(key, ""));
        }
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Writes everything and flushes it to storage.
    /// </summary>
    public static void CheckpointSave()
    {
        // SaveCards flushes nothing itself; the PlayerPrefs.Save inside the later calls writes its
        // strings out as well.
        SaveCards();
        SaveBoughtBuilding();
        SaveBoughtUnitTech();
        SaveCitiesConquered();
    }

    /// <summary>
    /// The percent of the map's cities the player holds.
    /// </summary>
    public static int GetEmpireCompleted()
    {
        // Multiplying before the integer division keeps precision: 13 cities give 1300 / 80 = 16
        // percent, and 80 cities give 100.
        return CitiesConquered.Count(conquered => conquered) * 100 / CITY_COUNT;
    }

    public static long GetChestVideoCdEndTime(int chestIndex)
    {
        // The end time is kept as a string because PlayerPrefs has no long type; a chest with no
        // saved time reads as 0.
        return long.Parse(PlayerPrefs.GetString("ChestVideoCdEndTime" + chestIndex, "0"));
    }

    public static void SetChestVideoCdEndTime(int chestIndex, long endTime)
    {
        PlayerPrefs.SetString("ChestVideoCdEndTime" + chestIndex, endTime.ToString());
    }

    /// <summary>
    /// True on the first call of each local day (the daily login); the day is saved, and the
    /// day-based packs (General on the map, Gem on a later lack of gems, New after wave 5) may show again.
    /// </summary>
    public static bool IsNextDay()
    {
        string today = TimeManager.GetLocalTimeFormat();
        // Day boundaries follow the formatted local date, so repeated calls on the same day return
        // false and change nothing.
        if (PlayerPrefs.GetString("LastLoginDate", "") == today)
        {
            return false;
        }
        PlayerPrefs.SetString("LastLoginDate", today);
        // Zeroing these flags makes each day-based pack available again for the new day.
        PlayerPrefs.SetInt("HeroPackageNextDay", 0);
        PlayerPrefs.SetInt("DiamondPackageNextDay", 0);
        PlayerPrefs.SetInt("NewPlayerPackageNextDay", 0);
        return true;
    }

    /// <summary>
    /// Loads the lists and arrays from PlayerPrefs; the engine does it again when the game starts.
    /// </summary>
    public static void Load()
    {
        cardEffectArray = LoadList("cardEffectArray", v => (CardEffect)v);
        cardGradeArray = LoadList("cardGradeArray", v => (CardGrade)v);
        // The activated cards are made fresh on each Load, so every slot starts at the enum's zero
        // value.
        cardEffectActivated = new CardEffect[CARD_SLOTS];
        cardGradeActivated = new CardGrade[CARD_SLOTS];
        // The cards use no length, so they load at their saved size; the arrays are padded to
        // their fixed counts and stay longer if more was saved.
        heroeLvl = LoadList("heroeLvl", v => v, HERO_COUNT).ToArray();
        UnitsTechMercenary = LoadList("UnitsTechMercenary", v => v == 1, MERCENARY_COUNT).ToArray();
        CitiesConquered = LoadList("CitiesConquered", v => v == 1, CITY_COUNT).ToArray();
        heroeSelected = LoadList("heroeSelected", v => (HeroeType)v, HERO_SLOTS).ToArray();
        TowerAmmo = LoadList("TowerAmmo", v => (TowerAmmoType)v, TOWER_SLOTS).ToArray();
        CatapultAmmo = LoadList("CatapultAmmo", v => (CatapultAmmoType)v, CATAPULT_SLOTS).ToArray();
        UnitsTechMelee = LoadList("UnitsTechMelee", v => v, UNIT_TIERS).ToArray();
        UnitsTechSpear = LoadList("UnitsTechSpear", v => v, UNIT_TIERS).ToArray();
        UnitsTechRanged = LoadList("UnitsTechRanged", v => v, UNIT_TIERS).ToArray();
        UnitsTechMounted = LoadList("UnitsTechMounted", v => v, UNIT_TIERS).ToArray();
        UnitsTechSiege = LoadList("UnitsTechSiege", v => v, UNIT_TIERS).ToArray();
        CitiesLevel = LoadList("CitiesLevel", v => v, CITY_COUNT).ToArray();
        CitiesStars = LoadList("CitiesStars", v => v, CITY_COUNT).ToArray();
    }

    /// <summary>
    /// Only a stored 1 reads as true; any other stored integer reads as false.
    /// </summary>
    static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
    static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    // Saved as comma-separated integers; a fixed-length array is padded with zeros.
    static List<T> LoadList<T>(string key, Func<int, T> convert, int length = 0)
    {
        // An empty or missing key yields an empty list because empty entries are dropped; "3,,5"
        // gives [3, 5]. int.Parse throws FormatException on a non-numeric entry.
        List<int> values = PlayerPrefs.GetString(key, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        // Pads with zeros up to length: a saved "2,1" with length 4 becomes [2, 1, 0, 0]; lists
        // already at least that long are kept whole.
        while (values.Count < length)
        {
            values.Add(0);
        }
        return values.Select(convert).ToList();
    }

    static void SaveList(string key, IEnumerable<int> values)
    {
        // An empty sequence is stored as an empty string, which LoadList reads back as an empty
        // list padded with zeros.
        PlayerPrefs.SetString(key, string.Join(",", values));
    }
}
