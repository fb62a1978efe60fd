/*
 * Debug console commands that rewrite the player's saved progress: experience, level, wave, gold,
 * gems, hero and mercenary unlocks, general tech levels and cards. Most commands change the static
 * fields on PlayerPrefsController, write some of them straight to PlayerPrefs or call its save
 * methods, and then ask the injected controller, when StationInjector finds one, to update.
 */
using Core.GameInitializer.Extensions;
using UnityEngine;

[CreateAssetMenu(menuName = "Debug/Commands/DebugGameplayCommand", fileName = "DebugGameplayCommand", order = 100)]
public class DebugGameplayCommand : AbstractCommanderHolder
{
    #region --------------------- INITIALIZATION ---------------------
    public override void Init()
    {

    }
    #endregion

    #region --------------------- PLAYER ---------------------
    /// <summary>
    /// Shared by the experience commands: adds the amount through MainController, so levelling
    /// follows the controller's rules. If no MainController is injected, nothing happens.
    /// </summary>
    void tryLevelUp(float experience)
    {
        var mainController = StationInjector.the.InjectInstance<MainController>();
        if (mainController != null)
        {
            mainController.AddExpAndTryLevelUp(experience);
        }
    }

    public void CMD_IncrementExperience()
    {
        // Each call adds a fixed 10 experience.
        tryLevelUp(10);
    }

    public void CMD_SetExperience(float value)
    {
        // Writes both the stored value and the in-memory copy so they agree. Passing zero adds no
        // experience and lets MainController react to the value just set.
        PlayerPrefs.SetFloat("playerExp", value);
        PlayerPrefsController.playerExp = value;
        tryLevelUp(0);
    }

    public void CMD_IncrementLevel()
    {
        // Levelling goes through MainController rather than the stored fields, so its own level-up
        // handling runs.
        var mainController = StationInjector.the.InjectInstance<MainController>();
        if (mainController != null)
        {
            mainController.LevelUp();
        }
    }

    public void CMD_SetLevel(int level)
    {
        // Experience restarts at zero and the accumulated points scale with the level: with 100
        // points per level, level 5 gives 500.
        PlayerPrefsController.playerLevel = level;
        PlayerPrefsController.playerExp = 0;
        PlayerPrefsController.playerExpPoints = ConfigPrefsController.playerExperiencePointsPerLevel * level;
        PlayerPrefs.SetInt("playerLevel", PlayerPrefsController.playerLevel);
        PlayerPrefs.SetFloat("playerExp", PlayerPrefsController.playerExp);
        // The checkpoint save comes after the two direct PlayerPrefs writes.
        PlayerPrefsController.CheckpointSave();
    }

    public void CMD_IncrementWave()
    {
        // Only the in-memory wave changes here; the top bar is refreshed so the new number shows
        // at once.
        PlayerPrefsController.playerWave++;
        var waveController = StationInjector.the.InjectInstance<UIWaveController>();
        if (waveController != null)
        {
            waveController.UpdateTopBar();
        }
    }

    public void CMD_SetWave(int wave)
    {
        PlayerPrefsController.playerWave = wave;
        var waveController = StationInjector.the.InjectInstance<UIWaveController>();
        if (waveController != null)
        {
            waveController.UpdateTopBar();
        }
    }

    #endregion

    #region --------------------- INFO ---------------------

    public void CMD_IncrementGold()
    {
        // Adds 1000 gold per call, with no save step in this method.
        PlayerPrefsController.playerMoney += 1000;
    }

    public void CMD_SetGold(float gold)
    {
        PlayerPrefsController.playerMoney = gold;
    }

    public void CMD_IncrementCurrency()
    {
        // Adds 100 gems per call.
        PlayerPrefsController.playerGems += 100;
    }

    public void CMD_SetCurrency(int currency)
    {
        PlayerPrefsController.playerGems = currency;
    }

    #endregion

    #region --------------------- UNLOCKS ---------------------

    public void CMD_UnlockHeroes(int level)
    {
        // Every hero gets the same level, and each is stored under its index, e.g. "heroLevel_0",
        // "heroLevel_1".
        for (int u = 0; u < PlayerPrefsController.heroeLvl.Length; u++)
        {
            PlayerPrefsController.heroeLvl[u] = level;
            PlayerPrefs.SetInt("heroLevel_" + u, level);
        }

        // Both selection slots are overwritten with fixed heroes and persisted as their enum
        // integer values.
        PlayerPrefsController.heroeSelected[0] = HeroeType.Arcani;
        PlayerPrefsController.heroeSelected[1] = HeroeType.BarbarianCommander;
        PlayerPrefs.SetInt("heroSelected_0", (int)PlayerPrefsController.heroeSelected[0]);
        PlayerPrefs.SetInt("heroSelected_1", (int)PlayerPrefsController.heroeSelected[1]);
        PlayerPrefsController.SaveBoughtBuilding();

        var upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
        if (upgradesController != null)
        {
            // The structure is rebuilt with the flag set to true so the scene reflects the new
            // hero data.
            upgradesController.SetInitialStructure(true);
        }
    }

