/*
 * Shows the tavern window's daily-quest state from TavernController and lets the player start a
 * challenge, claim a reward or close the window. Awake injects its collaborators, subscribes to
 * the tavern timer, draws the weekly bar and calls UpdateWindow, which redraws chests, slots and
 * glows and then SetWindow, which picks which controls are visible. Claiming changes the
 * controller's counters first, then plays a chest animation whose last step calls RewardPlayer;
 * the fields gemsRewarded and unlockedHeroIndex carry the claim's outcome across that delay.
 * Tweened objects are kept in fields so OnDestroy can cancel them along with the timer
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TavernUIController : MonoBehaviour
{
    #region Cache
    private TavernController tavernController;
    private UIController uIController;
    private SfxUIController sfxController;
    private UpgradesController upgradesController;
    private TavernUIIcon tavernUIIcon;
    private MusicController musicController;
    private UILayersController uiLayersController;
    private StationEngineFirebase stationEngineFirebase;
    #endregion
    #region UI Settings
    /// <summary>
    /// Positions written to the texts' offsetMin, chosen by SetWindow according to which state is
    /// shown.
    /// </summary>
    public Vector2 challengeActiveTextPos;
    public Vector2 challengeInActiveTextPos;
    public Vector2 descriptionTextNotification;
    public Vector2 descriptionTextDefault;
    public GameObject descriptionSection;
    public Text descriptionText;
    public Text challengeText;
    public GameObject playButton;
    public GameObject claimButtonParentObject;
    public Button claimRewardButton;
    public Color completedColor;
    public Color defaultColor;
    public GameObject[] rewardGlow;
    public GameObject[] rewardGlowSilver;
    public GameObject[] rewardGlowGold;
    public GameObject[] currentChallengeGlow;
    public GameObject[] rewardObject;
    public GameObject notificationObject;
    public Image weeklyProgressBarFill;
    public GameObject challengeProgressBar;
    public GameObject weeklyProgressBar;
    public Image[] challengeSlotsFill;
    public Image challengeProgressFill;
    public Image heroSilhoutteImage;
    public Image notificationTick;
    public Image factionFlagImage;
    public Image[] rewardChestsImage;
    public Sprite rewardChestsOpen;
    public Sprite rewardChestsClosed;
    public Sprite[] heroSilhoutte = new Sprite[3];
    public Sprite[] factionFlagSprite = new Sprite[4];
    public Sprite currentChallengeFill;
    public Sprite challengeCompletedFill;
    public Sprite challengeCompletedHeroFill;
    public Sprite currentChallengeHeroFill;
    public Text[] gemRewardText;
    public RectTransform dayMarker;
    /// <summary>
    /// Subtracted from the marker's x so it lines up with the end of the weekly fill.
    /// </summary>
    public float dayMarkerOffset;
    /// <summary>
    /// If the first time is not consumed for the firebase event, it won't be updated untill the server is consumed for the first time.
    /// </summary>
    private static bool firstTime = true;
    /// <summary>
    /// Set by ClaimRewardButton and read by RewardPlayer once the chest animation ends; zero or
    /// less means the reward was a hero.
    /// </summary>
    private int gemsRewarded = 0;
    private int unlockedHeroIndex;
    #endregion
    /// <summary>
    /// The last objects given a tween, kept so OnDestroy can cancel their tweens.
    /// </summary>
    GameObject animatedChest,animatedGlow,animatedSilverGlow,animatedGoldGlow;
    #region MonoBehaviour
    public void Awake()
    {
        tavernController = StationInjector.the.InjectInstance<TavernController>();
        uIController = StationInjector.the.InjectInstance<UIController>();
        sfxController = StationInjector.the.InjectInstance<SfxUIController>();
        upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
        tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
        musicController = StationInjector.the.InjectInstance<MusicController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();

        // Lets the window redraw when the cooldown ends; OnDestroy removes this callback.
        tavernController.tavernTimer.onFinish.AddCallback(OnFinish);
        tavernController.moveToIcon = false;
        // Example: with 3 dailies done out of a maximum of 7, the bar starts at 3/7, about 0.43.
        weeklyProgressBarFill.fillAmount = (float)tavernController.dailiesCompleted / (float)ConfigPrefsController.maxAmountOfDailies;
        UpdateWindow();
        // The separators are made once for the window's life.
        SetProgressBarSeparators(weeklyProgressBarFill.gameObject, ConfigPrefsController.maxAmountOfDailies);

        // Since firstTime is static it holds across window instances, so questStarted goes out at
        // most once per run, on the first opening that finds an active challenge.
        if (firstTime && tavernController.challengeActive == 1)
        {
            stationEngineFirebase.SendCustomAnalitic("questStarted", new string[] {"questNumber", "currentWave" },
                new string[] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
            firstTime = false;
        }

        // Registers the window as a UI layer; CloseButton pops it again with CloseLastLayer.
        uiLayersController.AddLayer(this.gameObject, false, CanvasName.None, true);
        StationInjector.the.SetObject(this);
    }
    private void Update()
    {
        // Only while the reward is claimed and the cooldown is running is the countdown rewritten
        // every frame; SetWindow writes it once and this keeps it ticking.
        if (tavernController.CheckClaimedReward() && tavernController.tavernTimer.currentValue > 0)
        {
            challengeText.text = StationTimeUtils.GetFormattedTimeAsClock(tavernController.tavernTimer.currentValue * 1000);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseButton();
        }
    }
    #endregion
    #region Window Methods
    public void UpdateWindow()
    {
        // When the tavern condition fails nothing is redrawn, and the elements keep whatever they
        // last showed.
        if (!tavernController.CheckCondition())
        {
            return;
        }
        for (int i = 0; i < rewardChestsImage.Length; i++)
        {
            // A chest is open when its index is below dailiesCompleted; with 2 dailies done,
            // chests 0 and 1 open and the rest stay closed.
            rewardChestsImage[i].sprite = i > tavernController.dailiesCompleted - 1 ? rewardChestsClosed : rewardChestsOpen;
        }

        for (int i = 0; i < challengeSlotsFill.Length; i++)
        {
            // Slots up to and including index dailiesCompleted are shown, so the current day's
            // slot appears as well as the finished ones.
            challengeSlotsFill[i].enabled = i <= tavernController.dailiesCompleted;
            // The last slot uses the hero sprites and all others the plain ones; in both cases a
            // slot counts as completed when its index is below challengesCompleted.
            if (i < challengeSlotsFill.Length - 1)
            {
                challengeSlotsFill[i].sprite = i > tavernController.challengesCompleted - 1 ? currentChallengeFill : challengeCompletedFill;
            }
            else
            {
                challengeSlotsFill[i].sprite = i > tavernController.challengesCompleted - 1 ? currentChallengeHeroFill : challengeCompletedHeroFill;
            }

        }

        // currentChallengeGlow is indexed with rewardGlow's length, so it must have at least as
        // many entries.
        for (int i = 0; i < rewardGlow.Length; i++)
        {
            rewardGlow[i].SetActive(false);
            currentChallengeGlow[i].SetActive(false);
        }

        for (int i = 0; i < rewardObject.Length; i++)
        {
            // gemRewardText is indexed with rewardObject's length, so the two arrays must match.
            gemRewardText[i].text = tavernController.CalculateGemReward(i).ToString();
            if (i < tavernController.dailiesCompleted)
            {
                rewardObject[i].SetActive(false);
            }
            else
            {
                rewardObject[i].SetActive(true);
            }
        }

        notificationTick.enabled = tavernController.tavernNotification == 1;
        challengeProgressFill.fillAmount = tavernController.challengeSelected == null ? 0 : tavernController.challengeSelected.GetProgress();
        // Indexed by weekliesCompleted, so the silhouette array must have an entry for every count
        // reached.
        heroSilhoutteImage.sprite = heroSilhoutte[tavernController.weekliesCompleted];

        UpdateDayMarker();
        SetFactionFlag();
        SetWindow();
    }

    /// <summary>
    /// The icon is looked up again if it was missing at Awake, because it is used below.
    /// </summary>
    public void CloseButton()
    {
        if(tavernUIIcon == null)
        {
            tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
        }
        uIController.UpdateUIGems(false);
        uiLayersController.CloseLastLayer(false, CanvasName.None, true);
        sfxController.PlaySound(SfxUI.ClickClose);
        uIController.BackFromUpgradeWindow();
        tavernController.hasNewMission = 0;
        tavernUIIcon.UpdateTavernIcon();
        Destroy(gameObject);
    }
    public void PlayButton()
    {
        stationEngineFirebase.SendCustomAnalitic("miniGameStarted", new string[] {"questNumber", "currentWave" },
            new string[] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });

        sfxController.PlaySound(SfxUI.ClickDefault);
        // The scene loads asynchronously, and the challenge music starts while it is loading.
        SceneManager.LoadSceneAsync("DailyMissionScene");
        musicController.ChangeTrack(3, AudioPrefsController.volumeMusicChallenge);
    }
    public void ClaimRewardButton()
    {
        // Read before any counter changes, so claimReward reports the quest that was just
        // finished.
        int challengeIndex = tavernController.challengeWaveIndex + 1;
        tavernController.hasClaimedReward = 1;
        tavernController.dailiesCompleted++;
        tavernController.tavernTimer.Restart();
        gemsRewarded = tavernController.GetGemReward();
        // A gem reward of zero or less means this day's prize is a hero, which the controller
        // unlocks here; the dialog opens later in RewardPlayer.
        if (gemsRewarded <= 0)
        {
            unlockedHeroIndex = tavernController.UnlockTavernHero();
        }
        else
        {
            PlayerPrefsController.playerGems += gemsRewarded;
            stationEngineFirebase.SendCustomAnalitic("earnHard", new string[] {"hardEarnSource", "currentWave", "amountRangeHard" },
                new string[] { "Daily Quest", PlayerPrefsController.playerWave.ToString(), AnaliticConstants.GetRangeHard (gemsRewarded)});
        }
        // Taken after the increment and before any weekly reset. Example with a maximum of 7:
        // going from 2 to 3 gives index 3, which animates chest 2; going from 6 to 7 completes the
        // week, resets both counters to 0 and rewards at once with no chest animation.
        int index = tavernController.dailiesCompleted;
        if (tavernController.dailiesCompleted >= ConfigPrefsController.maxAmountOfDailies)
        {
            tavernController.weekliesCompleted++;
            tavernController.dailiesCompleted = 0;
            tavernController.challengesCompleted = 0;
        }
        if (index < ConfigPrefsController.maxAmountOfDailies)
        {
            AnimateChest(index - 1);
        }
        else
        {
            RewardPlayer();
        }
        // Stays non-interactable until SetWindow finds an unclaimed reward and enables it again.
        claimRewardButton.interactable = false;
        sfxController.PlaySound(SfxUI.ClickBuy);

        stationEngineFirebase.SendCustomAnalitic("claimReward", new string[] {"lastQuestNumber", "currentWave" },
            new string[] { challengeIndex.ToString(), PlayerPrefsController.playerWave.ToString() });

        // Saves the changed counters and gem total as a checkpoint.
        PlayerPrefsController.CheckpointSave();
    }
    public void SetWindow()
    {
        // Each call starts from the 'completed, nothing pending' look, and the branches change
        // only what differs; if the reward is claimed and the timer has run out, this default is
        // what shows.
        challengeText.rectTransform.offsetMin = challengeInActiveTextPos;
        challengeText.text = I2.Loc.ScriptLocalization.Get("TAVERN/completed_mission");
        challengeText.color = completedColor;
        challengeProgressBar.SetActive(false);
        claimButtonParentObject.SetActive(false);
        playButton.SetActive(false);
        descriptionSection.SetActive(true);
        notificationObject.SetActive(false);
        descriptionText.rectTransform.offsetMin = descriptionTextDefault;
        int fillGlowIndex = tavernController.dailiesCompleted;
        // dailiesCompleted also marks the current day's slot, so this glow array needs an entry
        // for every value the counter can hold while the window is open.
        currentChallengeGlow[fillGlowIndex].SetActive(true);

        if (tavernController.CheckDailyCompleted())
        {
            // Daily done, reward claimed and cooldown running: shows the countdown with the
            // notification toggle, and moves the description to make room for it.
            if (tavernController.CheckClaimedReward() && tavernController.tavernTimer.currentValue > 0)
            {
                descriptionText.text = I2.Loc.ScriptLocalization.Get("TAVERN/timer_pending");
                challengeText.text = challengeText.text = StationTimeUtils.GetFormattedTimeAsClock(tavernController.tavernTimer.currentValue * 1000); ;
                notificationObject.SetActive(true);
                descriptionText.rectTransform.offsetMin = descriptionTextNotification;
                return;
            }
            else if (!tavernController.CheckClaimedReward())
            {
                descriptionSection.SetActive(false);
                claimButtonParentObject.SetActive(true);
                claimRewardButton.interactable = true;
                currentChallengeGlow[fillGlowIndex].SetActive(false);
                // This is the gem of the last completed challenge; with none completed the index
                // is -1, and neither glow is started.
                int glowGemIndex = tavernController.challengesCompleted - 1;
                if (glowGemIndex >= 0)
                {
                    rewardGlow[glowGemIndex].SetActive(true);
                }
                AnimateRewardGlowIndicator(glowGemIndex);
            }
        }
        else
        {
            // Challenge finished but daily not done: only the play button shows.
            if (tavernController.CheckChallengeCompleted())
            {
                descriptionSection.SetActive(false);
                playButton.SetActive(true);
            }
            else
            {
                challengeText.text = tavernController.challengeSelected.GetDescriptionText();
                descriptionText.text = I2.Loc.ScriptLocalization.Get("TAVERN/uncompleted_mission");
                challengeText.color = defaultColor;
                challengeProgressBar.SetActive(true);
                // Separators are added each time this branch runs, one segment for each unit of
                // value the challenge needs.
                SetProgressBarSeparators(challengeProgressFill.gameObject, tavernController.challengeSelected.GetValueNeeded());
                challengeText.rectTransform.offsetMin = challengeActiveTextPos;
            }
        }
    }
    public void TickNotification()
    {
        // Flips the notification flag between 0 and 1; any value other than 0 becomes 0.
        tavernController.tavernNotification = tavernController.tavernNotification == 0 ? 1 : 0;
        UpdateWindow();
        sfxController.PlaySound(SfxUI.ClickDefault);
    }
    #endregion
    #region Animations
    private void AnimateRewardGlowIndicator(int index)
    {

        if (index < 0)
        {
            return;
        }
        animatedSilverGlow = rewardGlowSilver[index];
        animatedGoldGlow = rewardGlowGold[index];

        // The silver and gold glows spin in opposite directions, one turn every 5 seconds, looping
        // and running on unscaled time.
        LeanTween.rotateAround(animatedSilverGlow, Vector3.back, 360, 5).setLoopClamp().setIgnoreTimeScale(true);
        LeanTween.rotateAround(animatedGoldGlow, Vector3.forward, 360, 5).setLoopClamp().setIgnoreTimeScale(true);
    }
    private void AnimateChest(int index)
    {
        animatedChest = rewardChestsImage[index].gameObject;
        // Chained through completion callbacks: tilt to -20 degrees and back (0.225 s each), then
        // the glow pulse starts while the chest squashes to half height and springs back (0.15 s
        // each). Everything ignores time scale, so it still plays while the game is paused.
        LeanTween.rotateZ(animatedChest, -20, 0.225f).setEaseOutElastic().
            setOnComplete(() =>
            {
                LeanTween.rotateZ(animatedChest, 0, 0.225f).setEaseOutElastic().
                    setOnComplete(() =>
                    {
                        AnimateChestGlow(index);
                        LeanTween.scaleY(animatedChest, 0.5f, 0.15f).setEaseInOutBack().
                            setOnComplete(() =>
                            {
                                LeanTween.scaleY(animatedChest, 1, 0.15f).setEaseInOutBack().setIgnoreTimeScale(true);
                            }).setIgnoreTimeScale(true);

                    }).setIgnoreTimeScale(true);
            }).setIgnoreTimeScale(true);
    }
    private void AnimateChestGlow(int index)
    {
        if(index < 0)
        {
            return;
        }
        animatedGlow = rewardGlow[index];
        // The glow shrinks to zero and grows back, and only when it has finished does RewardPlayer
        // hand out the reward.
        LeanTween.scale(animatedGlow, Vector3.zero, 0.15f).
            setOnComplete(() =>
            {
                LeanTween.scale(animatedGlow, Vector3.one, 0.15f).setOnComplete(RewardPlayer).setIgnoreTimeScale(true);
            }).setIgnoreTimeScale(true);
    }
    #endregion

    /// <summary>
    /// Relies on gemsRewarded and unlockedHeroIndex, so it must only run after ClaimRewardButton.
    /// </summary>
    void RewardPlayer()
    {
        if(tavernUIIcon == null)
        {
            tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
        }
        // If the tavern condition no longer holds the window closes, but the rest of this method
        // still runs in the same call.
        if (!tavernController.CheckCondition())
        {
            CloseButton();
        }
        if (gemsRewarded <= 0)
        {
            ShowTavernHeroReward(unlockedHeroIndex);
        }
        else
        {
            // One crystal canvas is made per gem, so a reward of 30 gems creates 30 instances.
            for (int i = 0; i < gemsRewarded; i++)
            {
                Instantiate(Resources.Load("UIWindows/CanvasCrystalIAP"));
            }
            uIController.UpdateUIGems(false);
        }
        // Animates the weekly bar by one day over 2 seconds. Example with a maximum of 7 and 3
        // dailies: from 2/7 to 3/7. After a weekly reset dailiesCompleted is 0, so it runs from
        // -1/7 to 0, and Image.fillAmount clamps that to 0.
        float from = (float)(tavernController.dailiesCompleted - 1) / (float)ConfigPrefsController.maxAmountOfDailies;
        float to = (float)tavernController.dailiesCompleted / (float)ConfigPrefsController.maxAmountOfDailies;
        LeanTween.value(gameObject, from, to, 2).setOnUpdate((float fillAmount) =>
        {
            weeklyProgressBarFill.fillAmount = fillAmount;
            UpdateDayMarker();
        }).setEaseLinear().setIgnoreTimeScale(true);
        UpdateWindow();
        tavernUIIcon.UpdateTavernIcon();
        upgradesController.TrySetTavern();
    }
    void ShowTavernHeroReward(int heroUnlockedIndex)
    {
        UIManager.Instance.OpenCanvas(CanvasName.CanvasNewCharacter, true, true).GetComponent<UIUnlockCharacter>().Initialize(ArmyType.Heroe, heroUnlockedIndex);
    }
    /// <summary>
    /// Grid Separators
    /// </summary>
    private void SetProgressBarSeparators(GameObject progressBar, int amountSeparators)
    {
        float barWidth = progressBar.GetComponent<RectTransform>().rect.width;
        float separatorSize = progressBar.GetComponent<RectTransform>().rect.width / amountSeparators;
        float separatorHeight = progressBar.GetComponent<RectTransform>().rect.height;
        if (amountSeparators <= 10)
        {
            for (int i = 1; i < amountSeparators; i++){
                var separatorRect = (Instantiate(Resources.Load("UIWindows/ProgressBarSeparator"), progressBar.transform) as GameObject).GetComponent<RectTransform>();
                separatorRect.anchoredPosition = new Vector2(-barWidth / 2 + separatorSize * i, 0);
                // Markers are 70% of the bar's height, and SetAsFirstSibling puts them first in
                // the draw order, behind the bar's other children.
                separatorRect.sizeDelta = new Vector2(separatorRect.sizeDelta.x, separatorHeight*0.7f);
                separatorRect.SetAsFirstSibling();
            }
        }
    }
    private void SetFactionFlag()
    {
        var waveConfigName = string.Concat("Challenge/WaveConfig/ChallengeWaveConfig_", tavernController.challengeWaveIndex);
        var waveConfig = Resources.Load<ChallengeWaveConfig>(waveConfigName);
        var faction = waveConfig.faction;
        // The faction enum value minus one picks the sprite, so value 1 maps to the first flag.
        factionFlagImage.sprite = factionFlagSprite[(int)faction-1];
    }
    private void UpdateDayMarker()
    {
        // Puts the marker at the fill's end. Example: fill 0.5, width 400 and offset 10 give x =
        // 190, and y keeps the marker's current local y.
        dayMarker.anchoredPosition = new Vector3(weeklyProgressBarFill.fillAmount * weeklyProgressBarFill.rectTransform.rect.width - dayMarkerOffset, dayMarker.localPosition.y);
    }

    private void OnFinish()
    {
        // When the cooldown finishes, the window is redrawn so the countdown gives way to the next
        // state.
        UpdateWindow();
    }
    private void OnDestroy()
    {
        StationInjector.the.RemoveObject<TavernUIController>(this);
        if (animatedChest != null)
        {
            LeanTween.cancel(animatedChest);
        }
        if (animatedGlow != null)
        {
            LeanTween.cancel(animatedGlow);
        }
        if (animatedSilverGlow != null)
        {
            LeanTween.cancel(animatedSilverGlow);
        }
        if (animatedGoldGlow != null)
        {
            LeanTween.cancel(animatedGoldGlow);
        }
        // The weekly-bar value tween is attached to this object, so cancelling it stops its update
        // callback from writing to destroyed images.
        LeanTween.cancel(gameObject);
        if (tavernController != null)
        {
            tavernController.tavernTimer.onFinish.RemoveCallback(OnFinish); ;
        }
    }
}
