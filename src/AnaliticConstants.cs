/*
 * Holds the event names, parameter keys and parameter values used for analytics, buckets currency
 * amounts into range labels, and sends spend and video-ad events. Each send helper resolves
 * StationEngineFirebase from StationInjector on first use and caches it in a static field shared
 * by all helpers. Each helper then passes two parallel arrays whose keys and values must line up
 * by position. The current wave always goes with the currentWave key, read from
 * PlayerPrefsController.playerWave at send time. Every member is static or const, so no instance
 * of the component is needed.
 */
using UnityEngine;

public class AnaliticConstants : MonoBehaviour
{
    /// <summary>
    /// Filled by the first send helper call and reused afterwards; it stays null until then.
    /// </summary>
    private static StationEngineFirebase stationEngineFirebase;

    public const string minigameRagequitKey = "minigameRagequitKey";

    /// <summary>
    /// Event names; the string value, not the constant name, is what gets passed when events are
    /// sent, so editing a value changes the event name passed on.
    /// </summary>
    public const string gamedataReset = "gamedataReset";
    public const string firstLoadingComplete = "firstLoadingComplete";
    public const string gdprRequest = "gdprRequest";
    public const string gdprAccepted = "gdprAccepted";
    public const string gameStarted = "gameStarted";
    public const string tutorialAnomalyDetected = "tutorialAnomalyDetected";
    public const string saveAnomalyDetected = "saveAnomalyDetected";
    public const string timeFallbackServerSuccess = "timeFallbackServerSuccess";

    /// <summary>
    /// Currency and progression events; spentSoft and spentHard are the event names sent by
    /// SendSpendSoftAnalitic and SendSpendHardAnalitic.
    /// </summary>
    public const string earnSoft = "earnSoft";
    public const string earnHard = "earnHard";
    public const string spentSoft = "spentSoft";
    public const string spentHard = "spentHard";
    public const string Purchase = "Purchase";
    public const string levelUp = "levelUp";
    public const string spentPoint = "spentPoint";

    /// <summary>
    /// Wave, conquest and defense outcomes each come as a started, failed and completed trio.
    /// </summary>
    public const string waveStarted = "waveStarted";
    public const string waveFailed = "waveFailed";
    public const string waveCompleted = "waveCompleted";

    public const string conquerStarted = "conquerStarted";
    public const string conquerFailed = "conquerFailed";
    public const string conquerCompleted = "conquerCompleted";

    public const string defenseStarted = "defenseStarted";
    public const string defenseFail = "defenseFail";
    public const string defenseCompleted = "defenseCompleted";

    public const string questStarted = "questStarted";
    public const string questCompleted = "questCompleted";

    /// <summary>
    /// Minigame lifecycle events, alongside minigameRagequitKey declared above.
    /// </summary>
    public const string minigameRestart = "minigameRestart";
    public const string miniGameStarted = "miniGameStarted";
    public const string minigameQuit = "minigameQuit";
    public const string miniGameFail = "miniGameFail";
    public const string miniGameCompleted = "miniGameCompleted";

    /// <summary>
    /// watchVideoAds is the event name sent by SendVideoAdAnalitic.
    /// </summary>
    public const string claimReward = "claimReward";
    public const string purchaseHero = "purchaseHero";
    public const string upgradeHero = "upgradeHero";
    public const string hireMercenary = "hireMercenary";
    public const string upgradeBank = "upgradeBank";
    public const string buyChest = "buyChest";
    public const string watchVideoAds = "watchVideoAds";
    public const string shareWave = "shareWave";
    public const string upgradeCard = "upgradeCard";
    public const string gainCard = "gainCard";
    public const string consumeCard = "consumeCard";
    public const string displayVideoAds = "displayVideoAds";

    public const string displayOffer = "displayOffer";
    public const string openOffer = "openOffer";

    public const string wavesPrefix = "waves";
    public const string firstPlayArcherPrefix = "firstPlayArcherLevel";

