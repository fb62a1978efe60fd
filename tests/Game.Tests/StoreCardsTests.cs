using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The store and in-app purchases (J21–J26) and the cards and chests (J27–J31), from the base.</summary>
public class StoreCardsTests : GameTest
{
    UIStoreMenu OpenStore(int tab)
    {
        UIController.instance.ButtonPressStore(tab);
        EngineHost.Step();
        return Find<UIStoreMenu>();
    }

    static T Panel<T>(UIStoreMenu store) where T : Component
    {
        return store.transformPanelsBin.GetComponentInChildren<T>();
    }

    /// <summary>Counts the item lacks raised; the base's own answer (a gift window, area H) is left out.</summary>
    List<(Items, int)> LacksRaised()
    {
        var lacks = new List<(Items, int)>();
        NotificationManager.ItemLack -= UIManager.Instance.ItemLackCallback;
        NotificationManager.ItemLack += (item, amount, reason) => lacks.Add((item, amount));
        return lacks;
    }

    [Fact]
    public void StoreOpensOnTheTabSwapsPanelsAndClosesByButtonOrBackKey()
    {
        Load(GameScenes.FirstScene, 0.5f);
        UIStoreMenu store = OpenStore(1);
        Assert.NotNull(Panel<UIStoreChests>(store));
        Assert.False(store.buttonPanel[1].interactable);
        Assert.False(store.buttonPanel[2].gameObject.activeSelf, "the heroes tab waits for the first hero");
        Assert.Equal(0f, UIController.instance.canvasGroup.alpha);

        store.ButtonPanel(0);
        EngineHost.Step();
        Assert.NotNull(Panel<UIStoreIAPs>(store));
        Assert.Null(Panel<UIStoreChests>(store));

        store.ButtonClose();
        EngineHost.Step();
        Assert.True(store == null);
        Assert.Equal(1f, UIController.instance.canvasGroup.alpha);

        UIMapController.ISexplore = true;
        store = OpenStore(3);
        Assert.NotNull(Panel<UIStoreMercenaries>(store));
        Assert.All(store.buttonPanel, b => Assert.False(b.gameObject.activeSelf));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(store == null);
        Assert.False(UIMapController.ISexplore);
        Assert.Equal(CanvasName.None, UIManager.Instance.GetCurrentCanvas());
    }

    [Fact]
    public void GemPackChargeGoesToTheBillingStandInWhichRefusesAndOnlyAPaidChargeGrantsGems()
    {
        Load(GameScenes.FirstScene, 0.5f);
        UIStoreIAPs iaps = Panel<UIStoreIAPs>(OpenStore(0));
        Assert.Equal("$ 0.99", iaps.textPriceIAP[0].text);
        Assert.Equal("60", iaps.textRewardIAP[0].text);
        int failed = 0;
        PaymentUnityManager.FailCallback = () => failed++;

        iaps.ButtonBuyIAP(0);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        EngineHost.Run(0.2f);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        Assert.Equal(1, failed);
        Assert.Equal(0, PlayerPrefsController.playerGems);
        Assert.Equal(-1, PaymentSDK.Instance.curPayId);

        AndroidJava.Payment.testPays = true;
        try
        {
            iaps.ButtonBuyIAP(3);
            EngineHost.Run(0.2f);
        }
        finally { AndroidJava.Payment.testPays = false; }
        Assert.Equal(350, PlayerPrefsController.playerGems);
        Assert.Equal(1, PlayerPrefs.GetInt("IsRemoveADs"));
        Assert.NotNull(Find<RewardAnimation>());
    }

    [Fact]
    public void PaymentWrapperIsInTheBaseAndIOSIdsFallBackToTheDefault()
    {
        Load(GameScenes.FirstScene, 0.5f);
        Assert.NotNull(Find<PaymentUnityManager>());
        Assert.Equal("com.example.game.charge2", IOSPayConfig.Instance.GetPayID(1));
        Assert.Equal("com.example.game.diamond1", IOSPayConfig.Instance.GetPayID(99));
        Assert.Equal("$ 4.99", PayConfigLocalize.Instance.GetPrice(4));
        I2.Loc.LocalizationManager.CurrentLanguageCode = "zh";
        Assert.Equal("￥30", PayConfigLocalize.Instance.GetPrice(4));
        I2.Loc.LocalizationManager.CurrentLanguageCode = "en";
    }

