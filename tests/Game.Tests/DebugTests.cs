/*
 * Tests that drive the in-game debug console through its own UI and check what each command
 * changes. Start loads the first scene for one simulated second and keeps the console. Command
 * finds a command's button by its label, and Run types arguments into the fields that follow that
 * button and clicks it. Hold feeds a two-finger hold that toggles the panel. The tests then read
 * saved player values, scene objects, service state and log lines.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The debug console (J55), its commands (J56) and the performance/test helpers (J57).</summary>
public class DebugTests : GameTest
{
    /// <summary>
    /// Set by Start, so each test calls Start before Command or Run.
    /// </summary>
    DebugCommanderBehaviour console;

    void Start()
    {
        Load(GameScenes.FirstScene, 1f);
        console = Find<DebugCommanderBehaviour>();
    }

    Button Command(string name)
    {
        // Searches inactive children too, since only one tab's commands are shown at a time; First
        // throws when no button carries that label.
        return console.commandsTransform.GetComponentsInChildren<Button>(true).First(b => b.GetComponentInChildren<Text>(true).text == name);
    }

    /// <summary>Types the arguments into the command's input fields and clicks its button.</summary>
    void Run(string name, params string[] args)
    {
        Button button = Command(name);
        Transform panel = button.transform.parent;
        // The button's index among its siblings. Its argument fields are the siblings right after
        // it, so with the button at index 4, two arguments go into children 5 and 6. Fields past
        // the given arguments keep their old text.
        int index = Enumerable.Range(0, panel.childCount).First(i => panel.GetChild(i) == button.transform);
        for (int i = 0; i < args.Length; i++)
        {
            panel.GetChild(index + 1 + i).GetComponent<InputField>().text = args[i];
        }
        // onClick runs synchronously, so an exception from parsing a field reaches the caller,
        // which the FormatException check depends on.
        button.onClick.Invoke();
    }

    void Hold()
    {
        // Finger 1 goes down while finger 0 is already held, both stay still for 0.7 seconds, then
        // all touches are lifted with one more step; each call flips the console panel once.
        EngineHost.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary }, new Touch { fingerId = 1, phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary }, new Touch { fingerId = 1, phase = TouchPhase.Stationary });
        EngineHost.Run(0.7f);
        EngineHost.SetTouches();
        EngineHost.Step();
    }

    [Fact]
    public void J55_TwoFingerHoldTogglesConsole_ButtonsRunWithTypedValues()
    {
        Start();
        // The panel that Hold hides is the tabs' parent; it starts visible, with one tab label per
        // command holder.
        GameObject panel = console.tabsTransform.parent.gameObject;
        string[] tabs = console.tabsTransform.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
        Assert.Equal(console.commandHolders.Length, tabs.Length);
        Assert.True(panel.activeSelf);

        // The Map tab: a button per CMD_ method, an input per argument; the tab's button shows only it.
        console.tabsTransform.GetComponentsInChildren<Button>(true)[Array.IndexOf(tabs, "Map")].onClick.Invoke();
        Transform map = Command("ConquerCity").transform.parent;
        Assert.Equal(10, map.GetComponentsInChildren<Button>(true).Length);
        Assert.Equal(6, map.GetComponentsInChildren<InputField>(true).Length);
        // Exactly one child of commandsTransform is active after the tab click: the Map commands.
        Assert.Single(Enumerable.Range(0, console.commandsTransform.childCount), i => console.commandsTransform.GetChild(i).gameObject.activeSelf);
        Assert.True(map.gameObject.activeSelf);

        Hold();
        Assert.False(panel.activeSelf);
        Hold();
        Assert.True(panel.activeSelf);

        Run("SetCurrency", "250");
        Assert.Equal(250, PlayerPrefsController.playerGems);
        // A non-numeric argument throws FormatException and leaves the gems at 250, so nothing is
        // written when parsing fails.
        Assert.Throws<FormatException>(() => Run("SetCurrency", "lots"));
        Assert.Equal(250, PlayerPrefsController.playerGems);
        Run("SetCurrency", "30");
        Assert.Equal(30, PlayerPrefsController.playerGems);
    }

    [Fact]
    public void J56_PlayerCardsMapAndTutorialCommands_ChangeTheSave()
    {
        Start();
        // Counts the saved cards first so the ones drawn by the two chest commands can be picked
        // out afterwards.
        int cards = PlayerPrefsController.cardGradeArray.Count;
        Run("AddSilverCards", "2");
        Run("AddGoldCards", "1");
        Run("SetGold", "5000");
        Run("SetLevel", "5");
        Run("SetExperience", "250");
        // Experience 250 on top of level 5 opens the level-up canvas and, as asserted below, ends
        // at level 7 with 50 experience left.
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLevelUp));
        Run("SetWave", "12");
        Run("UnlockHeroes", "3");
        Run("UnlockMercenaries", "2");
        Run("ConquerCitiesTo", "4");
        Run("DefendCitiesTo", "2");
        Run("SkipAllTutorials");
        Run("SetPlayerVIP");

        Assert.Equal(5000f, PlayerPrefsController.playerMoney);
        Assert.Equal(7, PlayerPrefsController.playerLevel);
        Assert.Equal(50f, PlayerPrefsController.playerExp);
        Assert.Equal("12", Find<UIWaveController>().textWave.text);
        Assert.All(PlayerPrefsController.heroeLvl, level => Assert.Equal(3, level));
        // UnlockHeroes 3 sets every hero level to 3 and selects these two heroes;
        // UnlockMercenaries 2 enables only the first two.
        Assert.Equal(new[] { HeroeType.Arcani, HeroeType.BarbarianCommander }, PlayerPrefsController.heroeSelected);
        Assert.Equal(new[] { true, true, false }, PlayerPrefsController.UnitsTechMercenary.Take(3));
        // ConquerCitiesTo 4 marks cities 1 to 3 as conquered while cities 0 and 4 stay
        // unconquered; the first two cities hold three stars.
        Assert.Equal(new[] { false, true, true, true, false }, PlayerPrefsController.CitiesConquered.Take(5));
        Assert.Equal(new[] { 3, 3, 0 }, PlayerPrefsController.CitiesStars.Take(3));
        // SkipAllTutorials moves the tutorial to its final index, TUTORIAL_STEP_COUNT, and
        // SetPlayerVIP stores 1 under vipUser.
        Assert.Equal(PlayerPrefsController.TUTORIAL_STEP_COUNT, Find<TutorialController>().GetActualIndex());
        Assert.Equal(1, PlayerPrefs.GetInt("vipUser"));

        // A silver chest gives bronze cards, a gold one silver or gold; both lists are saved.
        CardGrade[] drawn = PlayerPrefsController.cardGradeArray.Skip(cards).ToArray();
        Assert.Equal(new[] { CardGrade.Bronze, CardGrade.Bronze }, drawn.Take(2));
        Assert.Contains(drawn[2], new[] { CardGrade.Silver, CardGrade.Gold });
        // After reloading from PlayerPrefs there are three more card effects and the same drawn
        // grades, so both lists reached the save.
        PlayerPrefsController.Load();
        Assert.Equal(cards + 3, PlayerPrefsController.cardEffectArray.Count);
        Assert.Equal(drawn, PlayerPrefsController.cardGradeArray.Skip(cards));
    }

    [Fact]
    public void J56_ServiceCommands_ReachOfferAdsNotificationsCloudAndScene()
    {
        Start();
        Run("SetOfferTime", "30");
        // SetOfferTime sets the offer's remaining seconds; ForceOffer restarts it at 3600.
        Assert.Equal(30f, Find<OfferController>().timeLeft);
        Run("ForceOffer");
        Assert.Equal(3600f, Find<OfferController>().timeLeft);

        Run("TestNotificationXSecond", "5");
        Assert.Contains(Find<StationEngineLocalNotifications>().scheduled, n => n.body == "This took 5 second");

        Run("ShowVideoReward");
        Run("ShowBannerBottom");
        Run("ForceCloudSave");
        Run("ClearCloudSave", "empty");
        Run("ForceMoneyForVideo");
        // A short run lets the ad, cloud and reward commands finish before their log lines and the
        // 200 amount are checked.
        EngineHost.Run(0.2f);
        Assert.Contains("Video reward watched at Select_Character", log);
        Assert.Contains(log, line => line.StartsWith("Banner at") && line.Contains("Bottom"));
        Assert.Contains("Cloud save failed: AuthenticationError", log);
        Assert.Contains("FAILED TO CLEAR GOOGLE PLAY CLOUD SAVE", log);
        Assert.Equal("200", MoneyForVideo.instance.textAmount.text);

        MainController before = Find<MainController>();
        Run("ResetScene");
        EngineHost.Run(0.1f);
        // ResetScene reloads the scene and gives a new MainController, while the console survives
        // and stays the one the injector returns.
        Assert.NotSame(before, Find<MainController>());
        Assert.Same(console, StationInjector.the.InjectInstance<DebugCommanderBehaviour>());
    }

    [Fact]
    public void J56_DailiesCommands_SetTheTavernState()
    {
        // The wall level is stored before the scene loads; with it set, the console offers a
        // Dailies tab.
        PlayerPrefs.SetInt("WallLvl", 3);
        Start();
        Assert.Contains("Dailies", console.tabsTransform.GetComponentsInChildren<Text>(true).Select(t => t.text));
        Run("SetDailiesCompleted", "6");
        // Six completed dailies plus this completion give seven, checked below as
        // challengesCompleted.
        Run("DailyAndChallengeComplete");
        // The week's last day won: the tavern window shows its claim and its glow.
        Find<TavernUIIcon>().tavernIcon.GetComponent<Button>().onClick.Invoke();
        // One step lets the window open after the icon click; rewardGlow[6] is the seventh and
        // last day.
        EngineHost.Step();
        TavernUIController window = Find<TavernUIController>();
        Assert.True(window.claimButtonParentObject.activeSelf && window.rewardGlow[6].activeSelf);
        Assert.DoesNotContain(LogType.Exception, logTypes);
        window.CloseButton();
        // RewardClaimed sets the claimed flag and SetTimer puts the tavern timer at 100.
        Run("RewardClaimed");
        Run("SetTimer", "100");
        TavernController tavern = Find<TavernController>();
        Assert.Equal(7, tavern.challengesCompleted);
        Assert.Equal(1, tavern.hasWonDaily);
        Assert.Equal(1, tavern.hasClaimedReward);
        Assert.Equal(100f, tavern.tavernTimer.currentValue);

        Run("GoToChallengeState");
        // The scene switch needs simulated time; then DailyMissionScene is active and WinChallenge
        // opens the win canvas.
        EngineHost.Run(0.2f);
        Assert.Equal("DailyMissionScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Run("WinChallenge");
        Assert.Contains("CanvasWin OpenCanvas", log);
    }

    [Fact]
    public void AllHeroHabilities_CapsEachTechGroupWithItsOwnMaximum()
    {
        Start();
        // With 99, each sampled tech group ends at its own maximum from ConfigPrefsController
        // rather than at one shared cap.
        Run("AllHeroHabilities", "99");
        Assert.Equal(ConfigPrefsController.generalBaseMaxUpgrade, PlayerPrefsController.GeneralTechBase_TowerDamage);
        Assert.Equal(ConfigPrefsController.generalArmyMaxUpgrade, PlayerPrefsController.GeneralTechArmy_MeleeDamage);
        Assert.Equal(ConfigPrefsController.generalPowerMaxUpgrade, PlayerPrefsController.GeneralTechPowers_WarCry);
    }

    [Fact]
    public void SecondConsole_DestroysItself_AndTheFirstStaysRegistered()
    {
        Start();
        // Builds a second console; after one step the first is still registered and only one
        // instance exists.
        GameScenes.BuildDebugConsole();
        EngineHost.Step();
        Assert.Same(console, StationInjector.the.InjectInstance<DebugCommanderBehaviour>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DebugCommanderBehaviour>());
        Run("DestroyDebugCommander");
        EngineHost.Step();
        // Checked with == rather than Assert.Null, since a destroyed UnityEngine.Object compares
        // equal to null while the field still holds the reference.
        Assert.True(console == null);
    }

    [Fact]
    public void J57_PerformanceHelperSamplesFrameRate_TestSceneTweensSphere()
    {
        Start();
        EngineHost.Run(1f);
        // fps is a private field, read by reflection after one simulated second, and must lie near
        // 30.
        float fps = (float)typeof(PerformanceHelper).GetField("fps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PerformanceHelper.Instance);
        Assert.InRange(fps, 29f, 31f);

        Load(GameScenes.TestingRigidbodyScene, 2.5f);
        Vector3 position = GameObject.Find("Sphere1").transform.position;
        // After 2.5 seconds in the test scene Sphere1 must have moved to positive x and z; the
        // message shows its position otherwise.
        Assert.True(position.z > 0 && position.x > 0, position.ToString());
    }
}
