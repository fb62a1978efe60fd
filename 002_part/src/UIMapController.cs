using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world map's main UI.
/// </summary>
public class UIMapController : MonoBehaviour
{
    // Explore mode: the store shows only mercenaries, sent on adventures from the map.
    public static bool ISexplore;
    public static Action makeshow;

    public Text textGems;
    public GameObject heroNotification;
    public GameObject mercenaryNotification;
    public ConfigHeroesData configHeroesData;

    void Awake()
    {
        StationInjector.the.SetObject<UIMapController>(this);
    }

    public void ButtonPressStore(int tabIndex)
    {
        UIManager.Instance.OpenCanvas(CanvasName.CanvasStore).GetComponent<UIStoreMenu>()
            .Initialize(tabIndex, SfxUIController.instance, StationInjector.the.InjectInstance<CardsController>());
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
