using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The timed special offer. Once the player reaches the offer's wave an offer of gems plus gold or XP
/// is made for offerDuration seconds: the bar (CanvasShowOffer) shows its timer over the base, the
/// offer menu its contents and price. The offer's end time and contents are saved in PlayerPrefs.
/// </summary>
public class OfferController : MonoBehaviour
{
    public float offerDuration = 3600f;
    // The timer blinks in the last warnTime seconds.
    public float warnTime = 300f;
    public int firstOfferWave = 5;
    public int wavesBetweenOffers = 5;
    // Discount shown on the offer menu, in percent.
    public int offerDiscount = 50;
    public int goldPerWave = 1000;
    public int xpPerWave = 200;

    // 0 gold, 1 XP.
    public int offerToShow;
    public int gemsToGive;
    public int goldToGive;
    public int xpToGive;
    public float timeLeft;
    public bool isShowing;
    public bool isShowingRate;
    public UIOfferMenuController offerMenu;

    private UIShowOfferController offerBar;

    public bool shouldWarnOffer { get { return timeLeft > 0 && timeLeft <= warnTime; } }
    public bool offerEnded { get { return timeLeft <= 0; } }

    void Awake()
    {
        StationInjector.the.SetObject<OfferController>(this);
        timeLeft = Mathf.Max(0, PlayerPrefs.GetInt("offerEnd", 0) - TimeManager.CurrentUnix());
        offerToShow = PlayerPrefs.GetInt("offerToShow", 0);
        gemsToGive = PlayerPrefs.GetInt("offerGems", 0);
        goldToGive = PlayerPrefs.GetInt("offerGold", 0);
        xpToGive = PlayerPrefs.GetInt("offerXP", 0);
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.unscaledDeltaTime;
            if (timeLeft <= 0)
            {
                EndOffer();
            }
        }
    }

    public string FormatTimer()
    {
        return TimeManager.SecondsAsFormat(Mathf.Max(0, Mathf.CeilToInt(timeLeft)));
    }

    /// <summary>
    /// Over the base: shows the running offer's bar, or makes a new offer once its wave is reached.
    /// The window that asks closes after asking, so the layers are read once it is gone.
    /// </summary>
    public void ShowOffer()
    {
        Invoke(nameof(ShowOfferOverTheBase), 0f);
    }

    void ShowOfferOverTheBase()
    {
        if (StationInjector.the.InjectInstance<UILayersController>().currentLayerIndex != 0)
            return;
        if (!offerEnded)
        {
            ShowBar();
        }
        else if (PlayerPrefsController.playerWave >= PlayerPrefs.GetInt("offerWave", firstOfferWave))
        {
            CreateOfferInstance();
        }
    }

    /// <summary>
    /// Makes a new offer now: the gem pack of the player's progress, gold or XP by wave, and shows it.
    /// </summary>
    public void CreateOfferInstance()
    {
        int wave = Mathf.Max(1, PlayerPrefsController.playerWave);
        List<StoreGem> storeGems = IAPManager.Instance.GetStoreGems();
        StoreGem storeGem = storeGems[Mathf.Min(wave / 10, storeGems.Count - 1)];
        int offerCount = PlayerPrefs.GetInt("offerCount", 0);
        offerToShow = offerCount % 2;
        gemsToGive = storeGem.count;
        goldToGive = goldPerWave * wave;
        xpToGive = xpPerWave * wave;
        timeLeft = offerDuration;

        PlayerPrefsController.offerRatio = offerDiscount;
        PlayerPrefs.SetInt("offerIndex", storeGem.id);
        PlayerPrefs.SetInt("offerCount", offerCount + 1);
        PlayerPrefs.SetInt("offerWave", wave + wavesBetweenOffers);
        PlayerPrefs.SetInt("offerEnd", (int)(TimeManager.CurrentUnix() + offerDuration));
        PlayerPrefs.SetInt("offerToShow", offerToShow);
        PlayerPrefs.SetInt("offerGems", gemsToGive);
        PlayerPrefs.SetInt("offerGold", goldToGive);
        PlayerPrefs.SetInt("offerXP", xpToGive);
        Debug.Log("Offer " + (offerToShow == 0 ? "gold" : "XP") + ": " + gemsToGive + " gems, pack " + storeGem.id);
        ShowBar();
    }

    void ShowBar()
    {
        // The bar resets isShowing when it goes.
        if (isShowing)
        {
            offerBar.UnhideButton();
            return;
        }
        isShowing = true;
        offerBar = UIManager.Instance.OpenCanvas(CanvasName.CanvasShowOffer, false, false).GetComponent<UIShowOfferController>();
        offerBar.Initialize(offerToShow);
        StationInjector.the.InjectInstance<StationEngineFirebase>().SendCustomAnalitic(AnaliticConstants.displayOffer, new[] { "type" }, new[] { offerToShow.ToString() });
    }

    /// <summary>
    /// The bar's button: opens the offer menu as a layer over the base.
    /// </summary>
    public void OpenOfferMenu()
    {
        if (offerMenu != null)
            return;
        GameObject menu = Instantiate(Resources.Load("UIWindows/CanvasOfferMenu")) as GameObject;
        menu.transform.SetParent(UIManager.Instance.uiRoot, false);
        offerMenu = menu.GetComponent<UIOfferMenuController>();
        StationInjector.the.InjectInstance<UILayersController>().AddLayer(menu);
        UIController.instance.SetCanvasGroupVisable(false);
        StationInjector.the.InjectInstance<StationEngineFirebase>().SendCustomAnalitic(AnaliticConstants.openOffer, new[] { "type" }, new[] { offerToShow.ToString() });
    }

    /// <summary>
    /// The offer was paid: its gems and its gold or XP are given, and the offer ends.
    /// </summary>
    public void CollectOffer()
    {
        List<RewardData> rewards = new List<RewardData>();
        rewards.Add(new RewardData { item = Items.Gem, number = gemsToGive });
        if (offerToShow == 0)
            rewards.Add(new RewardData { item = Items.Coin, number = goldToGive });
        else
            StationInjector.the.InjectInstance<MainController>().AddExpAndTryLevelUp(xpToGive);
        IAPManager.Instance.GetRewards(rewards);
        timeLeft = 0;
        EndOffer();
    }

    void EndOffer()
    {
        timeLeft = 0;
        PlayerPrefs.SetInt("offerEnd", 0);
        if (offerMenu != null)
            offerMenu.CloseWindow();
        if (offerBar != null)
            offerBar.HideButton();
    }
}