    /// <summary>
    /// Parameter keys; currentWave, amountRangeSoft and amountRangeHard are the keys the send
    /// helpers pair with the wave number and a range label.
    /// </summary>
    public const string isVipUser = "isVipUser";
    public const string currentWave = "currentWave";
    public const string lastWave = "lastWave";
    public const string playerSoft = "playerSoft";
    public const string playerHard = "playerHard";
    public const string amountRangeSoft = "amountRangeSoft";
    public const string amountRangeHard = "amountRangeHard";
    /// <summary>
    /// Each source key below is followed by its value constants; values such as "Waves" and "Bank"
    /// repeat under different keys, so only the key tells them apart.
    /// </summary>
    public const string hardEarnSource = "hardEarnSource";
    public const string hardEarnSourceIAP = "IAP";
    public const string hardEarnSourceWaves = "Waves";
    public const string hardEarnSourceDailyQuest = "Daily Quest";
    public const string hardEarnSourceColonyDefence = "Defending Colony";

    /// <summary>
    /// hardSpendSource is the first key sent by SendSpendHardAnalitic, paired with its hardSource
    /// argument.
    /// </summary>
    public const string hardSpendSource = "hardSpendSource";
    public const string hardSpendSourceBuyHero = "Buy Hero";
    public const string hardSpendSourceBuyMercenary = "Buy Mercenary";
    public const string hardSpendSourceUpgradeHero = "Upgrade Hero";
    public const string hardSpendSourceUpgradeBank = "Upgrade Bank";
    public const string hardSpendSourceResetHabilities = "Reset Habilities";
    public const string hardSpendSourceBuyChests = "Buy Chests";

    public const string softEarnSource = "softEarnSource";
    public const string softEarnSourceColony = "Colony Income";
    public const string softEarnSourceWaves = "Waves";
    public const string softEarnSourceVideoad = "Watch Videoad";
    public const string softEarnSourceRate = "Rate";
    public const string softEarnSourceBank = "Bank";

    /// <summary>
    /// softSpendSource is the first key sent by SendSpendSoftAnalitic; any string is accepted as
    /// softSource, and these constants supply the values.
    /// </summary>
    public const string softSpendSource = "softSpendSource";
    public const string softSpendSourceBuyWalls = "Upgrade Walls";
    public const string softSpendSourceBuyArchers = "Upgrade Archers";
    public const string softSpendSourceBuyTowers = "Upgrade Towers";
    public const string softSpendSourceBuyCatapults = "Upgrade Catapults";
    public const string softSpendSourceBuyTowerBig = "Upgrade Tower Ammo Big";
    public const string softSpendSourceBuyTowerSmall = "Upgrade Tower Ammo Small";
    public const string softSpendSourceBuyCatapultBig = "Upgrade Catapult Ammo Big";
    public const string softSpendSourceBuyCatapultSmall = "Upgrade Cataupt Ammo Small";
    public const string softSpendSourceBuyMeleeSoldier = "Upgrarde Melee Soldier";
    public const string softSpendSourceBuyLancers = "Upgrade Lancer";
    public const string softSpendSourceBuyRangedSoldier = "Upgrade Ranged Soldier";
    public const string softSpendSourceBuyCavalry = "Upgrade Cavalry";
    public const string softSpendSourceBuySiege = "Upgrade Siege";
    public const string softSpendSourceInvade = "Invade";
    public const string softSpendSourceUpgradeColony = "Upgrade Colony";

    /// <summary>
    /// Further parameter keys for purchase, progression, hero, bank, chest and card events.
    /// </summary>
    public const string iapID = "iapID";
    public const string iapPrice = "iapPrice";
    public const string playerLevel = "playerLevel";
    public const string colonyNumber = "colonyNumber";
    public const string conqueredCities = "conqueredCities";
    public const string difficulty = "difficulty";
    public const string questNumber = "questNumber";
    public const string lastQuestNumber = "lastQuestNumber";
    public const string mercenaryName = "mercenaryName";
    public const string heroName = "heroName";
    public const string heroLevel = "heroLevel";
    public const string bankLevel = "bankLevel";
    public const string chestName = "chestName";
    /// <summary>
    /// watchVideoSource is the first key SendVideoAdAnalitic sends, paired with its videoSource
    /// argument.
    /// </summary>
    public const string watchVideoSource = "watchVideoSource";
    public const string watchVideoSourceBank = "Bank";
    public const string watchVideoSourceWaves = "Waves";
    public const string watchVideoSourceLoosing = "Loosing";
    public const string cardName = "cardName";

    public const string displayVideoSource = "displayVideoSource";
    public const string displayVideoSourceBank = "Bank";
    public const string displayVideoSourceWaves = "Waves";
    public const string displayVideoSourceLoosing = "Loosing";

