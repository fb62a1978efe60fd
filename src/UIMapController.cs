using System;
using CoreGame;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The world map's main UI.
/// </summary>
public class UIMapController : MonoBehaviour
{
    // Explore mode: the store shows only mercenaries, sent on adventures from the map.
    public static bool ISexplore;
    public static Action makeshow;
    // Announced when the map turns to defending colonies.
    public static Action makeDefend;

    public GameObject mainMenu;
    public Text textGems;
    public Text textMoney;
    public Text textGetGold;
    public GameObject heroNotification;
    public GameObject mercenaryNotification;
    public ConfigHeroesData configHeroesData;

    void Awake()
    {
        StationInjector.the.SetObject<UIMapController>(this);
    }

    void Start()
    {
        // The map's main UI is the base layer that windows open over.
        StationInjector.the.InjectInstance<UILayersController>().SetBaseLayer(gameObject);
        UpdateTopStats();
    }

    public void UpdateTopStats()
    {
        textMoney.text = StationFormatter.FormatNumber(PlayerPrefsController.playerMoney);
        UpdateUIGems(false);
    }

    /// <summary>
    /// Shows the gold a tap on a colony's bubble brought in.
    /// </summary>
    public void GetGoldShow(int getGoldNum)
    {
        textGetGold.gameObject.SetActive(true);
        textGetGold.text = "+" + StationFormatter.FormatNumber(getGoldNum);
    }

    public void ButtonMainMenu()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        ISexplore = false;
        UIStoreMercenaries.IsStore = false;
        MainController.worldScreen = WorldScreen.Home;
        SceneManager.LoadScene("BaseScene");
    }

    /// <summary>
    /// Switches the map between invading cities and defending colonies.
    /// </summary>
    public void ButtonMapMode()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        StationInjector.the.InjectInstance<MapController>().SetMapMode(
            MapController.mapMode == MapMode.Invasion ? MapMode.DefendColony : MapMode.Invasion);
    }

    public void ButtonPressStore(int tabIndex)
    {
        // The store and cards opened from the map, before a battle (UIStoreMercenaries, UIInventoryMenu).
        UIStoreMercenaries.IsStore = true;
        UIManager.Instance.OpenCanvas(CanvasName.CanvasStore).GetComponent<UIStoreMenu>()
            .Initialize(tabIndex, SfxUIController.instance, StationInjector.the.InjectInstance<CardsController>());
    }

    /// <summary>
    /// The invasion set up by the tapped city (EnemyPrefsController) starts loading.
    /// </summary>
    public void ButtonCityAttack()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        MainController.worldScreen = WorldScreen.Attack;
        UIManager.Instance.OpenCanvas(CanvasName.CanvasLoadingInvasion);
    }

    public void ButtonCityDefend(CityIcon cityIcon)
    {
        if (cityIcon.CityIndex == 0)
        {
            return;
        }
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        mainMenu.SetActive(false);
        UIManager.Instance.OpenCanvas(CanvasName.CanvasDefendColony).GetComponent<UIDefendColonyMenu>()
            .Initialize(cityIcon, this, SfxUIController.instance, CanvasName.CanvasDefendColony);
    }

    /// <summary>
    /// A held city: while a mercenary is sent exploring, it goes on an adventure there; otherwise
    /// the colony rises a level for gold. Rome (city 0) is the player's home and neither.
    /// </summary>
    public void ButtonCityUpgrade(CityIcon cityIcon)
    {
        int city = cityIcon.CityIndex;
        if (city == 0)
        {
            return;
        }
        if (ISexplore)
        {
            StartAdventure(cityIcon);
            return;
        }
        int level = PlayerPrefsController.CitiesLevel[city];
        if (level >= ConfigPrefsController.colonyUpgradePrice.Length)
        {
            return;
        }
        int price = ConfigPrefsController.colonyUpgradePrice[level];
        if (PlayerPrefsController.playerMoney < price)
        {
            NotificationManager.RaiseItemLack(Items.Coin, price, nameof(ButtonCityUpgrade));
            return;
        }
        SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
        PlayerPrefsController.playerMoney -= price;
        PlayerPrefsController.CitiesLevel[city] = level + 1;
        PlayerPrefsController.CheckpointSave();
        StationEventHandler.onColonyUpgrade.Dispatch();
        cityIcon.SetStatus();
        UpdateTopStats();
    }

    /// <summary>
    /// The mercenary sent from the store (UIStoreMercenaries.MerAdventureTansuo) explores a colony
    /// of level 4 or more that no other mercenary explores: its end time, length and the city's
    /// difficulty are saved for the store's countdown and reward.
    /// </summary>
    void StartAdventure(CityIcon cityIcon)
    {
        int mercenary = UIStoreMercenaries.MerAdventureTansuo;
        bool cityTaken = false;
        for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
        {
            cityTaken |= PlayerPrefs.HasKey("Difficulty" + i) && PlayerPrefs.GetInt("Difficulty" + i) == cityIcon.cityStrength;
        }
        if (PlayerPrefsController.CitiesLevel[cityIcon.CityIndex] < 4 || cityTaken || AdventureData.self.MakeMercAdventure(mercenary) != mercenary)
        {
            ButtonHintPanel();
            return;
        }
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        float seconds = AdventureData.self.GetCityCostTime(cityIcon.cityStrength);
        PlayerPrefs.SetString("AdventureTime" + mercenary, DateTime.Now.AddSeconds(seconds).ToString());
        PlayerPrefs.SetFloat("TimeOfAdventure" + mercenary, seconds);
        PlayerPrefs.SetInt("Difficulty" + mercenary, cityIcon.cityStrength);
        if (makeshow != null)
        {
            makeshow();
        }
        ISexplore = false;
    }

    /// <summary>
    /// While a mercenary is sent exploring, a city it cannot explore shows why.
    /// </summary>
    public void ButtonHintPanel()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickClose);
        UIManager.Instance.ShowAlertTips(ScriptLocalization.Get("MAP/explore_hint"), false, 2f);
    }

    public void UpdateUIGems(bool animate)
    {
        textGems.text = StationFormatter.FormatNumber(PlayerPrefsController.playerGems);
    }

    /// <summary>
    /// Marks the heroes and mercenaries the player can buy now.
    /// </summary>
    public void UpdateNotifications()
    {
        bool heroToBuy = false;
        foreach (HeroUnitData hero in configHeroesData.heroes)
        {
            heroToBuy |= !hero.heroUnlocked && hero.pucharseable && PlayerPrefsController.playerGems >= hero.purchasePrice;
        }
        heroNotification.SetActive(heroToBuy);

        bool mercenaryToHire = false;
        for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
        {
            mercenaryToHire |= !PlayerPrefsController.UnitsTechMercenary[i]
                && PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[i]
                && PlayerPrefsController.playerGems >= ConfigPrefsController.storePriceMercenary[i];
        }
        mercenaryNotification.SetActive(mercenaryToHire);
    }
}
