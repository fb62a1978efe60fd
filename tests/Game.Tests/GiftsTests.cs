/*
 * Drives the game's gift, store, offer and end-of-wave screens through their own handlers and
 * checks what each grants to the saved player and which canvases open or close. Each test loads
 * the first scene, adjusts saved values such as wave, tutorial steps or purchase flags, calls the
 * screen's handler, and advances the engine so coroutines and timers run before asserting.
 * Purchases fail unless made through Pay, so a test can compare an unpaid attempt with a paid one.
 * Unity's overloaded == is used wherever a screen is expected to be destroyed, because the C#
 * reference stays non-null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GiftsTests : GameTest
{
    /// <summary>
    /// Runs a purchase with billing set to succeed, then gives it 0.2 s of engine time for the
    /// payment answer to arrive; the finally restores failing billing even if the buy throws, so no
    /// later purchase is paid by accident.
    /// </summary>
    static void Pay(System.Action buy)
    {
        AndroidJava.Payment.testPays = true;
        try { buy(); EngineHost.Run(0.2f); }
        finally { AndroidJava.Payment.testPays = false; }
    }

    [Fact]
    public void StoreGiftOpensWithItsPriceAndIsGrantedOnlyOnceBillingPays()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // The panel is built from its resource prefab rather than opened through the UI manager;
        // the Step after it lets its start-up code fill in the price texts.
        var panel = Object.Instantiate(Resources.Load<GameObject>("UIWindows/PanelGifts")).GetComponent<UIStoreGifts>();
        EngineHost.Step();
        Assert.Equal("$ 2.99", panel.textGiftsPrice[(int)GiftType.Gem].text);

        panel.OnGiftClick((int)GiftType.Gem);
        UIGemGift gift = Find<UIGemGift>();
        Assert.Equal("$ 2.99", gift.txtPrice.text);
        // Without Pay, billing refuses: the gems stay at 0, the bought flag stays false and the
        // pack's window stays open for another try.
        gift.OnClickBuy();
        EngineHost.Run(0.2f);
        Assert.Equal(0, PlayerPrefsController.playerGems);
        Assert.False(PlayerPrefsController.GemGiftBought);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));

        // The same button with billing paying grants 500 gems, marks the pack bought, closes its
        // window and lists a single x500 item on the reward screen.
        Pay(gift.OnClickBuy);
        Assert.Equal(500, PlayerPrefsController.playerGems);
        Assert.True(PlayerPrefsController.GemGiftBought);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        Assert.Equal("x500", Find<RewardAnimation>().itemsContainer.GetComponentsInChildren<ItemInfo>().Single().number.text);
    }

    [Fact]
    public void BoughtMonthCardGivesItsGemsAndCoinsOnceADayUntilItsDaysRunOut()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // The card counts as bought before its window opens, so the window shows the collect
        // button and the full count of 30 days.
        PlayerPrefsController.MonthGiftBought = true;
        IAPManager.Instance.OpenGift(GiftType.Month);
        UIMonthGift month = Find<UIMonthGift>();
        EngineHost.Step();
        Assert.True(month.btnCollect.gameObject.activeSelf);
        Assert.Equal("30", month.DayNum.text);

        // Collecting gives 100 gems and 5000 coins, swaps the collect button for the collected one
        // and marks today as collected.
        month.OnClickCollect();
        Assert.Equal(100, PlayerPrefsController.playerGems);
        Assert.Equal(5000f, PlayerPrefsController.playerMoney);
        Assert.False(month.btnCollect.gameObject.activeSelf);
        Assert.True(month.btnCollected.gameObject.activeSelf);
        Assert.False(PlayerPrefsController.MonthGiftCollectToday());

        // Thirty days on, the card can be bought again.
        PlayerPrefs.SetString("MonthGiftBuyDate", System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd"));
        // With the saved buy date 30 days back, refreshing the window ends the card and brings
        // back its buy button.
        month.UpdateMsg();
        Assert.False(PlayerPrefsController.MonthGiftBought);
        Assert.True(month.btnBuy.gameObject.activeSelf);
    }

    [Fact]
    public void LackOfGemsOpensTheGemPackTwiceADayAfterTheTutorialThenTheVideoGift()
    {
        // Marks every tutorial step done; the gem pack only appears on a lack once the tutorial is
        // finished.
        for (int i = 0; i < PlayerPrefsController.TUTORIAL_STEP_COUNT; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        Load(GameScenes.FirstScene, 0.5f);
        // The first gem lack of the day opens the gem pack and stores today's date as the day it
        // was last shown.
        NotificationManager.RaiseItemLack(Items.Gem, 50);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        Assert.Equal(TimeManager.GetLocalTimeFormat(), PlayerPrefsController.GemGiftShowPrevDate);

        // The day's login lets the pack show once more on a later lack.
        UIManager.Instance.CloseCanvas(CanvasName.CanvasGemGift);
        NotificationManager.RaiseItemLack(Items.Gem, 50);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        UIManager.Instance.CloseCanvas(CanvasName.CanvasGemGift);
        // The third lack finds the pack's showings used up and opens the video gift instead,
        // offering 5.
        NotificationManager.RaiseItemLack(Items.Gem, 50);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasVideoGift));
        Assert.Equal("5", Find<UIVideoGift>().textRewardNumber.text);
    }

    [Fact]
    public void WatchedVideoGiftGivesItsCoinsAndCloses()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // A coin lack with no tutorial finished goes straight to the video gift, titled for coins.
        NotificationManager.RaiseItemLack(Items.Coin, 300);
        UIVideoGift video = Find<UIVideoGift>();
        Assert.Equal("Free coins", video.txtTittle.text);

        // Watching the video gives 500 coins, closes the gift and starts the reward animation.
        video.OnVideoClick();
        EngineHost.Run(0.2f);
        Assert.Equal(500f, PlayerPrefsController.playerMoney);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasVideoGift));
        Assert.NotNull(Find<RewardAnimation>());
    }

    [Fact]
    public void RewardsAreGrantedAndListedOnTheRewardScreen()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // The card count is read first because a new save may already hold cards; two silver cards
        // must add exactly two entries.
        int cards = PlayerPrefsController.cardGradeArray.Count;
        IAPManager.Instance.GetRewards(new List<RewardData>
        {
            new RewardData { item = Items.Gem, number = 10 },
            new RewardData { item = Items.Coin, number = 100 },
            new RewardData { item = Items.SilverCard, number = 2 },
            new RewardData { item = Items.Hero, number = 2 },
            new RewardData { item = Items.Mercenary, number = 1 },
        });
        Assert.Equal(10, PlayerPrefsController.playerGems);
        Assert.Equal(100f, PlayerPrefsController.playerMoney);
        Assert.Equal(cards + 2, PlayerPrefsController.cardGradeArray.Count);
        // Hero reward number 2 raises heroeLvl[2] to 1, and mercenary number 1 unlocks
        // UnitsTechMercenary[1]: the reward's number picks the unit here instead of a quantity.
        Assert.Equal(1, PlayerPrefsController.heroeLvl[2]);
        Assert.True(PlayerPrefsController.UnitsTechMercenary[1]);
        RewardAnimation screen = Find<RewardAnimation>();
        Assert.Equal(CanvasName.CanvasCrystalReward, screen.name);
        // The reward screen lists one item per reward in the order given, each showing its number.
        Assert.Equal(new[] { "x10", "x100", "x2", "x2", "x1" }, screen.itemsContainer.GetComponentsInChildren<ItemInfo>().Select(i => i.number.text));
        // After 2.5 s the reward screen has destroyed itself.
        EngineHost.Run(2.5f);
        Assert.True(screen == null);
    }

    [Fact]
    public void GiftCodeIsSentThroughTheSdkAndItsRefusalShowsTheTip()
    {
        Load(GameScenes.FirstScene, 0.5f);
        Click("ButtonGiftCode");
        UIActivation activation = Find<UIActivation>();
        // An empty code is refused on the spot: the tip shows and no waiting canvas opens; the 1.2
        // s run lets that tip go before the next try.
        activation.OnConfirmClick();
        Assert.Equal("The code is not valid", UIAlertTips.Instance.textTips.text);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        EngineHost.Run(1.2f);

        activation.inputField.text = "GIFT2024";
        // A typed code goes to the SDK: the waiting canvas opens and no tip is shown until the
        // answer comes.
        activation.OnConfirmClick();
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        Assert.True(UIAlertTips.Instance == null);
        // The SDK's refusal closes the waiting canvas, shows the same tip and leaves the gift-code
        // window open for another code.
        EngineHost.Run(0.2f);
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        Assert.Equal("The code is not valid", UIAlertTips.Instance.textTips.text);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.Canvasgivemegift));
    }

    [Fact]
    public void DueOfferShowsItsBarAndMenuStaysUnpaidAndCloseWhenItEnds()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // At wave 4 no offer is due, so ShowOffer creates no bar.
        PlayerPrefsController.playerWave = 4;
        MainController main = StationInjector.the.InjectInstance<MainController>();
        main.ShowOffer();
        EngineHost.Step();
        Assert.Null(Find<UIShowOfferController>());

        PlayerPrefsController.playerWave = 5;
        main.ShowOffer();
        EngineHost.Step();
        UIShowOfferController bar = Find<UIShowOfferController>();
        // After one second the offer's hour-long countdown shows 59:59.
        EngineHost.Run(1f);
        Assert.Equal("59:59", bar.timerText.text);
        bar.OpenOffer();
        EngineHost.Step();
        UIOfferMenuController menu = Find<UIOfferMenuController>();
        Assert.Equal("100", menu.gemText.text);
        // The gold text uses group separators from the current culture, so the expected text is
        // built with the same format.
        Assert.Equal(5000.ToString("###,###,##0"), menu.goldXPText.text);
        Assert.Equal("$ 0.99", menu.newPrice.text);
        Assert.Equal("-50%", menu.discountText.text);

        // Without Pay the purchase is refused: no gems, and the menu stays open.
        menu.PurchaseButton();
        EngineHost.Run(0.2f);
        Assert.Equal(0, PlayerPrefsController.playerGems);
        Assert.True(menu != null);

        // Shortening the remaining time ends the offer within the next second, destroying both the
        // menu and the bar; ShowOffer afterwards shows nothing.
        StationInjector.the.InjectInstance<OfferController>().timeLeft = 0.1f;
        EngineHost.Run(1f);
        Assert.True(menu == null && bar == null);
        main.ShowOffer();
        EngineHost.Step();
        Assert.Null(Find<UIShowOfferController>());
    }

    [Fact]
    public void OfferBarShowsOverTheBaseOnceTheTrainOrTheCardsWindowHasClosed()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerWave = 12;
        // Opening and closing the train window at wave 12 is enough for the offer bar to show over
        // the base.
        Click("ButtonTrain");
        EngineHost.Step();
        Find<UITrain>().ButtonClose();
        EngineHost.Run(0.1f);
        Assert.NotNull(Find<UIShowOfferController>());

        UIManager.Instance.CloseCanvas(CanvasName.CanvasShowOffer, false);
        EngineHost.Step();
        // One card's effect and grade are added together so the cards window opens with a card in
        // it.
        PlayerPrefsController.cardEffectArray.Add(CardEffect.MeleeDamage);
        PlayerPrefsController.cardGradeArray.Add(CardGrade.Iron);
        Click("ButtonCards");
        EngineHost.Step();
        // The cards window hides the offer bar while it is open; closing it brings the bar back.
        Assert.Null(Find<UIShowOfferController>());
        UIController.instance.inventoryMenu.ButtonClose();
        EngineHost.Step();
        Assert.NotNull(Find<UIShowOfferController>());
    }

    [Fact]
    public void PaidOfferGivesItsGemsAndGoldAndEnds()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerWave = 12;
        OfferController offers = StationInjector.the.InjectInstance<OfferController>();
        // At wave 12 the new offer is stored as offer 1, due at wave 17.
        offers.CreateOfferInstance();
        Assert.Equal(1, PlayerPrefs.GetInt("offerIndex"));
        Assert.Equal(17, PlayerPrefs.GetInt("offerWave"));

        // The offer stored in the saves is bought with billing paying: 220 gems and 12000 coins
        // are granted and the offer is marked ended.
        Pay(() => StationInjector.the.InjectInstance<StationEngineIAP>().PurchaseOffer(PlayerPrefs.GetInt("offerIndex")));
        Assert.Equal(220, PlayerPrefsController.playerGems);
        Assert.Equal(12000f, PlayerPrefsController.playerMoney);
        Assert.True(offers.offerEnded);
        EngineHost.Run(1f);
        Assert.Null(Find<UIShowOfferController>());
    }

    [Fact]
    public void WonWaveOpensTheRatePromptOnceAndTheVideoPopups()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerWave = 6;
        // The win screen's follow-up popups assume the base screen is showing.
        MainController.worldScreen = WorldScreen.Home;
        UIManager.Instance.OpenCanvas(CanvasName.CanvasWin);
        // After 3.2 s the win message has gone; at wave 6 the rate prompt offering 600 coins shows
        // with one coin and one gem video popup, and no chest.
        EngineHost.Run(3.2f);
        Assert.Null(Find<MessageWin>());
        Assert.Equal("600", Find<MoneyForRate>().textMoney.text);
        MoneyForVideo money = Object.FindObjectsOfType<MoneyForVideo>().Single(v => v.item == Items.Coin);
        Assert.Single(Object.FindObjectsOfType<MoneyForVideo>(), v => v.item == Items.Gem);
        Assert.Null(Find<ChestController>());

        // Watching the coin video raises the coins to 1200 and destroys that popup.
        money.ButtonVideo();
        EngineHost.Run(0.2f);
        Assert.Equal(1200f, PlayerPrefsController.playerMoney);
        Assert.True(money == null);

        Find<MoneyForRate>().ButtonClose();
        // The next win, at wave 7, no longer asks for a rating; it shows the chest, sets the
        // win-box flag and opens the chest reward 2 s later.
        PlayerPrefsController.playerWave = 7;
        UIManager.Instance.OpenCanvas(CanvasName.CanvasWin);
        EngineHost.Run(3.2f);
        Assert.Null(Find<MoneyForRate>());
        Assert.NotNull(Find<ChestController>());
        Assert.True(UIController.ISwinBox);
        EngineHost.Run(2f);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasChestReward));
    }

    [Fact]
    public void NewGiftOpensAfterTheFifthWaveOnceADay()
    {
        Load(GameScenes.FirstScene, 0.5f);
        PlayerPrefsController.playerWave = 5;
        // Tutorial steps are marked done after the scene loads; the new-player gift needs them
        // done at wave 5.
        for (int i = 0; i < PlayerPrefsController.TUTORIAL_STEP_COUNT; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        UIManager.Instance.OpenCanvas(CanvasName.CanvasWin);
        EngineHost.Run(3.2f);
        // The gift shows and saves 1 under NewPlayerPackageNextDay, and the video popups are
        // skipped for that win.
        Assert.NotNull(Find<UINewGift>());
        Assert.Equal(1, PlayerPrefs.GetInt("NewPlayerPackageNextDay"));
        Assert.Null(Find<MoneyForVideo>());

        UIManager.Instance.CloseCanvas(CanvasName.CanvasNewGift);
        // A second win on the same day does not reopen the new-player gift.
        UIManager.Instance.OpenCanvas(CanvasName.CanvasWin);
        EngineHost.Run(3.2f);
        Assert.Null(Find<UINewGift>());
    }

    [Fact]
    public void LostWaveRestartsTheGateAndOffersGemsForVideoFromWaveSix()
    {
        Load(GameScenes.FirstScene, 0.5f);
        MainController main = StationInjector.the.InjectInstance<MainController>();
        // The gate is at zero life when the wave is lost; after the lose screen it is back to its
        // base life.
        main.wallLife = 0;
        PlayerPrefsController.playerWave = 5;
        UIManager.Instance.OpenCanvas(CanvasName.CanvasLose);
        EngineHost.Run(2f);
        Assert.Null(Find<MessageLose>());
        Assert.Equal(main.wallBaseLife, main.wallLife);
        Assert.Null(Find<MoneyForVideo>());

        // At wave 5 a loss offers no video; from wave 6 it offers gems for a video.
        PlayerPrefsController.playerWave = 6;
        UIManager.Instance.OpenCanvas(CanvasName.CanvasLose);
        EngineHost.Run(2f);
        Assert.Equal(Items.Gem, Find<MoneyForVideo>().item);
    }
}
