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

    public Action freeGem;
    public Action winOrLose;

    public CanvasGroup canvasGroup;
    public Text textGems;
    public GameObject CardFight;
    public GameObject[] heroIcons;
    public GameObject exclamationUnits;
    public UIInventoryMenu inventoryMenu;

    void Awake()
    {
        instance = this;
        StationInjector.the.SetObject<UIController>(this);
    }

    void Start()
    {
        // The main UI is the base layer that windows open over.
        StationInjector.the.InjectInstance<UILayersController>().SetBaseLayer(gameObject);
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

    /// <summary>
    /// The main UI shows the new upgrades: gems and heroes.
    /// </summary>
    public void UpdateUIUpgrade()
    {
        UpdateUIGems(false);
        UpdateHeroeIcons();
    }

    /// <summary>
    /// The units button shows an exclamation mark while the next wall upgrade is affordable.
    /// </summary>
    public void UpdateExclamationUnits()
    {
        int wall = PlayerPrefsController.WallLvl;
        exclamationUnits.SetActive(wall < BalancePrefsController.price_Walls.Length && PlayerPrefsController.playerMoney >= BalancePrefsController.price_Walls[wall]);
    }

    public void UpdateHeroeIcons()
    {
        for (int i = 0; i < heroIcons.Length; i++)
        {
            heroIcons[i].SetActive(PlayerPrefsController.heroeLvl[i] > 0);
        }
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
}
