/*
 * Drives a per-mercenary panel that works in two modes chosen by the static IsStore flag: a
 * purchase view, and an adventure view that adds timers and reward collection. Adventure state
 * lives in PlayerPrefs under the keys "AdventureTime"+i (the end time as a string),
 * "TimeOfAdventure"+i and "Difficulty"+i. GetNowTime turns these into remaining seconds, Update
 * counts them down, and UpdatePanel redraws when one reaches zero. AdventureOver, the ad-doubled
 * branch of DoubleAwardOrPromptlyRecall and CostGemsToCallBack each pay a reward, delete the three
 * keys, record the amounts in getGold and getGems, and open the award panel, where OpenBox
 * displays those amounts.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class UIStoreMercenaries : MonoBehaviour
{
    /// <summary>
    /// Static and set outside this class; when true, UpdatePanel draws the adventure view and
    /// Update runs the countdowns, otherwise the purchase view is drawn.
    /// </summary>
    public static bool IsStore;

    /// <summary>
    /// This and the other UI arrays are indexed by mercenary index and looped up to
    /// PlayerPrefsController.UnitsTechMercenary.Length, so each must have at least that many
    /// entries or the loops throw IndexOutOfRangeException.
    /// </summary>
    public Text[] textPriceMercenary;
    public Text[] textRequirementMercenary;
    public GameObject[] buttonMercenarys;
    public GameObject[] mercenaryTitle;
    public GameObject[] mercenaryUnlockedShow;
    public GameObject[] mercenaryUnlockedHide;
    public GameObject[] mercenaryADS;
    public GameObject[] CallBackText;
    public Text[] UnLockedHideText;


    public GameObject[] mercenaryAdventure;
    public GameObject[] mercenaryBack;

    public Sprite InAdventure;
    public Sprite AdventureOut;

    public Text[] AdventureTimeText;
    public Text[] AdventBtnText;
    public Text[] BackText;

    /// <summary>
    /// Index of the owned mercenary last clicked in ButtonBuyMercenary; it is static so it can be
    /// read after the store closes.
    /// </summary>
    public static int MerAdventureTansuo;

    /// <summary>
    /// Fixed at nine slots, like costTime and AdventureTimeOver, so UnitsTechMercenary.Length must
    /// not exceed 9; filled only by UpdateIsAdventrue with each parsed end time.
    /// </summary>
    private DateTime[] mereAdventrueTime = new DateTime[9];
    /// <summary>
    /// Seconds left per mercenary; set from the saved end time in GetNowTime and reduced by frame
    /// time in Update.
    /// </summary>
    private float[] costTime = new float[9];
    /// <summary>
    /// True once a mercenary's adventure has ended and its reward is waiting; cleared again after
    /// any payout and at the start of GetNowTime.
    /// </summary>
    public static bool[] AdventureTimeOver = new bool[9];

    /// <summary>
    /// Gem price of the pending early recall, set together with backMercenary in
    /// DoubleAwardOrPromptlyRecall and read by CostGemsToCallBack.
    /// </summary>
    private int CostBackGem;

    private int backMercenary;
    private UIStoreMenu uiStoreMenu;
    private SfxUIController sfxUIController;


    public GameObject GetAwardPanel;
    public Text CostText;
    public Sprite OpenBoxSpr;
    public Sprite CloseBoxSpr;
    public Image GoldBox;

    public GameObject CostPanel;


    /// <summary>
    /// Amounts paid by the most recent payout, kept only so OpenBox can display them.
    /// </summary>
    private int getGold;
    private int getGems;

    /// <summary>
    /// Must run before any button handler, since those handlers play sounds through
    /// sfxUIController.
    /// </summary>
    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;

        UpdatePanel();
    }

    /// <summary>
    /// Re-reads the saved end times each time the panel is shown and hides both popups, so a
    /// leftover award or cost popup does not reappear.
    /// </summary>
    void OnEnable()
    {
        GetNowTime();
        GetAwardPanel.SetActive(false);
        CostPanel.SetActive(false);
    }

    /// <summary>
    /// Handles three cases. If the mercenary is not owned but the completion requirement is met, it
    /// is bought when gems suffice, otherwise a gem-shortage notice is raised. If it is owned and
    /// the requirement is met, the store closes and the map is asked to start exploring with it. In
    /// every other case, including an owned mercenary whose requirement is unmet, nothing happens
    /// and no sound plays.
    /// </summary>
    public void ButtonBuyMercenary(int mercenaryIndex)
    {
        if (!PlayerPrefsController.UnitsTechMercenary[mercenaryIndex]
            && PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[mercenaryIndex])
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            if (PlayerPrefsController.playerGems >= ConfigPrefsController.storePriceMercenary[mercenaryIndex]) 
            {
                // AutoSave is called after BuyMercenary, so the save captures the purchase.
                StationEngine autosave = StationInjector.the.InjectInstance<StationEngine>();
                sfxUIController.PlaySound(SfxUI.ClickBuy);
                uiStoreMenu.BuyMercenary(mercenaryIndex);
                autosave.AutoSave();
            }
            else
            {
                // The full price is passed as the lacking amount, not the shortfall.
                NotificationManager.RaiseItemLack(Items.Gem, ConfigPrefsController.storePriceMercenary[mercenaryIndex], nameof(ButtonBuyMercenary));
            }
        }
        else if (PlayerPrefsController.UnitsTechMercenary[mercenaryIndex] 
             && PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[mercenaryIndex])
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            Debug.Log(PlayerPrefsController.UnitsTechMercenary[mercenaryIndex]);
            uiStoreMenu.ButtonClose();
            // The map flag and the chosen index are both set before makeshow is invoked, so that
            // callback already sees them.
            UIMapController.ISexplore = true;
            MerAdventureTansuo = mercenaryIndex;

            // makeshow is a delegate that may be unassigned; invoking a null one would throw
            // NullReferenceException.
            if (UIMapController.makeshow != null)
            {
                UIMapController.makeshow();
            }

        }

    }
    public void UpdatePanel()
    {
        // Purchase view. Adventure widgets are cleared first. An owned mercenary with its
        // requirement met is shown as unlocked with a disabled button, an unowned one with its
        // requirement met shows its price on an enabled button, and anything else, owned or not,
        // shows the requirement text.
        if (!IsStore)
        {
            for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
            {
                mercenaryAdventure[i].SetActive(false);
                mercenaryBack[i].SetActive(false);
                AdventureTimeText[i].text = "";

                if (PlayerPrefsController.UnitsTechMercenary[i] && PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[i])
                {
                    buttonMercenarys[i].SetActive(true);
                    mercenaryUnlockedShow[i].SetActive(true);
                    mercenaryUnlockedHide[i].SetActive(false);
                    textRequirementMercenary[i].gameObject.SetActive(false);
                    buttonMercenarys[i].GetComponent<Button>().interactable = false;
                    UnLockedHideText[i].text = I2.Loc.ScriptLocalization.Get("TUTORIAL/unlock_title");
                }
                else if (PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[i])
                {

                    buttonMercenarys[i].SetActive(true);
                    // The custom format groups digits with the current culture's separator, so
                    // 1500 becomes "1,500" under an English culture and 0 becomes "0".
                    textPriceMercenary[i].text = ConfigPrefsController.storePriceMercenary[i].ToString("###,###,##0");
                    textRequirementMercenary[i].gameObject.SetActive(false);
                    mercenaryUnlockedShow[i].SetActive(false);
                    mercenaryUnlockedHide[i].SetActive(true);
                    buttonMercenarys[i].GetComponent<Button>().interactable = true;
                }
                else
                {
                    buttonMercenarys[i].SetActive(false);
                    textRequirementMercenary[i].gameObject.SetActive(true);
                    // A requirement of 75 formats as "75", so the label ends in " 75%".
                    textRequirementMercenary[i].text = I2.Loc.ScriptLocalization.Get("STORE/character_requirement") + " " +  ConfigPrefsController.storeRequirementMercenary[i].ToString("###.#") + "%";
                    mercenaryUnlockedShow[i].SetActive(false);
                    mercenaryUnlockedHide[i].SetActive(false);
                }



            }
        }
        else
        {
            // Adventure view. An owned mercenary is shown as in progress, finished or idle
            // according to its saved key and AdventureTimeOver. An unowned one is shown for
            // purchase or with its requirement, as in the purchase view.
            for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
            {
                if (PlayerPrefsController.UnitsTechMercenary[i])
                {
                    // The presence of this key is what marks a mercenary as out on an adventure.
                    if (PlayerPrefs.HasKey("AdventureTime" + i))
                    {
                        // Still running: the button is disabled with the InAdventure sprite and
                        // the recall text is shown; Update fills AdventureTimeText every frame.
                        if (!AdventureTimeOver[i])
                        {
                            textRequirementMercenary[i].gameObject.SetActive(false);

                            AdventureTimeText[i].gameObject.SetActive(true);
                            mercenaryUnlockedHide[i].SetActive(false);
                            mercenaryAdventure[i].SetActive(true);

                            mercenaryBack[i].SetActive(true);
                            AdventureTimeText[i].text = "";
                            buttonMercenarys[i].SetActive(false);
                            mercenaryUnlockedShow[i].SetActive(false);
                            AdventBtnText[i].text = I2.Loc.ScriptLocalization.Get("NORMAL/InTheAdventure");
                            mercenaryAdventure[i].GetComponent<Image>().sprite = InAdventure;
                            mercenaryAdventure[i].GetComponent<Button>().interactable = false;
                            mercenaryADS[i].gameObject.SetActive(false);
                            BackText[i].gameObject.SetActive(false);
                            CallBackText[i].gameObject.SetActive(true);


                        }
                        else
                        {
                            // Finished: the button is enabled with the AdventureOut sprite, and
                            // the ad-doubling control and collect text are shown.
                            textRequirementMercenary[i].gameObject.SetActive(false);
                            mercenaryUnlockedHide[i].SetActive(false);
                            mercenaryAdventure[i].SetActive(true);

                            mercenaryBack[i].SetActive(true);
                            AdventureTimeText[i].text = "";
                            buttonMercenarys[i].SetActive(false);
                            mercenaryUnlockedShow[i].SetActive(false);
                            AdventBtnText[i].text = I2.Loc.ScriptLocalization.Get("NORMAL/ExplorationComplete");
                            mercenaryAdventure[i].GetComponent<Image>().sprite = AdventureOut;
                            mercenaryAdventure[i].GetComponent<Button>().interactable = true;
                            mercenaryADS[i].gameObject.SetActive(true);
                            BackText[i].gameObject.SetActive(true);
                            CallBackText[i].gameObject.SetActive(false);
                        }
                    }
                    else 
                    {
                        // Owned and idle, so the main button is relabelled for sending the
                        // mercenary on an adventure.
                        UnLockedHideText[i].text = I2.Loc.ScriptLocalization.Get("NORMAL/Adventure");
                        textRequirementMercenary[i].gameObject.SetActive(false);

                        mercenaryUnlockedHide[i].SetActive(false);
                        mercenaryAdventure[i].SetActive(false);
                        mercenaryBack[i].SetActive(false);
                        AdventureTimeText[i].text = "";
                        buttonMercenarys[i].SetActive(true);
                        buttonMercenarys[i].GetComponent<Button>().interactable = true;
                        mercenaryUnlockedShow[i].SetActive(true);

                    }
                }
                else if (!PlayerPrefsController.UnitsTechMercenary[i] && PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[i])
                {

                    buttonMercenarys[i].SetActive(true);
                    textPriceMercenary[i].text = ConfigPrefsController.storePriceMercenary[i].ToString("###,###,##0");
                    textRequirementMercenary[i].gameObject.SetActive(false);
                    mercenaryUnlockedShow[i].SetActive(false);
                    mercenaryUnlockedHide[i].SetActive(true);
                    buttonMercenarys[i].GetComponent<Button>().interactable = true;
                    mercenaryAdventure[i].SetActive(false);
                    mercenaryBack[i].SetActive(false);
                    AdventureTimeText[i].text = "";
                } else if (!PlayerPrefsController.UnitsTechMercenary[i])
                {
                    buttonMercenarys[i].SetActive(false);
                    textRequirementMercenary[i].gameObject.SetActive(true);
                    textRequirementMercenary[i].text = I2.Loc.ScriptLocalization.Get("STORE/character_requirement") + " " + ConfigPrefsController.storeRequirementMercenary[i].ToString("###.#") + "%";
                    mercenaryUnlockedShow[i].SetActive(false);
                    mercenaryUnlockedHide[i].SetActive(false);
                    mercenaryAdventure[i].SetActive(false);
                    mercenaryBack[i].SetActive(false);
                    AdventureTimeText[i].text = "";
                }
            }

        }

    }

    /// <summary>
    /// Marks every mercenary with a saved end time as being on an adventure; the continue skips the
    /// ownership branches for it. Unlike the purchase view, an owned idle mercenary gets an enabled
    /// button here.
    /// </summary>
    public void UpdateIsAdventrue()
    {
        for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
        {
            if (PlayerPrefs.HasKey("AdventureTime" + i))
            {
                buttonMercenarys[i].gameObject.SetActive(false);
                mercenaryBack[i].SetActive(true);
                mercenaryAdventure[i].SetActive(true);
                mercenaryAdventure[i].GetComponent<Image>().sprite = InAdventure;
                // DateTime.Parse throws FormatException if the saved string is not a valid date,
                // and parses it using the current culture.
                mereAdventrueTime[i] = DateTime.Parse(PlayerPrefs.GetString("AdventureTime" + i));

                AdventureTimeText[i].gameObject.SetActive(true);

                continue;
            }
            else if (!PlayerPrefsController.UnitsTechMercenary[i])
            {
                if (PlayerPrefsController.GetEmpireCompleted() >= ConfigPrefsController.storeRequirementMercenary[i])
                {

                    buttonMercenarys[i].SetActive(true);
                    textPriceMercenary[i].text = ConfigPrefsController.storePriceMercenary[i].ToString("###,###,##0");
                    textRequirementMercenary[i].gameObject.SetActive(false);
                    mercenaryUnlockedShow[i].SetActive(false);
                    mercenaryUnlockedHide[i].SetActive(true);
                    buttonMercenarys[i].GetComponent<Button>().interactable = true;
                }
                else
                {
                    buttonMercenarys[i].SetActive(false);
                    textRequirementMercenary[i].gameObject.SetActive(true);
                    textRequirementMercenary[i].text = I2.Loc.ScriptLocalization.Get("STORE/character_requirement") + " " +  ConfigPrefsController.storeRequirementMercenary[i].ToString("###.#") + "%";
                    mercenaryUnlockedShow[i].SetActive(false);
                    mercenaryUnlockedHide[i].SetActive(false);
                }
            }
            else
            {
                buttonMercenarys[i].SetActive(true);
                mercenaryUnlockedShow[i].SetActive(true);
                mercenaryUnlockedHide[i].SetActive(false);
                textRequirementMercenary[i].gameObject.SetActive(false);
                buttonMercenarys[i].GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the countdown state from saved data, starting every flag at false. It tests for
    /// "TimeOfAdventure"+i but parses "AdventureTime"+i, so the two keys must always be saved and
    /// deleted together.
    /// </summary>
    public void GetNowTime()
    {
        for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
        {
            AdventureTimeOver[i] = false;
            if (PlayerPrefs.HasKey("TimeOfAdventure" + i))
            {
                float useTime = PlayerPrefs.GetFloat("TimeOfAdventure" + i);
                // Example: an end time of 10:30:00 read at 10:00:00 leaves 1800 seconds; read at
                // 10:31:00 it is negative, so the flag is set and costTime keeps its old value.
                TimeSpan timeLeft = DateTime.Parse(PlayerPrefs.GetString("AdventureTime" + i)) - DateTime.Now;//当前时间
                if (timeLeft.TotalSeconds <= 0)
                {
                    AdventureTimeOver[i] = true;
                }
                else
                {
                    costTime[i] = (float)timeLeft.TotalSeconds;
                    AdventureTimeOver[i] = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs on frame time, not the clock, so it is resynchronised with the saved
        // end time only when OnEnable calls GetNowTime.
        if (IsStore)
        {
            for (int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
            {
                if ((!AdventureTimeOver[i]) && PlayerPrefsController.UnitsTechMercenary[i])
                {
                    if (PlayerPrefs.HasKey("TimeOfAdventure" + i))
                    {
                        costTime[i] -= Time.deltaTime;
                        // The cast truncates, so 59.7 seconds shows as "00:00:59".
                        AdventureTimeText[i].text = SecondsAsFormattedStringNew((int)costTime[i]);
                        // Setting the flag stops further countdown for this mercenary, so
                        // UpdatePanel is called once, when the time crosses zero.
                        if (costTime[i] <= 0)
                        {
                            AdventureTimeOver[i] = true;
                            UpdatePanel();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pays the normal reward for a finished adventure; calls without a saved adventure do nothing.
    /// The reward methods are called once to pay and once to record, so the shown amount matches
    /// the paid amount only if they return the same value each time.
    /// </summary>
    public void AdventureOver(int index)
    { 
        if (PlayerPrefs.HasKey("TimeOfAdventure" + index))
        {
            int difficulty = PlayerPrefs.GetInt("Difficulty" + index);
            sfxUIController.PlaySound(SfxUI.ClickDefault);

            PlayerPrefsController.playerMoney += AdventureData.self.GetCityCoinReward(difficulty);
            PlayerPrefsController.playerGems += AdventureData.self.GetCityGemReward(difficulty);
            getGems = AdventureData.self.GetCityGemReward(difficulty);
            getGold = AdventureData.self.GetCityCoinReward(difficulty);

            // All three keys go together, keeping the pairing that GetNowTime relies on; after
            // this UpdatePanel draws the mercenary as idle.
            PlayerPrefs.DeleteKey("AdventureTime" + index);
            PlayerPrefs.DeleteKey("TimeOfAdventure" + index);
            PlayerPrefs.DeleteKey("Difficulty" + index);


            if (UIMapController.makeshow != null)
            {
                UIMapController.makeshow();
            }
            UpdatePanel();
            OpenAwardPanel();
            AdventureTimeOver[index] = false;
        }
    }
    /// <summary>
    /// 双倍收益/立即召回
    /// </summary>
    /// <param name="index"></param>
    public void DoubleAwardOrPromptlyRecall(int index)
    {
        // A finished adventure offers double the reward for watching an ad. A running one opens
        // the gem cost popup, and the recall itself happens in CostGemsToCallBack.
        if (PlayerPrefs.HasKey("TimeOfAdventure" + index))
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            // 双倍收益
            if (AdventureTimeOver[index])
            {
                // All payment and key deletion happen inside this callback, so if ADMgr never
                // invokes it nothing changes. Example: rewards of 100 coins and 5 gems pay and
                // show 200 coins and 10 gems.
                ADMgr.ShowAdAndVideo(ADPos.Video_MainHomeGem,()=> {
                    int difficulty = PlayerPrefs.GetInt("Difficulty" + index);
                    PlayerPrefsController.playerMoney += AdventureData.self.GetCityCoinReward(difficulty) * 2;
                    PlayerPrefsController.playerGems += AdventureData.self.GetCityGemReward(difficulty) * 2;
                    getGems = AdventureData.self.GetCityGemReward(difficulty) * 2;
                    getGold = AdventureData.self.GetCityCoinReward(difficulty) * 2;
                    PlayerPrefs.DeleteKey("AdventureTime" + index);
                    PlayerPrefs.DeleteKey("TimeOfAdventure" + index);
                    PlayerPrefs.DeleteKey("Difficulty" + index);

                    OpenAwardPanel();
                    AdventureTimeOver[index] = false;
                    UpdatePanel(); 
                    if (UIMapController.makeshow != null)
                    {
                        UIMapController.makeshow();
                    }
                }, "");
            }
            // 立即召回
            else
            {
                // The price and index are stored in fields because the confirmation arrives later,
                // through CostGemsToCallBack.
                int difficulty = PlayerPrefs.GetInt("Difficulty" + index);
                CostBackGem = AdventureData.self.GetCostGems(difficulty);
                backMercenary = index;
                CostPanel.SetActive(true);
                CostText.text = CostBackGem.ToString();
            }

        }
    }

    /// <summary>
    /// Confirms the recall chosen in DoubleAwardOrPromptlyRecall, using the stored price and index.
    /// A balance equal to the price is enough. Example: 50 gems, a price of 20 and a gem reward of
    /// 5 leave 35 gems. When gems are short, a notice is raised and the cost popup stays open.
    /// </summary>
    public void CostGemsToCallBack()
    {
        if (CostBackGem <= PlayerPrefsController.playerGems)
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            PlayerPrefsController.playerGems -= CostBackGem;
            // The normal, not doubled, reward is paid, since the adventure was cut short.
            int difficulty = PlayerPrefs.GetInt("Difficulty" + backMercenary);
            PlayerPrefsController.playerMoney += AdventureData.self.GetCityCoinReward(difficulty);
            PlayerPrefsController.playerGems += AdventureData.self.GetCityGemReward(difficulty);
            getGems = AdventureData.self.GetCityGemReward(difficulty);
            getGold = AdventureData.self.GetCityCoinReward(difficulty);
            PlayerPrefs.DeleteKey("AdventureTime" + backMercenary);
            PlayerPrefs.DeleteKey("TimeOfAdventure" + backMercenary);
            PlayerPrefs.DeleteKey("Difficulty" + backMercenary);

            UpdatePanel();
            CostPanel.SetActive(false);
            AdventureTimeOver[backMercenary] = false;
            OpenAwardPanel();
            if (UIMapController.makeshow != null)
            {
                UIMapController.makeshow();
            }
        }
        else
        {
            NotificationManager.RaiseItemLack(Items.Gem, CostBackGem, nameof(CostGemsToCallBack));

        }
    }
    /// <summary>
    /// Cancels the recall; CostBackGem and backMercenary keep their values until the next recall
    /// overwrites them.
    /// </summary>
    public void CloseCostPanel()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        CostPanel.SetActive(false);
    }

    /// <summary>
    /// Shows the closed box; the balances have already changed, and OpenBox only opens the box to
    /// show the amounts.
    /// </summary>
    public void OpenAwardPanel()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        GetAwardPanel.SetActive(true);
        GoldBox.sprite = CloseBoxSpr;
    }
    /// <summary>
    /// Shows the reward already paid. A coin entry is always shown, even when it is 0. A gem entry
    /// is added only when gems were earned.
    /// </summary>
    public void OpenBox()
    {
        // Swapping to the open sprite before creating the reward list makes the box appear opened
        // as the rewards are shown.
        sfxUIController.PlaySound(SfxUI.AdventureAward);
        GoldBox.sprite = OpenBoxSpr;

        List<RewardData> rewards = new List<RewardData>();

        RewardData reward = new RewardData();
        reward.item = Items.Coin;
        reward.number = getGold;
        rewards.Add(reward);

        if (getGems != 0)
        {
            RewardData gemReward = new RewardData();
            gemReward.item = Items.Gem;
            gemReward.number = getGems;
            rewards.Add(gemReward);
        }
        RewardManager.instance.CreateReward(rewards);
        GetAwardPanel.SetActive(false);

    }

    /// <summary>
    /// Builds an "HH:MM:SS" string, padding each part below 10 with a leading zero. Example: 3725
    /// gives hours 1 as "01:", leaves 125, gives minutes 2 as "02:", leaves 5 as "05", for
    /// "01:02:05". Hours are not capped, so 36000 gives "10:00:00" and 360000 gives "100:00:00".
    /// Zero or a negative input falls through every branch to "00:00:00".
    /// </summary>
    public static string SecondsAsFormattedStringNew(int timeInSeconds)
    {
        string timerText = "";

        if (timeInSeconds >= HOUR)
        {
            int hours = timeInSeconds / HOUR;
            timerText += string.Format("{0}:", hours);
            if (hours <= 9)
            {
                // The zero is put in front of the text already built, which holds only the hours
                // at this point.
                timerText = "0" + timerText;
            }
            timeInSeconds -= hours * HOUR;
        }
        else
        {
            timerText = "00:";
        }

        if (timeInSeconds >= MINUTE)
        {
            int minutes = timeInSeconds / MINUTE;
            if (minutes <= 9)
            {
                timerText += "0" + string.Format("{0}:", minutes);
            }
            else
            {
                timerText += string.Format("{0}:", minutes);
            }
            timeInSeconds -= minutes * MINUTE;
        }
        else
        {
            timerText += "00:";
        }

        if (timeInSeconds > 0)
        {
            if (timeInSeconds <= 9)
            {
                timerText += "0" + string.Format("{0}", timeInSeconds);
            }
            else
            {
                timerText += string.Format("{0}", timeInSeconds);
            }
        }
        else
        {
            timerText += "00";
        }

        return timerText;
    }

    public const int DAY = 24 * 60 * 60;    // 1 day = 24 hours * 60 minutes
    public const int HOUR = 60 * 60;        // 1 hour = 60 minutes * 60 seconds
    public const int MINUTE = 60;           // 1 minute = 60 seconds
    public const int SECOND = 1;            // 1 second = 1 second

}
