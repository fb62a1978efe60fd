using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base scene's main UI: the counters and buttons that windows hide while they are open, and
/// the buttons that open the store and the cards.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController instance;

    // The next chest opened is a wave-win reward.
    public static bool ISwinBox;

    const string WHATS_NEW_VERSION = "WhatsNewVersion";

    public Action freeGem;
    public Action winOrLose;

    public CanvasGroup canvasGroup;
    public Text textGems;
    public GameObject CardFight;
    public GameObject[] heroIcons;
    public UIInventoryMenu inventoryMenu;

    // The base's upgrades: coins, the red mark on the units button, and the tower and catapult slot
    // buttons, which show the ammo chosen for them.
    public Text textMoney;
    public GameObject exclamationUnits;
    public Button[] buttonUpgradeTower;
    public Button[] buttonUpgradeCatapult;
    public Sprite[] spriteTowerAmmo;
    public Sprite[] spriteCatapultAmmo;

    void Awake()
    {
        instance = this;
        StationInjector.the.SetObject<UIController>(this);
    }

    void Start()
    {
        // The main UI is the base layer that windows open over.
        StationInjector.the.InjectInstance<UILayersController>().SetBaseLayer(gameObject);
        UpdateUIUpgrade();
        UpdateUIGems(false);
        UpdateExclamationUnits();
        NotificationManager.ItemChanged += ItemChangedCallback;
        ShowWhatsNew();
    }

    void OnDestroy()
    {
        NotificationManager.ItemChanged -= ItemChangedCallback;
    }

    /// <summary>
    /// The counters follow the saved gems and coins.
    /// </summary>
    void ItemChangedCallback(Items item)
    {
        if (item == Items.Gem)
            UpdateUIGems(false);
        else if (item == Items.Coin)
            textMoney.text = StationFormatter.FormatNumber(PlayerPrefsController.playerMoney);
    }

    /// <summary>
    /// Once for each version that ships its changelog: the What's New window over the main UI.
    /// </summary>
    void ShowWhatsNew()
    {
        ChangelogData changelog = Resources.Load<ChangelogData>("UI/Changelog" + Application.version);
        if (changelog == null || PlayerPrefs.GetString(WHATS_NEW_VERSION) == Application.version) return;
        PlayerPrefs.SetString(WHATS_NEW_VERSION, Application.version);
        GameObject window = Instantiate(Resources.Load<GameObject>("UI/CanvasWhatsNew"), transform.parent);
        StationInjector.the.InjectInstance<UILayersController>().AddLayer(window);
        window.GetComponent<UIWhatsNewWindow>().SetChangelog(changelog);
    }

    public void SetCanvasGroupVisable(bool visible)
    {
        canvasGroup.alpha = visible ? 1 : 0;
        canvasGroup.interactable = visible;
        canvasGroup.blocksRaycasts = visible;
    }

    public void UpdateUIGems(bool animate)
    {
        textGems.text = StationFormatter.FormatNumber(PlayerPrefsController.playerGems);
    }

    public void UpdateHeroeIcons()
    {
        for (int i = 0; i < heroIcons.Length; i++)
        {
            heroIcons[i].SetActive(PlayerPrefsController.heroeLvl[i] > 0);
        }
    }

    /// <summary>
    /// The map button: the world map opens.
    /// </summary>
    public void ButtonMap()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        MainController.worldScreen = WorldScreen.Map;
        Touch_Map.ResetCameraPosition();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
    }

    public void ButtonPressStore(int tabIndex)
    {
        UIManager.Instance.OpenCanvas(CanvasName.CanvasStore).GetComponent<UIStoreMenu>()
            .Initialize(tabIndex, SfxUIController.instance, StationInjector.the.InjectInstance<CardsController>());
    }

    /// <summary>
    /// In a battle: the game stops while the cards panel is open over the fight.
    /// </summary>
    public void ButtonPressCardsActivation()
    {
        StationInjector.the.InjectInstance<TimeController>().FreezeGame();
        CardFight.SetActive(true);
        StationInjector.the.InjectInstance<UILayersController>().AddLayer(inventoryMenu.gameObject);
        inventoryMenu.Initialize(StationInjector.the.InjectInstance<MainController>(), this, SfxUIController.instance, StationInjector.the.InjectInstance<CardsController>());
    }

    /// <summary>
    /// The cards chosen for the fight take effect.
    /// </summary>
    public void MakeCard()
    {
        StationInjector.the.InjectInstance<CardsController>().SetActivatedPowers();
    }

    /// <summary>
    /// The fight goes on at the game's speed.
    /// </summary>
    public void MakeTimeOK()
    {
        StationInjector.the.InjectInstance<TimeController>().SetGameSpeed();
    }

    public void ButtonPressTrain()
    {
        OpenUpgradeWindow(CanvasName.CanvasTrain);
    }

    /// <summary>
    /// At tutorial step 8 the window opens with the step's text, and only its melee upgrade can be touched.
    /// </summary>
    public void ButtonPressUnits()
    {
        GameObject window = OpenUpgradeWindow(CanvasName.CanvasUnitsTree);
        TutorialController tutorialController = StationInjector.the.InjectInstance<TutorialController>();
        if (tutorialController.GetActualIndex() == 8)
        {
            tutorialController.CreateTutorial(8);
            window.GetComponent<UIUnitsUpgrade>().UIUnitPanel_btnMeleeUpgrade_Alert();
        }
    }

    /// <summary>
    /// The heroes window chooses the hero for this slot.
    /// </summary>
    public void ButtonPressHeroes(int heroSlot)
    {
        OpenUpgradeWindow(CanvasName.CanvasHeroes).GetComponent<UIHeroesMenu>().Initialize(heroSlot, this, SfxUIController.instance);
    }

    GameObject OpenUpgradeWindow(CanvasName canvasName)
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        return UIManager.Instance.OpenCanvas(canvasName);
    }

    /// <summary>
    /// An upgrade window closes: the main UI shows again, with what was bought there.
    /// </summary>
    public void BackFromUpgradeWindow()
    {
        SetCanvasGroupVisable(true);
        UpdateUIGems(false);
        UpdateUIUpgrade();
        UpdateExclamationUnits();
    }

    public void ButtonPressUpgradeWall()
    {
        if (PlayerPrefsController.WallLvl < BalancePrefsController.price_Walls.Length
            && PayUpgrade(BalancePrefsController.price_Walls[PlayerPrefsController.WallLvl], AnaliticConstants.softSpendSourceBuyWalls))
        {
            PlayerPrefsController.WallLvl++;
            StationEventHandler.onUpgradeWall.Dispatch();
            SaveBaseUpgrade();
        }
    }

    public void ButtonPressUpgradeArcher()
    {
        if (PlayerPrefsController.ArchersLvl < BalancePrefsController.price_Archers.Length
            && PayUpgrade(BalancePrefsController.price_Archers[PlayerPrefsController.ArchersLvl], AnaliticConstants.softSpendSourceBuyArchers))
        {
            PlayerPrefsController.ArchersLvl++;
            StationEventHandler.onUpgradeWallArcher.Dispatch();
            SaveBaseUpgrade();
        }
    }

    public void ButtonPressUpgradeBallista()
    {
        if (PlayerPrefsController.TowerLvl - 1 < BalancePrefsController.price_Towers.Length
            && PayUpgrade(BalancePrefsController.price_Towers[PlayerPrefsController.TowerLvl - 1], AnaliticConstants.softSpendSourceBuyTowers))
        {
            PlayerPrefsController.TowerLvl++;
            SaveBaseUpgrade();
        }
    }

    public void ButtonPressUpgradeCatapult()
    {
        if (PlayerPrefsController.CatapultLvl - 1 < BalancePrefsController.price_Catapults.Length
            && PayUpgrade(BalancePrefsController.price_Catapults[PlayerPrefsController.CatapultLvl - 1], AnaliticConstants.softSpendSourceBuyCatapults))
        {
            PlayerPrefsController.CatapultLvl++;
            SaveBaseUpgrade();
        }
    }

    /// <summary>
    /// Takes the price in coins; too few coins take nothing and tell the player.
    /// </summary>
    bool PayUpgrade(int price, string spendSource)
    {
        if (PlayerPrefsController.playerMoney < price)
        {
            NotificationManager.RaiseItemLack(Items.Coin, price);
            return false;
        }
        SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
        PlayerPrefsController.playerMoney -= price;
        AnaliticConstants.SendSpendSoftAnalitic(spendSource, price);
        return true;
    }

    void SaveBaseUpgrade()
    {
        StationInjector.the.InjectInstance<UpgradesController>().SetInitialStructure(false);
        UpdateUIUpgrade();
        PlayerPrefsController.SaveBoughtBuilding();
        UpdateExclamationUnits();
    }

    /// <summary>
    /// The coins, and the slot buttons of the towers and catapults the wall level has unlocked.
    /// </summary>
    public void UpdateUIUpgrade()
    {
        textMoney.text = StationFormatter.FormatNumber(PlayerPrefsController.playerMoney);
        UpgradesController upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
        for (int i = 0; i < buttonUpgradeTower.Length; i++)
        {
            buttonUpgradeTower[i].gameObject.SetActive(PlayerPrefsController.WallLvl >= upgradesController.towersUnlockWallLvl);
            buttonUpgradeTower[i].GetComponent<Image>().sprite = spriteTowerAmmo[(int)PlayerPrefsController.TowerAmmo[i]];
        }
        for (int i = 0; i < buttonUpgradeCatapult.Length; i++)
        {
            buttonUpgradeCatapult[i].gameObject.SetActive(PlayerPrefsController.WallLvl >= upgradesController.catapultsUnlockWallLvl);
            buttonUpgradeCatapult[i].GetComponent<Image>().sprite = spriteCatapultAmmo[(int)PlayerPrefsController.CatapultAmmo[i]];
        }
    }

    /// <summary>
    /// The units button is marked while the coins pay for the next level of any unit.
    /// </summary>
    public void UpdateExclamationUnits()
    {
        int[][] techs = { PlayerPrefsController.UnitsTechMelee, PlayerPrefsController.UnitsTechSpear, PlayerPrefsController.UnitsTechRanged, PlayerPrefsController.UnitsTechMounted, PlayerPrefsController.UnitsTechSiege };
        CohortType[] types = { CohortType.Mixed, CohortType.Mixed, CohortType.Ranged, CohortType.Mixed, CohortType.Siege };
        CohortSubType[] subTypes = { CohortSubType.Melee, CohortSubType.Spear, CohortSubType.Javaline, CohortSubType.Mounted, CohortSubType.Siege };
        bool affordable = false;
        for (int unit = 0; unit < techs.Length; unit++)
        {
            int tier = System.Array.FindIndex(techs[unit], level => level < 3);
            affordable |= tier >= 0 && PlayerPrefsController.playerMoney >= ConfigPrefsController.GetUpgradeUnitPrice(types[unit], subTypes[unit], tier);
        }
        exclamationUnits.SetActive(affordable);
    }
}
