/*
 * Tests for the store, in-app purchases, chests and cards, driven from the base scene. Most of
 * them load the first scene, press the panels' button methods, and check gems, coins, PlayerPrefs
 * strings, open canvases and `Time.timeScale`. OpenStore opens the store on a tab and steps one
 * frame before looking the menu up. Panel then reads the current tab's panel from the menu's panel
 * bin. Card tests fill the two index-aligned card lists with GiveCards and save them before Load,
 * so the scene starts with those cards, and CardsOf counts them back. Static switches such as the
 * paid-charge flag and `worldScreen` are reset in finally blocks.
 */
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
        // Only the selected tab's panel is expected under the bin. After a tab swap the previous
        // panel is gone, as the first test checks.
        return store.transformPanelsBin.GetComponentInChildren<T>();
    }

    [Fact]
    public void StoreOpensOnTheTabSwapsPanelsAndClosesByButtonOrBackKey()
    {
        Load(GameScenes.FirstScene, 0.5f);
        UIStoreMenu store = OpenStore(1);
        Assert.NotNull(Panel<UIStoreChests>(store));
        // The tab the store opened on has its button made non-interactable.
        Assert.False(store.buttonPanel[1].interactable);
        Assert.False(store.buttonPanel[2].gameObject.activeSelf, "the heroes tab waits for the first hero");
        // While the store is open the main UI's canvas group is hidden with alpha 0. Closing
        // restores 1.
        Assert.Equal(0f, UIController.instance.canvasGroup.alpha);

        store.ButtonPanel(0);
        EngineHost.Step();
        Assert.NotNull(Panel<UIStoreIAPs>(store));
        Assert.Null(Panel<UIStoreChests>(store));

        store.ButtonClose();
        EngineHost.Step();
        // Unity's overloaded == shows the menu object was destroyed by closing.
        Assert.True(store == null);
        Assert.Equal(1f, UIController.instance.canvasGroup.alpha);

        // In explore mode the store opens with every tab button hidden.
        UIMapController.ISexplore = true;
        store = OpenStore(3);
        Assert.NotNull(Panel<UIStoreMercenaries>(store));
        Assert.All(store.buttonPanel, b => Assert.False(b.gameObject.activeSelf));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        // Two frames pass after the Escape press before the store is found destroyed. Closing also
        // clears the explore flag and leaves no current canvas.
        EngineHost.Step();
        Assert.True(store == null);
        Assert.False(UIMapController.ISexplore);
        Assert.Equal(CanvasName.None, UIManager.Instance.GetCurrentCanvas());
    }

    [Fact]
    public void GemPackChargeGoesToTheBillingStandInWhichRefusesAndOnlyAPaidChargeGrantsGems()
    {
        Load(GameScenes.FirstScene, 0.5f);
        Click("ButtonStore");
        EngineHost.Step();
        UIStoreIAPs iaps = Panel<UIStoreIAPs>(Find<UIStoreMenu>());
        Assert.Equal("$ 0.99", iaps.textPriceIAP[0].text);
        Assert.Equal("100", iaps.textRewardIAP[0].text);
        int failed = 0;
        // Counts calls to the failure callback. Without paid charges switched on, the charge is
        // refused.
        PaymentUnityManager.FailCallback = () => failed++;

        iaps.ButtonBuyIAP(0);
        // The waiting canvas opens at once and is closed again when the refused charge reports
        // back.
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        EngineHost.Run(0.2f);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        Assert.Equal(1, failed);
        Assert.Equal(0, PlayerPrefsController.playerGems);
        // After the failed charge, no gems are granted and the pending pay id is reset to -1.
        Assert.Equal(-1, PaymentSDK.Instance.curPayId);

        // The first purchase of a pack gives the extra it shows; a second, the count alone.
        Assert.Equal("+ 600", iaps.textExtraIAP[3].text);
        // Paid charges are switched on only for this block. The finally restores the static flag
        // even if an assertion throws.
        AndroidJava.Payment.testPays = true;
        try
        {
            iaps.ButtonBuyIAP(3);
            EngineHost.Run(0.2f);
            // The first purchase of pack 3 gives 600 plus the extra 600 shown, so 1200. The extra
            // label is then cleared.
            Assert.Equal(1200, PlayerPrefsController.playerGems);
            Assert.Equal("", iaps.textExtraIAP[3].text);
            iaps.ButtonBuyIAP(3);
            EngineHost.Run(0.2f);
        }
        finally { AndroidJava.Payment.testPays = false; }
        // The second purchase adds only 600, so 1200 + 600 = 1800. A paid purchase also stores
        // IsRemoveADs as 1 and plays the reward animation.
        Assert.Equal(1800, PlayerPrefsController.playerGems);
        Assert.Equal(1, PlayerPrefs.GetInt("IsRemoveADs"));
        Assert.NotNull(Find<RewardAnimation>());
    }

    [Fact]
    public void PaymentWrapperIsInTheBaseAndIOSIdsFallBackToTheDefault()
    {
        Load(GameScenes.FirstScene, 0.5f);
        Assert.NotNull(Find<PaymentUnityManager>());
        Assert.Equal("com.example.game.charge2", IOSPayConfig.Instance.GetPayID(1));
        // An id with no entry falls back to the default product id.
        Assert.Equal("com.example.game.diamond1", IOSPayConfig.Instance.GetPayID(99));
        Assert.Equal("$ 4.99", PayConfigLocalize.Instance.GetPrice(4));
        I2.Loc.LocalizationManager.CurrentLanguageCode = "zh";
        // Prices are looked up by the current language code, so changing it to "zh" changes the
        // text for the same pack.
        Assert.Equal("￥30", PayConfigLocalize.Instance.GetPrice(4));
        // The language is a static setting, so it is put back for later tests.
        I2.Loc.LocalizationManager.CurrentLanguageCode = "en";
    }

    [Fact]
    public void ChestIsBoughtWithEnoughGemsOrByVideoOnceACoolDown()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerGems = 100;
        UIStoreChests chests = Panel<UIStoreChests>(OpenStore(1));

        // 100 gems is too few for chest 2. Nothing is spent, and on the day's first shortage the
        // gem pack canvas opens.
        chests.ButtonBuyChest(2);
        Assert.Equal(100, PlayerPrefsController.playerGems);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift), "the gem pack, first lack of the day");

        chests.ButtonBuyChest(0);
        // Chest 0 costs 20 gems (100 → 80), opens a Tin chest, and stops time while it shows.
        Assert.Equal(80, PlayerPrefsController.playerGems);
        ChestController chest = Find<ChestController>();
        Assert.Equal(ChestGrade.Tin, chest.chestGrade);
        Assert.Equal(0f, Time.timeScale);

        int videos = AndroidJava.AdSDK.videosShown;
        // The video path for chest 1 plays one ad and opens the silver chest without spending
        // gems.
        chests.ButtonVideoChest(1);
        EngineHost.Run(0.2f);
        Assert.Equal(videos + 1, AndroidJava.AdSDK.videosShown);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.SilverChest));
        Assert.Equal(80, PlayerPrefsController.playerGems);
        // The cooldown end is saved as now plus that chest's configured video cooldown, with two
        // seconds allowed for play time.
        Assert.InRange(PlayerPrefsController.GetChestVideoCdEndTime(1) - TimeManager.CurrentUnix(), ConfigPrefsController.storeChestVideoCD[1] - 2, ConfigPrefsController.storeChestVideoCD[1]);
        Assert.Equal(ADState.Idle, ADMgr.CurState);

        chests.ButtonVideoChest(1);
        EngineHost.Run(0.2f);
        // A second video request during the cooldown plays no further ad.
        Assert.Equal(videos + 1, AndroidJava.AdSDK.videosShown);
    }

    [Fact]
    public void HeroIsBoughtWithEnoughGemsFromThePanelAndTheLegacyWindow()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerGems = 600;
        // Recording today as the gem pack's last show date makes a gem shortage open the video
        // gift instead of the gem pack.
        PlayerPrefsController.GemGiftShowPrevDate = TimeManager.GetLocalTimeFormat();
        UIStoreMenu store = OpenStore(2);
        UIStoreHeroes heroes = Panel<UIStoreHeroes>(store);

        heroes.ButtonBuyHero(6);
        // Hero 6 is unaffordable with 600 gems, so its level stays 0 and no gems are spent.
        Assert.Equal(0, PlayerPrefsController.heroeLvl[6]);
        Assert.Equal(600, PlayerPrefsController.playerGems);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift), "the gem pack was shown today");
        Assert.Equal("Free gems", Find<UIVideoGift>().txtTittle.text);

        heroes.ButtonBuyHero(1);
        Assert.Equal(1, PlayerPrefsController.heroeLvl[1]);
        Assert.Equal(400, PlayerPrefsController.playerGems);
        // Buying hero 1 costs 200 gems (600 → 400) and saves all seven hero levels as a
        // comma-separated string.
        Assert.Equal("0,1,0,0,0,0,0", PlayerPrefs.GetString("heroeLvl"));

        GameObject window = new GameObject("UIWindowStoreHero", typeof(RectTransform));
        // The legacy window is built by hand, with one sprite for each hero, rather than taken
        // from the store.
        var legacy = GamePrefabs.Blanks(window.AddComponent<UIWindowStoreHero>());
        legacy.spriteHero = GamePrefabs.Sprites(PlayerPrefsController.HERO_COUNT);
        legacy.Initialize(store, SfxUIController.instance, 2);
        Assert.Equal("400", legacy.textStatsHp.text);
        legacy.ButtonOk();
        Assert.Equal(1, PlayerPrefsController.heroeLvl[2]);
        // Confirming in the legacy window buys hero 2 for 300 gems, 400 → 100.
        Assert.Equal(100, PlayerPrefsController.playerGems);
    }

    [Fact]
    public void MercenaryIsHiredWhenTheEmpireIsLargeEnoughAndGemsSuffice()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerGems = 500;
        // 4 of the map's 80 cities: 5 %.
        for (int i = 0; i < 4; i++) PlayerPrefsController.CitiesConquered[i] = true;
        UIStoreMenu store = OpenStore(3);
        UIStoreMercenaries mercenaries = Panel<UIStoreMercenaries>(store);

        // Mercenary 3 needs an empire of 8%, more than the 5% conquered, so the purchase below is
        // refused and no gems are spent.
        Assert.Equal("Empire size 8%", mercenaries.textRequirementMercenary[3].text);
        mercenaries.ButtonBuyMercenary(3);
        Assert.False(PlayerPrefsController.UnitsTechMercenary[3]);
        Assert.Equal(500, PlayerPrefsController.playerGems);

        mercenaries.ButtonBuyMercenary(2);
        Assert.True(PlayerPrefsController.UnitsTechMercenary[2]);
        EngineHost.Step();
        // After a step the panel shows mercenary 2 as unlocked. It cost 200 gems (500 → 300), and
        // the saved list marks index 2.
        Assert.Equal("Unlocked", Panel<UIStoreMercenaries>(store).UnLockedHideText[2].text);
        Assert.Equal(300, PlayerPrefsController.playerGems);
        Assert.StartsWith("0,0,1,0", PlayerPrefs.GetString("UnitsTechMercenary"));

        GameObject window = new GameObject("UIWindowStoreMercenary", typeof(RectTransform));
        var legacy = GamePrefabs.Blanks(window.AddComponent<UIWindowStoreMercenary>());
        legacy.spriteMercenary = GamePrefabs.Sprites(PlayerPrefsController.MERCENARY_COUNT);
        legacy.Initialize(store, SfxUIController.instance, 1);
        Assert.Equal("Italian Swordsman", legacy.textMercenaryTitle.text);
        // The legacy window is registered as a layer with the injected UILayersController before
        // its OK button is pressed.
        StationInjector.the.InjectInstance<UILayersController>().AddLayer(window);
        legacy.ButtonOk();
        Assert.True(PlayerPrefsController.UnitsTechMercenary[1]);
        // Mercenary 1 costs 150 gems, 300 → 150.
        Assert.Equal(150, PlayerPrefsController.playerGems);
    }

    /// <summary>
    /// Appends to the effect and grade lists together, so index i of both lists describes the same
    /// card.
    /// </summary>
    static void GiveCards(CardEffect effect, CardGrade grade, int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerPrefsController.cardEffectArray.Add(effect);
            PlayerPrefsController.cardGradeArray.Add(grade);
        }
    }

    static int CardsOf(CardEffect effect, CardGrade grade)
    {
        // Counts indexes whose effect and grade both match. It relies on the two lists being the
        // same length.
        return Enumerable.Range(0, PlayerPrefsController.cardEffectArray.Count)
            .Count(i => PlayerPrefsController.cardEffectArray[i] == effect && PlayerPrefsController.cardGradeArray[i] == grade);
    }

    [Fact]
    public void ChestsDrawTheirGradesAndWaveWinsFollowTheDropTable()
    {
        Load(GameScenes.FirstScene, 0.5f);
        CardsController cards = StationInjector.the.InjectInstance<CardsController>();
        // Draws 300 cards, requires every one to have an effect, and returns the distinct grades
        // sorted by enum value. This shows which grades a source can give.
        CardGrade[] Grades(System.Func<CardBase> draw) { return Enumerable.Range(0, 300).Select(i => draw()).Select(c => { Assert.NotEqual(CardEffect.None, c.CardEffect); return c.CardGrade; }).Distinct().OrderBy(g => g).ToArray(); }

        Assert.Equal(new[] { CardGrade.Iron, CardGrade.Tin }, Grades(() => cards.DrawCard(ChestGrade.Tin)));
        Assert.Equal(new[] { CardGrade.Bronze }, Grades(() => cards.DrawCard(ChestGrade.Silver)));
        Assert.Equal(new[] { CardGrade.Silver, CardGrade.Gold }, Grades(() => cards.DrawCard(ChestGrade.Gold)));
        // UpdateTheAward may also give Silver. It is removed before comparing, so only the
        // presence of Bronze, Iron and Tin is required.
        Assert.Equal(new[] { CardGrade.Bronze, CardGrade.Iron, CardGrade.Tin }, Grades(cards.UpdateTheAward).Except(new[] { CardGrade.Silver }).ToArray());

        CardData table = CardData.self;
        CardBase first = table.WinWaveDrawCard(7, 1, 7);
        Assert.Equal(CardGrade.Iron, first.CardGrade);
        // A wave-win draw stores a LastWaveGetCard entry keyed by the number passed in.
        Assert.True(PlayerPrefs.HasKey("LastWaveGetCard7"));
        CardBase[] next = Enumerable.Range(0, 200).Select(i => table.WinWaveDrawCard(8, 0, 8)).ToArray();
        // At least 140 of 200 later draws repeat the first card's effect, so draws keep favoring
        // the last card won.
        Assert.InRange(next.Count(c => c.CardEffect == first.CardEffect), 140, 200);
        Assert.All(next, c => Assert.Contains(c.CardGrade, new[] { CardGrade.Iron, CardGrade.Tin, CardGrade.Bronze }));
        // These arguments give no card, shown by CardGrade.None.
        Assert.Equal(CardGrade.None, table.WinWaveDrawCard(3, 0, 3).CardGrade);
    }

    [Fact]
    public void ChestFromTheStoreRevealsItsCardsSavesThemAndClosesUnfrozen()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerGems = 2000;
        UIStoreChests chests = Panel<UIStoreChests>(OpenStore(1));
        chests.ButtonBuyChest(1);
        // Buying chest 1 and waiting two seconds reaches the two-card reveal.
        EngineHost.Run(2f);
        ChestUI reward = Find<ChestUI>();
        Assert.True(reward.twoCard.activeSelf);

        reward.PressCardFlip(0);
        reward.PressCardFlip(0);
        EngineHost.Run(1f);
        // Flipping card 0 twice in a row and once more after a second still saves a single Bronze
        // card. Repeated flips do not add copies.
        reward.PressCardFlip(0);
        Assert.Equal(new[] { CardGrade.Bronze }, PlayerPrefsController.cardGradeArray);
        reward.PressCardFlip(1);
        // Flipping the second card saves both cards. Time stays frozen until the reveal closes
        // itself about three seconds later, which brings time back to 1.
        Assert.Equal("0,0", PlayerPrefs.GetString("cardGradeArray"));
        Assert.Equal(0f, Time.timeScale);
        EngineHost.Run(3f);
        Assert.True(reward == null);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.SilverChest));
        Assert.Equal(1f, Time.timeScale);

        chests.ButtonBuyChest(3);
        EngineHost.Run(2f);
        Assert.True(Find<ChestUI>().tenCard.activeSelf);
        EngineHost.Run(10f);
        // Chest 3 shows ten cards, and within ten seconds the ten are saved without any flips: 2 +
        // 10 = 12, and all the new ones are Silver or Gold.
        Assert.Equal(12, PlayerPrefsController.cardGradeArray.Count);
        Assert.All(PlayerPrefsController.cardGradeArray.Skip(2), g => Assert.Contains(g, new[] { CardGrade.Silver, CardGrade.Gold }));
        Assert.Null(Find<ChestUI>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InventoryListsFiltersAndEquipsCardsAndOffersTheNewGiftWhenEmpty()
    {
        // Load, give and save before loading the scene, so the scene's controllers start with
        // these four cards.
        PlayerPrefsController.Load();
        GiveCards(CardEffect.MeleeDamage, CardGrade.Iron, 2);
        GiveCards(CardEffect.TowerDamage, CardGrade.Iron, 1);
        GiveCards(CardEffect.MeleeDamage, CardGrade.Bronze, 1);
        PlayerPrefsController.SaveCards();
        Load(GameScenes.FirstScene, 0.5f);
        UIController.instance.ButtonPressCardsActivation();
        EngineHost.Step();
        UIInventoryMenu inventory = UIController.instance.inventoryMenu;
        CardUI[] Listed() { return inventory.scrollContentTransform.GetComponentsInChildren<CardUI>().ToArray(); }
        Assert.Equal(0f, Time.timeScale);
        // The inventory freezes time and opens on the Iron cards only: the Melee group with count
        // 2, then the Tower group with count 1.
        Assert.Equal(new[] { "2", "1" }, Listed().Select(c => c.textCounter.text));

        Listed()[0].OnPointerClick(null);
        // Clicking a card equips its effect in slot 0 and marks the card tutorial done.
        Assert.Equal(CardEffect.MeleeDamage, PlayerPrefsController.cardEffectActivated[0]);
        Assert.True(PlayerPrefsController.CardTutorialCompleted);

        inventory.ButtonCardsGradeFilter((int)CardGrade.Bronze);
        EngineHost.Step();
        CardUI bronze = Listed().Single();
        Assert.Equal(CardGrade.Bronze, bronze.CardGrade);
        bronze.OnPointerClick(null);
        Assert.True(inventory.RemindText.activeSelf);
        // The Bronze Melee card is refused, since MeleeDamage is already equipped. The reminder
        // text shows and slot 1 stays empty.
        Assert.Equal(CardEffect.None, PlayerPrefsController.cardEffectActivated[1]);

        inventory.ButtonClose();
        EngineHost.Step();
        Assert.False(inventory.gameObject.activeSelf);
        // Closing applies the equipped Iron melee card as a 2% bonus (1.02). The battle panel then
        // shows one mini card, and time runs again.
        Assert.Equal(1.02f, CardsController.Power_Attack_DamageMelee, 3);
        Assert.Single(Find<PanelCardUI>().rectContent.GetComponentsInChildren<CardMiniUI>());
        Assert.Equal(1f, Time.timeScale);

        PlayerPrefsController.cardEffectArray.Clear();
        PlayerPrefsController.cardGradeArray.Clear();
        StationInjector.the.InjectInstance<CardsController>().ClearSelectedCards();
        UIController.instance.ButtonPressCardsActivation();
        // With no cards and none selected, opening the inventory offers the new-player gift canvas
        // instead.
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasNewGift));
    }

    [Fact]
    public void ThreeEqualCardsFuseIntoTheNextGradeWhenTheCostIsPaid()
    {
        PlayerPrefsController.Load();
        GiveCards(CardEffect.ArcherDamage, CardGrade.Iron, 3);
        GiveCards(CardEffect.TowerDamage, CardGrade.Tin, 3);
        GiveCards(CardEffect.MeleeDamage, CardGrade.Bronze, 3);
        PlayerPrefsController.SaveCards();
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerMoney = 600;
        UIController.instance.ButtonPressCardsActivation();
        EngineHost.Step();
        UIController.instance.inventoryMenu.OpenComposePanel();
        CardCompose compose = UIController.instance.inventoryMenu.compose;
        void FuseShown()
        {
            // Three clicks on the first listed card fill the three fuse slots. The fuse and its
            // cost are then tried.
            for (int i = 0; i < 3; i++) compose.cardScripts[0].OnPointerClick(null);
            compose.ComposeCard();
            compose.ComposeCardCost();
        }

        // A card placed in a slot goes back when the grade changes and the list is rebuilt.
        compose.cardScripts[0].OnPointerClick(null);
        compose.selectCardGrade(1);
        compose.selectCardGrade(0);
        // Switching grade and back empties the slots and returns the placed card, so the card
        // count is 3 again.
        Assert.DoesNotContain(true, compose.AddIsHaveCard);
        Assert.Equal(3, compose.cardScripts[0].nowhaveCard);

        // The day's first lack of gems opens the gem pack, not the video gift.
        compose.selectCardGrade(2);
        FuseShown();
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        // The Bronze fusion is refused for lack of gems, leaves the three Bronze Melee cards and
        // logs no exception.
        Assert.Equal(3, CardsOf(CardEffect.MeleeDamage, CardGrade.Bronze));
        Assert.DoesNotContain(LogType.Exception, logTypes);
        // The placed cards are returned by hand before the next grade is tried.
        for (int i = 0; i < 3; i++) compose.ReturnCard(i);

        compose.selectCardGrade(1);
        FuseShown();
        // Fusing Tin lacks coins at 600. It opens the coin video gift and changes neither money
        // nor the Tin cards.
        Assert.Equal("Free coins", Find<UIVideoGift>().txtTittle.text);
        Assert.Equal(600f, PlayerPrefsController.playerMoney);
        Assert.Equal(3, CardsOf(CardEffect.TowerDamage, CardGrade.Tin));

        for (int i = 0; i < 3; i++) compose.ReturnCard(i);
        compose.selectCardGrade(0);
        CardUI iron = compose.cardScripts[0];
        FuseShown();
        compose.ClosePanel();
        Assert.Equal(0, iron.nowhaveCard);
        // Fusing three Iron cards costs 500 coins (600 → 100) and turns them into one Tin card of
        // the same effect. The card's count drops to 0.
        Assert.Equal(100f, PlayerPrefsController.playerMoney);
        Assert.Equal(0, CardsOf(CardEffect.ArcherDamage, CardGrade.Iron));
        Assert.Equal(1, CardsOf(CardEffect.ArcherDamage, CardGrade.Tin));
        Assert.Equal("4,4,4,0,0,0,4", PlayerPrefs.GetString("cardGradeArray"));
        // The mixing canvas closes itself within six seconds.
        EngineHost.Run(6f);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CardsMix));
    }

    [Fact]
    public void BattleShowsTheEquippedCardsAndHidingThemAppliesAndConsumesThem()
    {
        PlayerPrefsController.Load();
        GiveCards(CardEffect.MeleeDamage, CardGrade.Iron, 1);
        GiveCards(CardEffect.TowerDamage, CardGrade.Bronze, 2);
        PlayerPrefsController.SaveCards();
        // The tutorial step stored under index 27 is set before loading. The battle screen is set
        // to Defend so the card panel appears.
        PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + 27, 1);
        MainController.worldScreen = WorldScreen.Defend;
        try
        {
            Load(GameScenes.FirstScene, 0.5f);
            PanelCardUI panel = Find<PanelCardUI>();
            Assert.Single(panel.rectSelect.GetComponentsInChildren<CardMiniUI>());
            CardsController cards = StationInjector.the.InjectInstance<CardsController>();
            cards.ActivateCard(CardEffect.MeleeDamage, CardGrade.Iron, 0);
            cards.ActivateCard(CardEffect.TowerDamage, CardGrade.Bronze, 1);
            panel.UpdateMiniCards();
            // The mini cards show the equipped bonuses: 2% for Iron melee and 6% for Bronze tower.
            Assert.Equal(new[] { "2%", "6%" }, panel.rectContent.GetComponentsInChildren<CardMiniUI>().Select(m => m.textEffectAmount.text));

            panel.HideMiniCards();
            Assert.Equal(1.02f, CardsController.Power_Attack_DamageMelee, 3);
            Assert.Equal(1.06f, CardsController.Power_Defence_DamageTower, 3);
            // Hiding applies both bonuses and uses up one of each equipped card. Only one
            // TowerDamage card is left, saved as a single value.
            Assert.Equal(new[] { CardEffect.TowerDamage }, PlayerPrefsController.cardEffectArray);
            Assert.Equal("7", PlayerPrefs.GetString("cardEffectArray"));
        }
        finally { MainController.worldScreen = WorldScreen.Default; }
    }
}