    [Fact]
    public void ChestIsBoughtWithEnoughGemsOrByVideoOnceACoolDown()
    {
        Load(GameScenes.FirstScene, 0.5f);
        var lacks = LacksRaised();
        PlayerPrefsController.playerGems = 100;
        UIStoreChests chests = Panel<UIStoreChests>(OpenStore(1));

        chests.ButtonBuyChest(2);
        Assert.Equal(100, PlayerPrefsController.playerGems);
        Assert.Equal((Items.Gem, 120), lacks.Single());

        chests.ButtonBuyChest(0);
        Assert.Equal(80, PlayerPrefsController.playerGems);
        ChestController chest = Find<ChestController>();
        Assert.Equal(ChestGrade.Tin, chest.chestGrade);
        Assert.Equal(0f, Time.timeScale);

        int videos = AndroidJava.AdSDK.videosShown;
        chests.ButtonVideoChest(1);
        EngineHost.Run(0.2f);
        Assert.Equal(videos + 1, AndroidJava.AdSDK.videosShown);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.SilverChest));
        Assert.Equal(80, PlayerPrefsController.playerGems);
        Assert.InRange(PlayerPrefsController.GetChestVideoCdEndTime(1) - TimeManager.CurrentUnix(), ConfigPrefsController.storeChestVideoCD[1] - 2, ConfigPrefsController.storeChestVideoCD[1]);
        Assert.Equal(ADState.Idle, ADMgr.CurState);

        chests.ButtonVideoChest(1);
        EngineHost.Run(0.2f);
        Assert.Equal(videos + 1, AndroidJava.AdSDK.videosShown);
    }

    [Fact]
    public void HeroIsBoughtWithEnoughGemsFromThePanelAndTheLegacyWindow()
    {
        Load(GameScenes.FirstScene, 0.5f);
        var lacks = LacksRaised();
        PlayerPrefsController.playerGems = 600;
        UIStoreMenu store = OpenStore(2);
        UIStoreHeroes heroes = Panel<UIStoreHeroes>(store);

        heroes.ButtonBuyHero(6);
        Assert.Equal(0, PlayerPrefsController.heroeLvl[6]);
        Assert.Equal(600, PlayerPrefsController.playerGems);
        Assert.Equal((Items.Gem, 800), lacks.Single());

        heroes.ButtonBuyHero(1);
        Assert.Equal(1, PlayerPrefsController.heroeLvl[1]);
        Assert.Equal(400, PlayerPrefsController.playerGems);
        Assert.Equal("0,1,0,0,0,0,0", PlayerPrefs.GetString("heroeLvl"));

        GameObject window = new GameObject("UIWindowStoreHero", typeof(RectTransform));
        var legacy = GamePrefabs.Blanks(window.AddComponent<UIWindowStoreHero>());
        legacy.spriteHero = GamePrefabs.Sprites(PlayerPrefsController.HERO_COUNT);
        legacy.Initialize(store, SfxUIController.instance, 2);
        legacy.ButtonOk();
        Assert.Equal(1, PlayerPrefsController.heroeLvl[2]);
        Assert.Equal(100, PlayerPrefsController.playerGems);
    }

    [Fact]
    public void MercenaryIsHiredWhenTheEmpireIsLargeEnoughAndGemsSuffice()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerGems = 500;
        for (int i = 0; i < 3; i++) PlayerPrefsController.CitiesConquered[i] = true;
        UIStoreMenu store = OpenStore(3);
        UIStoreMercenaries mercenaries = Panel<UIStoreMercenaries>(store);

        mercenaries.ButtonBuyMercenary(2);
        Assert.False(PlayerPrefsController.UnitsTechMercenary[2]);
        Assert.Equal(500, PlayerPrefsController.playerGems);

        mercenaries.ButtonBuyMercenary(0);
        Assert.True(PlayerPrefsController.UnitsTechMercenary[0]);
        Assert.Equal(400, PlayerPrefsController.playerGems);
        Assert.StartsWith("1,0,0", PlayerPrefs.GetString("UnitsTechMercenary"));

        GameObject window = new GameObject("UIWindowStoreMercenary", typeof(RectTransform));
        var legacy = GamePrefabs.Blanks(window.AddComponent<UIWindowStoreMercenary>());
        legacy.spriteMercenary = GamePrefabs.Sprites(PlayerPrefsController.MERCENARY_COUNT);
        legacy.Initialize(store, SfxUIController.instance, 1);
        Assert.Equal("Italian Swordsman", legacy.textMercenaryTitle.text);
        StationInjector.the.InjectInstance<UILayersController>().AddLayer(window);
        legacy.ButtonOk();
        Assert.True(PlayerPrefsController.UnitsTechMercenary[1]);
        Assert.Equal(250, PlayerPrefsController.playerGems);
    }
}