    public const string currentScreen = "currentScreen";
    public const string abilityName = "abilityName";
    public const string abilityCost = "abilityCost";
    public const string powerWarcry = "Warcry";
    public const string powerArcherShower = "ArcherShower";
    public const string powerCatapultShower = "CatapultShower";

    /// <summary>
    /// Nine display names; readonly stops the array from being replaced, but its elements can still
    /// be assigned.
    /// </summary>
    public static readonly string[] analiticMercenaryNames = {"Italian Skirmisher", "Italian Swordsman", "Italian Cavalry", "Gaulish Spearman", "Gaulish Axeman", "Iberian Skirmisher", "Iberian Cavalry", "Carthag. Spearman", "Carthag. Swordsman"};
    /// <summary>
    /// Buckets a soft-currency amount. Each test above 50 is strict, so an exact boundary lands in
    /// the lower bucket: 250000 gives "100000-250000" and 5000 gives "50-5000". Only the lowest
    /// tier includes its bound, so 50 gives "50-5000", while 49.9, any negative amount and NaN fall
    /// through to "&lt; 50".
    /// </summary>
    public static string GetRangeSoft(float value)
    {
        if (value > 500000)
            return ">500000";
        if (value > 250000)
            return "250000-500000";
        if (value > 100000)
            return "100000-250000";
        if (value > 50000)
            return "50000-100000";
        if (value > 25000)
            return "25000-50000";
        if (value > 5000)
            return "5000-25000";
        if (value >= 50)
            return "50-5000";
        return "< 50";
    }
    /// <summary>
    /// Same ladder for hard currency: 500 gives "250-500", 10 and 5 both give "5-10", and 4 gives
    /// "&lt; 5". The int passed by SendSpendHardAnalitic converts to float implicitly.
    /// </summary>
    public static string GetRangeHard(float value)
    {
        if (value > 500)
            return ">500";
        if (value > 250)
            return "250-500";
        if (value > 100)
            return "100-250";
        if (value > 50)
            return "50-100";
        if (value > 25)
            return "25-50";
        if (value > 10)
            return "10-25";
        if (value >= 5)
            return "5-10";
        return "< 5";
    }
    /// <summary>
    /// Each screen and its Started variant share one label; any other WorldScreen value gives
    /// "Unknown".
    /// </summary>
    public static string GetScreenName(WorldScreen worldScreen)
    {
        switch (worldScreen)
        {
            case WorldScreen.Upgrade:
            case WorldScreen.UpgradeStarted:
                return "Main Screen";
            case WorldScreen.Attack:
            case WorldScreen.AttackStarted:
                return "Invation";
            case WorldScreen.Defend:
            case WorldScreen.DefendStarted:
                return "Rebellion";
            default:
                return "Unknown";
        }
    }
    /// <summary>
    /// Resolves the Firebase station on the first call, then sends spentSoft with three key/value
    /// pairs in matching order: source, current wave and the range label of value. Reordering one
    /// array without the other mismatches keys and values.
    /// </summary>
    public static void SendSpendSoftAnalitic(string softSource, float value)
    {
        if (stationEngineFirebase == null)
            stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        stationEngineFirebase.SendCustomAnalitic(spentSoft, new string[] {softSpendSource, currentWave, amountRangeSoft}, new string[] {softSource, PlayerPrefsController.playerWave.ToString(), GetRangeSoft(value)});
    }
    /// <summary>
    /// Same pattern as the soft helper, using the hard-currency keys and GetRangeHard buckets.
    /// </summary>
    public static void SendSpendHardAnalitic(string hardSource, int value)
    {
        if (stationEngineFirebase == null)
            stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        stationEngineFirebase.SendCustomAnalitic(spentHard, new string[] { hardSpendSource, currentWave, amountRangeHard }, new string[] { hardSource, PlayerPrefsController.playerWave.ToString(), GetRangeHard(value)});
    }
    /// <summary>
    /// Sends only two pairs, the video source and the current wave, with no amount range.
    /// </summary>
    public static void SendVideoAdAnalitic(string videoSource)
    {
        if (stationEngineFirebase == null)
            stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        stationEngineFirebase.SendCustomAnalitic(watchVideoAds, new string[]{watchVideoSource, currentWave }, new string[]{videoSource, PlayerPrefsController.playerWave.ToString()});
    }
}
