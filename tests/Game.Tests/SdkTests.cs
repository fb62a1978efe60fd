using System;
using System.Collections.Generic;
using System.Linq;
using FENRETEC;
using GooglePlayGames;
using JALNETRO;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    [Fact]
    public void PaymentHandsOnProductsChargesFailUnpaidAndListsDetails()
    {
        Load(GameScenes.FirstScene);
        Assert.Contains("com.example.game.charge1", AndroidJava.Payment.products);

        bool? paid = null;
        // The charge creates a callback object; two steps later the charge has answered unpaid and
        // that object is gone.
        GMGSDK.DoCharge(1, true, 0, 0, ok => paid = ok);
        Assert.NotNull(GameObject.FindObjectsOfType<U3DPayCallback>().FirstOrDefault());
        EngineHost.Step();
        EngineHost.Step();
        Assert.False(paid);
        Assert.Empty(GameObject.FindObjectsOfType<U3DPayCallback>());

        var payment = new Payment_GP();
        payment.doInit();
        List<int> valid = new List<int> { 0 };
        Dictionary<int, SkuDetails> details = null;
        // Both requests are answered on the next step: the month check hands back null in place of
        // the list of valid ids, and the detail request gives an entry for each asked index.
        payment.CheckMulMonthValidate(new List<int> { 1 }, ids => valid = ids);
        payment.GetChargesDetail(new List<int> { 2, 4 }, d => details = d);
        EngineHost.Step();
        Assert.Null(valid);
        Assert.Equal(new[] { 2, 4 }, details.Keys.OrderBy(k => k));
        Assert.Equal("$ 4.99", details[4].getDisplayPrice());
        Assert.Equal("$ 1.99", GMGSDK.getChargeDetailImmediate(2).getDisplayPrice());
        Assert.Contains("\"chargeIndex\":4", payment.GetChargeDetailImmediate("com.example.game.charge4"));
    }

    [Fact]
    public void AccountGivesDefaultsBeforeInitAndIsNotSignedInAfter()
    {
        Load(GameScenes.FirstScene);
        var user = new User_GP();
        string cdKeyAnswer = null;
        // Before doInit the account returns fixed defaults: channel 9999999, the given default for
        // remote values and an empty uid.
        user.getCDKey("CODE", (answer, items) => cdKeyAnswer = answer);
        Assert.Equal("9999999", user.getChannelId());
        Assert.Equal(7, user.getRemoteLongParam("k", 7));
        Assert.Equal("", user.getUid());

        // After doInit with the SDKLinkUI callback, the code answer reports false with no items,
        // and the account gives empty strings, including an empty channel, and the given defaults.
        user.doInit(GameObject.Find("SDKLinkUI").GetComponent<SDKCallbackInf>());
        List<GRewardItem> rewarded = new List<GRewardItem>();
        user.getCDKey("CODE", (answer, items) => { cdKeyAnswer = answer; rewarded = items; });
        EngineHost.Step();
        Assert.Contains("\"result\":false", cdKeyAnswer);
        Assert.Null(rewarded);
        Assert.Equal("", user.getNickName());
        Assert.Equal("", user.getUid());
        Assert.Equal("", user.getChannelId());
        Assert.Equal("d", user.getRemoteStringParam("k", "d"));
        Assert.True(user.getRemoteBooleanParam("k", true));
        Assert.Equal(2.5, user.getRemoteDoubleParam("k", 2.5));
    }

    [Fact]
    public void GameRequestAnswerThatIsNoNumberGivesMinusOneAndNoCallbackIsSkipped()
    {
        Load(GameScenes.FirstScene);
        var user = new User_GP();
        user.doInit(GameObject.Find("SDKLinkUI").GetComponent<SDKCallbackInf>());
        int type = 5;
        // An answer that isn't a number reaches the callback as -1; the request sent with a null
        // callback must not throw.
        user.sendGameRequest("hi", t => type = t);
        user.sendGameRequest("hi", null);
        EngineHost.Step();
        Assert.Equal(-1, type);
        Assert.DoesNotContain(LogType.Exception, logTypes);
    }

    [Fact]
    public void ThirdUserParseReadsFieldsAndKeepsDefaultScore()
    {
        // A numeric id becomes its text, a missing gender becomes empty, the icon field fills
        // avatar, and a score that isn't a number leaves it at 0 while "33" parses.
        var user = ThirdUser.Parse(new Dictionary<string, object> { { "id", 12 }, { "name", "Ann" }, { "score", "high" }, { "icon", "a.png" } });
        Assert.Equal("12", user.id);
        Assert.Equal("Ann", user.name);
        Assert.Equal("", user.gender);
        Assert.Equal(0, user.score);
        Assert.Equal("a.png", user.avatar);
        Assert.Equal(33, ThirdUser.Parse(new Dictionary<string, object> { { "score", "33" } }).score);
    }

    [Fact]
    public void SdkStartsWithServerDefaultsAndVideoMutesSoundUntilWatched()
    {
        Load(GameScenes.FirstScene);
        Assert.Equal("SDKLinkUI", AndroidJava.GPSDK.callbackObjectName);
        var none = new Dictionary<string, object>();
        // On an empty parameter dictionary each typed lookup returns its own default.
        Assert.Equal(7, none.getServerParams("k", 7));
        Assert.Equal("s", none.getServerParams("k", "s"));
        Assert.True(none.getServerParams("k", true));

        PlayerPrefsController.isSfx = true;
        PlayerPrefsController.isMusic = false;
        int rewarded = 0;
        // While the video plays, sound effects are muted and the ad state is Playing; when it ends
        // the reward runs once, effects return on, music stays off as it was, and the state is
        // back to Idle.
        ADMgr.ShowAdAndVideo(ADPos.Video_Gift, () => rewarded++);
        Assert.False(PlayerPrefsController.isSfx);
        Assert.Equal(ADState.Playing, ADMgr.CurState);
        EngineHost.Run(0.2f);
        Assert.Equal(1, rewarded);
        Assert.True(PlayerPrefsController.isSfx);
        Assert.False(PlayerPrefsController.isMusic);
        Assert.Equal(ADState.Idle, ADMgr.CurState);
    }

    [Fact]
    public void AnalyticsLogsEachEventAndUniqueEventsOnlyOnce()
    {
        Load(GameScenes.FirstScene);
        var firebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        firebase.SendCustomAnalitic(AnaliticConstants.buyChest, new[] { "chest", "price" }, new[] { "gold", "100" });
        // The second send of the same unique event logs nothing, so each unique event appears once
        // in the log.
        firebase.SendUniqueAnalitic("TutorialStep_7", 1);
        firebase.SendUniqueAnalitic("TutorialStep_7", 1);
        firebase.SendUniqueAnalitic("TutorialStep_11", 1);
        Assert.Single(log, l => l == "Analytics event buyChest {chest=gold, price=100}");
        Assert.Single(log, l => l.Contains("unique event TutorialStep_7"));
        Assert.Single(log, l => l.Contains("unique event TutorialStep_11"));
    }

    [Fact]
    public void SignInFailureWindowRetriesAndFailsAgainThenContinues()
    {
        Load(GameScenes.FirstScene, 0.5f);
        Assert.Equal("BaseScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        UIGPGError window = Find<UIGPGError>();
        int attempts = PlayGamesPlatform.attempts;

        // Retrying destroys this window, counts one more sign-in attempt and stays signed out, so
        // a new error window appears.
        window.RetryConnection();
        EngineHost.Step();
        Assert.True(window == null);
        Assert.Equal(attempts + 1, PlayGamesPlatform.attempts);
        Assert.False(StationInjector.the.InjectInstance<StationEngineGPG>().isSignedIn);

        // Continuing closes the window without another attempt.
        Find<UIGPGError>().ContinueGame();
        EngineHost.Step();
        Assert.Null(Find<UIGPGError>());
        Assert.Equal(attempts + 1, PlayGamesPlatform.attempts);
    }

    [Fact]
    public void AdsReachTheSdkOnlyForPlayersWithAds()
    {
        Load(GameScenes.FirstScene);
        var ads = StationInjector.the.InjectInstance<StationEngineAds>();
        int videos = AndroidJava.AdSDK.videosShown, interstitials = AndroidJava.AdSDK.adsAsked, banners = AndroidJava.AdSDK.bannersAsked;
        // With no purchases a rewarded video is available but no interstitial, so the interstitial
        // call logs no showing.
        Assert.True(ads.CheckVideoReward());
        Assert.False(ads.CheckInterstitial());
        ads.ShowVideoReward(StationEngineFirebase.AnalyticsAdsPosition.Select_Character);
        ads.ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition.Map);
        ads.ShowBanner(StationEngineFirebase.AnalyticsAdsPosition.Map, AdsBannerPosition.Top);
        EngineHost.Run(0.2f);
        Assert.Contains("Video reward watched at Select_Character", log);
        Assert.DoesNotContain("Interstitial shown at Map", log);
        Assert.Contains("Banner at Map (Top): nothing to show", log);

        // A VIP player has banners, interstitials and videos all disabled.
        PlayerPrefs.SetInt("vipUser", 1);
        Assert.False(ads.IsEnableBanners() || ads.IsEnableInterstitials() || ads.IsEnableVideoRewards() || ads.CheckVideoReward());
        PlayerPrefs.SetInt("vipUser", 0);
        PlayerPrefs.SetInt("IsRemoveADs", 1);
        ads.ShowVideoReward(StationEngineFirebase.AnalyticsAdsPosition.Map);
        ads.ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition.Map);
        ads.ShowBanner(StationEngineFirebase.AnalyticsAdsPosition.Map, AdsBannerPosition.Bottom);
        EngineHost.Run(0.2f);
        // Across both rounds each of the three SDK counters rises by exactly one.
        Assert.Equal(new[] { videos + 1, interstitials + 1, banners + 1 }, new[] { AndroidJava.AdSDK.videosShown, AndroidJava.AdSDK.adsAsked, AndroidJava.AdSDK.bannersAsked });
    }

    [Fact]
    public void AndroidUtilsFindsInstalledPackagesAndCopiesToClipboard()
    {
        // The app's own package counts as installed; an unknown package does not.
        Assert.True(AndroidUtils.CheckPackageAppIsPresent(Application.identifier));
        Assert.False(AndroidUtils.CheckPackageAppIsPresent("com.other.app"));
        AndroidUtils.CopyToClipboard("GIFT-123");
        Assert.Equal("GIFT-123", AndroidJava.ClipboardManager.primaryClip.text);
    }
}