    public void CMD_UnlockMercenaries(int mercenaryIndex)
    {
        for (int u = 0; u < PlayerPrefsController.UnitsTechMercenary.Length; u++)
        {
            // Entries below mercenaryIndex become true and the rest false: 3 gives true, true,
            // true, false and so on; 0 locks all; a value at or above the length unlocks all.
            // Nothing is saved here.
            PlayerPrefsController.UnitsTechMercenary[u] = u < mercenaryIndex;
        }
    }

    #endregion

    #region --------------------- FORCE ---------------------

    public void CMD_ForceMoneyForVideo()
    {
        // The prefab is loaded from a Resources path. SetData runs on the new instance's
        // MoneyForVideo component.
        GameObject canvasObject = Object.Instantiate(Resources.Load("Canvas/CanvasMoneyForVideo")) as GameObject;
        MoneyForVideo moneyForVideo = canvasObject.GetComponent<MoneyForVideo>();
        moneyForVideo.SetData();
    }

    public void CMD_ForceVideoRewardDamage()
    {
        Object.Instantiate(Resources.Load("Canvas/CanvasDamageForVideo"));
    }

    public void CMD_ForceRatePopup()
    {
    }

    #endregion

    #region --------------------- COMMANDERTECH 100% --------------------

    public void CMD_AllHeroHabilities(int level)
    {
        // Each group is clamped to its own maximum: with a maximum of 5, level 8 becomes 5 and -2
        // becomes 0.
        PlayerPrefsController.GeneralTechBase_TowerDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_CatapultDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_WallHp = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_ArchersDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_ArchersRange = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_IncomeColony = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_IncomeKill = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);
        PlayerPrefsController.GeneralTechBase_ExperienceKill = Mathf.Clamp(level, 0, ConfigPrefsController.generalBaseMaxUpgrade);

        PlayerPrefsController.GeneralTechArmy_MeleeDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_RangedDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_SiegeDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_SiegeHealth = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_SpawnCooldown = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_HeroHealth = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_HeroDamage = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);
        PlayerPrefsController.GeneralTechArmy_MercenaryCost = Mathf.Clamp(level, 0, ConfigPrefsController.generalArmyMaxUpgrade);

        PlayerPrefsController.GeneralTechPowers_WarCry = Mathf.Clamp(level, 0, ConfigPrefsController.generalPowerMaxUpgrade);
        PlayerPrefsController.GeneralTechPowers_CatapultsShower = Mathf.Clamp(level, 0, ConfigPrefsController.generalPowerMaxUpgrade);
        PlayerPrefsController.GeneralTechPowers_ArchersShower = Mathf.Clamp(level, 0, ConfigPrefsController.generalPowerMaxUpgrade);

        // The save and the skill refresh come only after all nineteen fields are set, so both see
        // the final values.
        PlayerPrefsController.SaveBoughtGeneralTech();
        PlayerPrefsController.UpdateSkills();
    }
    #endregion

    #region --------------------- CARDS ---------------------
    /// <summary>
    /// Draws count cards from CardsController at the given chest grade. It adds each card's grade
    /// and effect to two parallel lists, so one index gives both values. There is one save after
    /// the loop. A count of zero or less still saves. Without a controller, nothing changes.
    /// </summary>
    void DrawCards(int count, ChestGrade chestGrade)
    {
        CardsController cardsController = StationInjector.the.InjectInstance<CardsController>();
        if (cardsController != null)
        {
            for(int i=0; i<count; i++)
            {
                CardBase card = cardsController.DrawCard(chestGrade);
                PlayerPrefsController.cardGradeArray.Add(card.CardGrade);
                PlayerPrefsController.cardEffectArray.Add(card.CardEffect);
            }
            PlayerPrefsController.SaveCards();
        }
    }

    public void CMD_AddBronzeCards(int count)
    {
        DrawCards(count, ChestGrade.Bronze);
    }

    public void CMD_AddSilverCards(int count)
    {
        DrawCards(count, ChestGrade.Silver);
    }

    public void CMD_AddGoldCards(int count)
    {
        DrawCards(count, ChestGrade.Gold);
    }

    #endregion
}
