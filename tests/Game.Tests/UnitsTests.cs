/*
 * Drives the base scene's upgrade windows through their buttons and checks what each press spends,
 * saves and shows. It covers unit tiers for coins, wall, archer, tower and catapult upgrades,
 * heroes for gems, unlock popups, the XP reset and two tutorial steps. Each test loads through
 * LoadBase, which subscribes Lack to the static NotificationManager.ItemLack event so that every
 * reported shortfall is kept in lacks as an item and an amount. Dispose removes that handler
 * before the base teardown, so it does not outlive the test. Several tests compare saved
 * PlayerPrefs strings to check that a change was persisted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnitsTests : GameTest, System.IDisposable
{
    /// <summary>
    /// Only the item and the amount of each shortfall are kept, in the order they are reported.
    /// </summary>
    readonly List<(Items item, int amount)> lacks = new List<(Items, int)>();

    /// <summary>The base scene, loaded from the start; shortfalls are recorded as well as answered by the base.</summary>
    void LoadBase()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // The handler is added after the load, so only shortfalls caused by the test's own presses
        // are recorded.
        NotificationManager.ItemLack += Lack;
    }

    void Lack(Items item, int amount, string reason) { lacks.Add((item, amount)); }

    /// <summary>
    /// A click followed by one frame, so the window the button opens exists before the next line
    /// runs.
    /// </summary>
    static void Press(string button)
    {
        Click(button);
        EngineHost.Step();
    }

    /// <summary>
    /// A control counts as limited by the tutorial when its parent is the object named
    /// TutorialLimitArea. The tutorial tests follow which control sits there.
    /// </summary>
    static bool Limited(Component area) { return area.transform.parent.name == "TutorialLimitArea"; }

    /// <summary>
    /// new hides the base Dispose. Because this class lists System.IDisposable again, xUnit's call
    /// through the interface reaches this method, which unsubscribes and then calls the base.
    /// </summary>
    public new void Dispose() { NotificationManager.ItemLack -= Lack; base.Dispose(); }

    [Fact]
    public void UnitsWindowUpgradesATierStepForCoinsUntilTheTopTier()
    {
        LoadBase();
        // 600 coins pay the first step (100) and two more (200 together), which leaves 300, short
        // of the fourth step's 400.
        PlayerPrefsController.playerMoney = 600;
        Press("ButtonUnits");
        UIUnitsUpgrade units = Find<UIUnitsUpgrade>();
        Assert.Equal("Hastatus", units.textNameMelee.text);
        // The table of which unit beats which opens over the window and closes by its own button.
        Press("ButtonUnitsRestraint");
        Assert.Equal(CanvasName.CanvasInfoBonusWeapon, UIManager.Instance.GetCurrentCanvas());
        Press("ButtonCloseInfoBonusWeapon");
        Assert.Equal(CanvasName.CanvasUnitsTree, UIManager.Instance.GetCurrentCanvas());

        // Index 0 is the first melee unit; its tier is saved as a comma list of four values.
        units.ButtonPressUpgrade(0);
        Assert.Equal(1, PlayerPrefsController.UnitsTechMelee[0]);
        Assert.Equal(500f, PlayerPrefsController.playerMoney);
        Assert.Equal("1,0,0,0", PlayerPrefs.GetString("UnitsTechMelee"));
        Assert.Equal("+10", units.textStatsNewMelee[0].text);

        units.ButtonPressUpgrade(0);
        units.ButtonPressUpgrade(0);
        Assert.Equal("Princeps", units.textNameMelee.text);
        Assert.Equal("400", units.textButtonPriceMelee.text);
        // The failed upgrade reports the 400 coins lacking, opens the video gift canvas and leaves
        // the tier at 3.
        units.ButtonPressUpgrade(0);
        Assert.Equal(300f, PlayerPrefsController.playerMoney);
        Assert.Equal(new[] { (Items.Coin, 400) }, lacks);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasVideoGift));
        Assert.Equal(3, PlayerPrefsController.UnitsTechMelee[0]);

        // Setting tiers directly and then calling UpdateWindowExternal refreshes the window. With
        // every siege entry at 3, the button shows MAX with no price.
        for (int i = 0; i < 4; i++) PlayerPrefsController.UnitsTechSiege[i] = 3;
        for (int i = 0; i < 2; i++) PlayerPrefsController.UnitsTechSpear[i] = 3;
        units.UpdateWindowExternal();
        Assert.Equal(("Hoplite", "Siege Tower"), (units.textNameSpear.text, units.textNameSiege.text));
        Assert.False(units.buttonUpgradeSiege.interactable);
        Assert.False(units.textButtonPriceSiege.gameObject.activeSelf);
        Assert.Equal("MAX", units.textButtonUpgrateSiege.text);

        units.ButtonPressClose();
        EngineHost.Step();
        Assert.Null(Find<UIUnitsUpgrade>());
        Assert.True(Find<UIController>().exclamationUnits.activeSelf);
    }

    [Fact]
    public void TrainWindowUpgradesDefencesAndAmmoAndUnlocksTowersAndCatapultsByWallLevel()
    {
        LoadBase();
        PlayerPrefsController.playerMoney = 100000;
        int wallSignals = 0, archerSignals = 0;
        StationEventHandler.onUpgradeWall.AddCallback(() => wallSignals++);
        StationEventHandler.onUpgradeWallArcher.AddCallback(() => archerSignals++);
        Press("ButtonTrain");
        UITrain train = Find<UITrain>();
        Assert.False(train.BlockTower_Base.activeSelf);

        // Button 0 raises the wall and button 1 the archers, each firing its own signal once, for
        // 100 and 150 coins.
        train.OnBaseUpgradeClick(0);
        train.OnBaseUpgradeClick(1);
        Assert.Equal((1, 1, 1, 1), (PlayerPrefsController.WallLvl, PlayerPrefsController.ArchersLvl, wallSignals, archerSignals));
        Assert.Equal(100000f - 100 - 150, PlayerPrefsController.playerMoney);
        // Wall level 3 shows the tower block and opens button 2, while button 3 stays hidden.
        train.OnBaseUpgradeClick(0);
        train.OnBaseUpgradeClick(0);
        Assert.True(train.BlockTower_Base.activeSelf && train.ButtonsUpgrade_Base[2].interactable);
        Assert.False(train.ButtonsUpgrade_Base[3].gameObject.activeSelf);
        Assert.True(Find<UpgradesController>().towersController[0].activeSelf);

        // Button 2 and the first tower upgrade bring the tower level and the big-ammo level to 2
        // each.
        train.OnBaseUpgradeClick(2);
        train.OnTowerUpgradeClick(0);
        Assert.Equal((2, 2), (PlayerPrefsController.TowerLvl, PlayerPrefsController.TowerAmmoBigLvl));
        // Selecting big ammo sets it for every tower, saves it and swaps the sprite of the tower
        // button.
        train.OnTowerSelectClick((int)TowerAmmoType.BigAmmo);
        Assert.All(PlayerPrefsController.TowerAmmo, ammo => Assert.Equal(TowerAmmoType.BigAmmo, ammo));
        Assert.Equal("TowerAmmoBig", UIController.instance.buttonUpgradeTower[1].GetComponent<Image>().sprite.name);
        Assert.Equal("1,1", PlayerPrefs.GetString("TowerAmmo"));

        // With 10 coins the small-ammo upgrade changes nothing.
        PlayerPrefsController.playerMoney = 10;
        train.OnTowerUpgradeClick(1);
        Assert.Equal((10f, 1), (PlayerPrefsController.playerMoney, PlayerPrefsController.TowerAmmoSmallLvl));

        // The small catapult ammo stops at the end of its own table, which is shorter than the big one's.
        PlayerPrefsController.WallLvl = 21;
        // The level is set one past the length of the small-ammo price table.
        PlayerPrefsController.CatapultAmmoSmallLvl = BalancePrefsController.price_CatapultAmmoSmall.Length + 1;
        train.ButtonPanel(1);
        Assert.False(train.upgradeCatapultButtonSmallLvl.interactable);
        Assert.True(train.upgradeCatapultButtonBigLvl.interactable);
    }

    [Fact]
    public void HeroesWindowBuysUpgradesAndSelectsHeroesForGems()
    {
        LoadBase();
        // 420 gems buy the 400-gem hero and leave 20, short of the 50-gem upgrade.
        PlayerPrefsController.playerGems = 420;
        Press("ButtonHeroSlot1");
        UIHeroSelector commander = Find<UIHeroesMenu>().heroSelectors[3].GetComponent<UIHeroSelector>();
        Assert.Equal("400", commander.buyPrice.text);

        commander.buttonBuy.onClick.Invoke();
        Assert.Equal((1, 20), (PlayerPrefsController.heroeLvl[3], PlayerPrefsController.playerGems));
        // The hero levels are saved as a comma list of seven values.
        Assert.Equal("0,0,0,1,0,0,0", PlayerPrefs.GetString("heroeLvl"));
        commander.upgradeButton.onClick.Invoke();
        Assert.Equal((1, 20), (PlayerPrefsController.heroeLvl[3], PlayerPrefsController.playerGems));
        Assert.Equal(new[] { (Items.Gem, 50) }, lacks);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        // The back key is the gem pack's on top: the heroes window stays.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.NotNull(Find<UIHeroesMenu>());

        // With exactly 50 gems the upgrade spends all of them.
        PlayerPrefsController.playerGems = 50;
        commander.upgradeButton.onClick.Invoke();
        Assert.Equal((2, 0), (PlayerPrefsController.heroeLvl[3], PlayerPrefsController.playerGems));
        Assert.Equal("2", commander.currentLevel.text);

        // Selecting puts this hero in slot 1, saves the selection and disables its own select
        // button.
        commander.buttonSelect.onClick.Invoke();
        Assert.Equal(HeroeType.BarbarianCommander, PlayerPrefsController.heroeSelected[1]);
        Assert.False(commander.buttonSelect.interactable);
        Assert.Equal("0,4", PlayerPrefs.GetString("heroeSelected"));
    }

    [Fact]
    public void UnlockPopupShowsTheCharacterAndSavesItsFlagLeadsToTheStoreAndTheCardClosesItself()
    {
        LoadBase();
        // The canvas is opened anew on each call, so each part of the test gets a fresh popup.
        UIUnlockCharacter Popup() { return UIManager.Instance.OpenCanvas(CanvasName.CanvasNewCharacter, true, true).GetComponent<UIUnlockCharacter>(); }
        var popup = Popup();
        popup.Initialize(ArmyType.Mercenary, 1);
        Assert.Equal(("New mercenary unlocked", "Italian Swordsman"), (popup.textTitle.text, popup.textName.text));
        // The flag is saved as soon as the popup is initialized.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_mercenary_1"));
        popup.ButtonPressStore();
        EngineHost.Step();
        // Unity's overloaded == reports a destroyed object as null, so this checks that the popup
        // was destroyed.
        Assert.True(popup == null);
        UIStoreMenu store = Find<UIStoreMenu>();
        Assert.NotNull(store.transformPanelsBin.GetComponentInChildren<UIStoreMercenaries>());
        store.ButtonClose();
        EngineHost.Step();

        popup = Popup();
        popup.Initialize(ArmyType.Heroe, 4);
        EngineHost.PressKey(KeyCode.Escape);
        // Two frames pass after Escape before the popup is checked.
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(popup == null, "a tavern hero's popup only closes");
        Assert.Null(Find<UIStoreMenu>());

        var card = Object.Instantiate(GamePrefabs.BlankArrays(GamePrefabs.Prefab<AnimationUnlockCharacter>("CardUnlock").GetComponent<AnimationUnlockCharacter>(), PlayerPrefsController.HERO_COUNT).gameObject);
        StationInjector.the.InjectInstance<UILayersController>().AddLayer(card);
        card.GetComponent<AnimationUnlockCharacter>().Initialize(2);
        Assert.Equal("Arcani", card.GetComponent<AnimationUnlockCharacter>().textName.text);
        // After 3.2 seconds the card has destroyed itself.
        EngineHost.Run(3.2f);
        Assert.True(card == null);
    }

    [Fact]
    public void ResetXPTakesItsGemsAndGivesBackTheTechnologyPoints()
    {
        LoadBase();
        // Level 5 with 3 points in tower damage. The reset costs 50 gems, so 70 becomes 20, and
        // the 3 points come back as free points.
        PlayerPrefs.SetInt("playerLevel", 5);
        PlayerPrefsController.playerGems = 70;
        PlayerPrefsController.GeneralTechBase_TowerDamage = 3;
        Press("ButtonResetXP");
        UIWindowResetXP reset = Find<UIWindowResetXP>();
        Assert.Equal("50", reset.textPrice.text);

        reset.ButtonPressReset();
        Assert.Equal((20, 0, 3), (PlayerPrefsController.playerGems, PlayerPrefsController.GeneralTechBase_TowerDamage, PlayerPrefsController.playerExpPoints));
        Assert.Equal("3", Find<UIGeneralTechnology>().textPoints.text);

        // A second reset with only 20 gems fails and reports 50 gems lacking.
        Press("ButtonResetXP");
        Find<UIWindowResetXP>().ButtonPressReset();
        Assert.Equal(new[] { (Items.Gem, 50) }, lacks);
        Assert.Equal(20, PlayerPrefsController.playerGems);
    }

    [Fact]
    public void TrainTutorialGuidesWallArchersAndTowerAmmoAndSavesEachStep()
    {
        LoadBase();
        Assert.Equal(0, TutorialController.Instance.GetActualIndex());
        // The test jumps straight to tutorial step 5.
        TutorialController.Instance.ActivateStep(5);
        PlayerPrefsController.playerMoney = 100000;
        Press("ButtonTrain");
        UITrain train = Find<UITrain>();
        Assert.Equal("Upgrade your wall and your archers", Find<UITutorialTemplate>().textContent.text);
        Assert.True(TutorialFingerController.Instance.root.activeSelf && Limited(train.ButtonsUpgrade_Base[0]));
        // While the step runs, the close button is disabled and the second panel is hidden.
        Assert.False(train.buttonClose.interactable || train.buttonPanel[1].gameObject.activeSelf);

        // The limit moves from the wall button to the archer button, then to close.
        train.OnBaseUpgradeClick(0);
        Assert.True(Limited(train.ButtonsUpgrade_Base[1]) && !Limited(train.ButtonsUpgrade_Base[0]));
        train.OnBaseUpgradeClick(1);
        Assert.True(Limited(train.buttonClose) && train.buttonClose.interactable);
        Assert.Equal("Close", Find<UITutorialTemplate>().textContent.text);
        train.ButtonClose();
        EngineHost.Step();
        // Closing ends step 5: the index becomes 6 and the step is saved as done.
        Assert.Equal(6, TutorialController.Instance.GetActualIndex());
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialStep_5"));
        Assert.True(CanvasTutorial.instance == null && Find<UITrain>() == null);

        // When the window is reopened with no tutorial, the second panel is back.
        Press("ButtonTrain");
        Assert.True(CanvasTutorial.instance == null && Find<UITrain>().buttonPanel[1].gameObject.activeSelf);
        Find<UITrain>().ButtonClose();
        EngineHost.Step();

        TutorialController.Instance.ActivateStep(15);
        // Wall level 3 is where the tower block appears, as the train test shows.
        PlayerPrefsController.WallLvl = 3;
        Press("ButtonTrain");
        train = Find<UITrain>();
        Assert.Equal("Open the towers", Find<UITutorialTemplate>().textContent.text);
        Assert.True(Limited(train.buttonPanel[1]));
        // Opening the panel moves the index to 16. Selecting ammo hands the limit to close, and
        // closing reaches 17 and hides the finger.
        train.ButtonPanel(1);
        Assert.Equal(16, TutorialController.Instance.GetActualIndex());
        train.OnTowerSelectClick(0);
        Assert.True(Limited(train.buttonClose) && !Limited(train.buttonPanel[1]));
        Assert.Equal("Close", Find<UITutorialTemplate>().textContent.text);
        train.ButtonClose();
        EngineHost.Step();
        Assert.Equal(17, TutorialController.Instance.GetActualIndex());
        Assert.False(TutorialFingerController.Instance.root.activeSelf);
    }

    [Fact]
    public void UnitsTutorialLimitsToTheMeleeUpgradeThenToCloseAndMovesToStepNine()
    {
        LoadBase();
        // The test jumps to tutorial step 8 with enough coins for the melee upgrade.
        TutorialController.Instance.ActivateStep(8);
        PlayerPrefsController.playerMoney = 1000;
        Press("ButtonUnits");
        UIUnitsUpgrade units = Find<UIUnitsUpgrade>();
        Assert.Equal("Train your legionaries", Find<UITutorialTemplate>().textContent.text);
        // A template shown as a mask alone shows its text again once it is set up with one.
        UITutorialTemplate template = Find<UITutorialTemplate>();
        template.SetUp();
        template.SetUp(UITutorialTemplate.GuiderDir.Right, Vector3.zero, UITutorialTemplate.AlertDir.Down, Vector3.zero, "Train your legionaries");
        Assert.True(template.BlockText.activeSelf);
        Assert.True(units.fingerAlert.activeSelf && Limited(units.buttonUpgradeMelee));

        // After the upgrade the limit moves to the close button and the finger alert goes off.
        // Closing moves to step 9 and removes the tutorial canvas.
        units.ButtonPressUpgrade(0);
        Assert.True(Limited(units.tutorialButtonClose.transform) && !Limited(units.buttonUpgradeMelee));
        Assert.False(units.fingerAlert.activeSelf);
        units.ButtonPressClose();
        EngineHost.Step();
        Assert.Equal(9, TutorialController.Instance.GetActualIndex());
        Assert.True(CanvasTutorial.instance == null);
    }
}
