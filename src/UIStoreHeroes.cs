/*
 * A store panel for heroes bought with gems. Initialize stores the store menu and sound
 * controller, loads the localized "free" text and then builds the panel, so it must run before any
 * buy click. UpdatePanel gathers the purchasable heroes, sorts them by price and fills the UI
 * slots in that sorted order. ButtonBuyHero checks lock state, the tutorial restriction and the
 * gem balance before handing the purchase to the store menu and autosaving. The static
 * IsUnlockingTutorial flag is shared across instances and controls both the glow effect and which
 * heroes can be bought.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStoreHeroes : MonoBehaviour
{
    #region 变量定义

    /// <summary>
    /// Shared across all instances. While it is true, only heroes with a purchase price of 0 can be
    /// bought. A purchase attempt on hero index 0 clears it.
    /// </summary>
    public static bool IsUnlockingTutorial;

    // Héroes que puedes comprar con gemas
    public ConfigHeroesData configHeroesData;

    public Image imageGlowHero;

    public Text[] textPriceHero;

    public Button[] buyButtons;

    // Texto de gratuito
    private string priceHeroFree;
    // Contenedores de héroes
    public GameObject[] heroTitle;

    // Display gameobjects for hero already unlocked
    public GameObject[] heroUnlockedShow;

    // Display gameobjects for hero locked
    public GameObject[] heroUnlockedHide;
    // UI store menu
    private UIStoreMenu uiStoreMenu;
    // UI sounds controller
    private SfxUIController sfxUIController;

    #endregion

    #region Function

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;
        // Load the free text in the game language
        priceHeroFree = ScriptLocalization.Get("BANK/free");
        // Update the panel
        UpdatePanel();
    }
    
    /// <summary>
    /// 购买英雄
    /// </summary>
    /// <param name="heroIndex">Hero index.</param>
    public void ButtonBuyHero(int heroIndex)
    {
        // A hero whose stored level is above 0 is already owned, so the click does nothing.
        if (PlayerPrefsController.heroeLvl[heroIndex] <= 0)
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            // This passes when the tutorial is off, or when it is on and the hero is free. For
            // example, during the tutorial a hero priced 500 is ignored without any further sound.
            if (!IsUnlockingTutorial || (IsUnlockingTutorial && configHeroesData.heroes[heroIndex].purchasePrice == 0))
            {
                StationEngine stationEngine = StationInjector.the.InjectInstance<StationEngine>();

                // The flag is cleared before the gem check, so it is reset even if the purchase
                // that follows fails.
                if (heroIndex == 0) IsUnlockingTutorial = false;
                // A free hero always passes this check, because the gem count is compared against
                // 0.
                if (PlayerPrefsController.playerGems >= configHeroesData.heroes[heroIndex].purchasePrice)
                {
                    sfxUIController.PlaySound(SfxUI.ClickBuy);
                    uiStoreMenu.BuyHero(heroIndex);
                    // Guarda la partida
                    stationEngine.AutoSave();
                }
                else
                {
                    NotificationManager.RaiseItemLack(Items.Gem, configHeroesData.heroes[heroIndex].purchasePrice);
                }
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void UpdatePanel()
    {
        if (IsUnlockingTutorial)
        {
            Color initialColor = new Color(1.0f, 1.0f, 1.0f, 0.1f);
            Color finalColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

            // Ping-pongs the glow alpha between 0.1 and 0.5 over one second each way. It ignores
            // time scale, so it keeps animating while the game is paused.
            LeanTween.value(gameObject, initialColor, finalColor, 1.0f).setOnUpdate((Color color) => {
                imageGlowHero.color = color;
            }).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setIgnoreTimeScale(true);
        }
        else
        {
            imageGlowHero.enabled = false;
        }

        List<HeroUnitData> heroesDataPurcharseable = new List<HeroUnitData>();
        // The loop bound comes from the length of the saved level array, and the same index is
        // used into configHeroesData.heroes.
        for (int heroIndex = 0; heroIndex < PlayerPrefsController.heroeLvl.Length; heroIndex++)
        {
            HeroUnitData heroDataTemp = configHeroesData.heroes[heroIndex];
            if (heroDataTemp.pucharseable)
            {
                heroesDataPurcharseable.Add(heroDataTemp);
            }
        }
        // Sorts ascending by price. For example, prices 300, 0, 150 end up in UI slots 0, 1 and 2
        // as 0, 150, 300, so slot order follows price and not hero index.
        heroesDataPurcharseable.Sort((x, y) =>
        {
            if (x.purchasePrice < y.purchasePrice) return -1;
            else if (x.purchasePrice > y.purchasePrice) return 1;
            else return 0;
        });
        for (int i = 0; i < heroesDataPurcharseable.Count; ++i)
        {
            HeroUnitData heroDataTemp = heroesDataPurcharseable[i];
            if (heroDataTemp.pucharseable)
            {
                // Unlocked state here comes from the hero data's currentLevel. It shows the owned
                // visuals and disables the buy button for that slot.
                bool unlocked = heroDataTemp.currentLevel > 0;
                heroUnlockedShow[i].SetActive(unlocked);
                heroUnlockedHide[i].SetActive(!unlocked);
                buyButtons[i].interactable = !unlocked;
                // A price of 0 shows the localized free text instead of a number.
                if (heroDataTemp.purchasePrice > 0)
                {
                    textPriceHero[i].text = StationFormatter.FormatNumber(heroDataTemp.purchasePrice);
                }
                else
                {
                    textPriceHero[i].text = priceHeroFree;
                }
            }
        }
    }

    #endregion
}
