/*
 * Exercises the tavern's daily-mission loop through the real scenes. It covers the timer that
 * picks a saved mission condition, the counters each condition keeps from dispatched game events,
 * the tavern window's play, claim and close buttons, and the archer minigame with its waves,
 * lives, pause dialogs and tutorial. Each test starts with an empty static mission pool and sets
 * the wall level and tutorial flag in PlayerPrefs before loading the first scene. Time moves only
 * through EngineHost steps, runs and simulated touches. Challenge builds on Base and OpenTavern,
 * so the minigame tests begin inside the mission scene. One test keeps its saves in a temporary
 * folder so that Restart can reload on them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TavernTests : GameTest
{
    // A touch at this height aims the archer 10° down from the middle of its range: the arrow flies
    // low over the field, through any enemy between the archer and x ≈ 4.
    const float AimY = 491f;

    /// <summary>
    /// xUnit builds a new instance for every test, so this constructor runs before each one.
    /// </summary>
    public TavernTests() { ClearMissionPool(); }

    /// <summary>
    /// Reads the private static field by reflection, with null as the target because the field is
    /// static. It clears the field through the non-generic IList, so its element type need not be
    /// named here.
    /// </summary>
    static void ClearMissionPool()
    {
        // The tavern's pool of missions is static and lives as long as the process, as in a Unity
        // session; each test is a fresh session.
        ((System.Collections.IList)typeof(TavernController).GetField("availableChallenges",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
    }

    /// <summary>Saves kept in a folder of their own, so that a restart is a new process on them.</summary>
    string SavesFolder()
    {
        // A new GUID on each call gives every test its own folder, so saves left by other runs are
        // not read.
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-saves-" + System.Guid.NewGuid().ToString("N"));
        NewProcess(folder);
        // The running app version is stored under WhatsNewVersion before any scene loads; the
        // arrow test then expects no generic dialog when the mission opens.
        PlayerPrefs.SetString("WhatsNewVersion", Application.version);
        return folder;
    }

    /// <summary>The app quits, and starts again on the same saves.</summary>
    TavernController Restart(string folder)
    {
        EngineHost.Quit();
        // The process starts again on the same folder. The pool is then emptied as in the
        // constructor, because the static list would still hold the quit session's missions.
        NewProcess(folder);
        ClearMissionPool();
        Load(GameScenes.FirstScene, 1f);
        // The returned controller belongs to the reloaded scene; a reference taken before the
        // restart points at the quit session.
        return Find<TavernController>();
    }

    /// <summary>
    /// The defaults are wall level 3 and a finished tutorial. The locked-tavern test shows that
    /// level 1 keeps the tavern shut and level 2 opens it.
    /// </summary>
    TavernController Base(int wallLvl = 3, bool tutorialDone = true)
    {
        // Both preferences are written before Load, so the scene reads them when it starts.
        PlayerPrefs.SetInt("WallLvl", wallLvl);
        PlayerPrefs.SetInt(ChallengeTutorialController.CHALLENGE_TUTORIAL_DONE, tutorialDone ? 1 : 0);
        Load(GameScenes.FirstScene, 1f);
        return Find<TavernController>();
    }

    TavernUIController OpenTavern()
    {
        // The icon's own button is pressed as the player would press it; the window exists only
        // after the next step.
        Find<TavernUIIcon>().tavernIcon.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();
        return Find<TavernUIController>();
    }

    ChallengeGameManager Challenge(bool tutorialDone = true)
    {
        Base(tutorialDone: tutorialDone);
        // The mission's condition is met first, and the window must then offer the play button, as
        // the next assertion checks.
        CompleteAnyCondition();
        TavernUIController window = OpenTavern();
        Assert.True(window.playButton.activeSelf);
        window.PlayButton();
        // Half a second is enough for the switch to the mission scene.
        EngineHost.Run(0.5f);
        Assert.Equal(GameScenes.DailyMissionScene, SceneManager.GetActiveScene().name);
        return Find<ChallengeGameManager>();
    }

    /// <summary>A UI press, handled during a frame as Unity's event system does.</summary>
    static void Click(System.Action press)
    {
        // The press runs in the Update of a throwaway object, so it happens during a frame and not
        // between frames.
        new GameObject("Click").AddComponent<Clicker>().press = press;
        EngineHost.Step();
    }

    class Clicker : MonoBehaviour
    {
        public System.Action press;
        /// <summary>
        /// press is cleared after one call, so a later Update on the same object cannot press a
        /// second time.
        /// </summary>
        void Update() { press?.Invoke(); press = null; Destroy(gameObject); }
    }

    static void Touch(TouchPhase phase)
    {
        // Every touch lands at x 900 and AimY, so all shots follow the same line. Only the phase
        // changes, and each touch takes one frame.
        EngineHost.SetTouches(new Touch { position = new Vector2(900, AimY), phase = phase });
        EngineHost.Step();
    }

    /// <summary>Press, hold to full power and release, then wait for the arrow to land.</summary>
    static void Shoot()
    {
        Touch(TouchPhase.Began);
        // Thirty held frames are the hold to full power.
        for (int i = 0; i < 30; i++) Touch(TouchPhase.Stationary);
        Touch(TouchPhase.Ended);
        // With no touches set, the screen stays empty for the 1.2 seconds the arrow needs to land.
        EngineHost.SetTouches();
        EngineHost.Run(1.2f);
    }

    static void CompleteAnyCondition()
    {
        // Every event a condition counts is dispatched 200 times, with 1000 money in each round
        // (200,000 in all), so whichever condition was picked is filled. The kill condition, for
        // example, needs only 30.
        for (int i = 0; i < 200; i++)
        {
            StationEventHandler.onConquerCity.Dispatch();
            StationEventHandler.onEnemyKill.Dispatch();
            StationEventHandler.onColonyUpgrade.Dispatch();
            StationEventHandler.onUpgradeWall.Dispatch();
            StationEventHandler.onUpgradeWallArcher.Dispatch();
            StationEventHandler.onWaveWon.Dispatch();
            StationEventHandler.onMoneyGained.Dispatch(1000f);
        }
    }

    [Fact]
    public void TavernSetsASavedMissionWhenTheTimerEndsAndMarksItDone()
    {
        // Two seconds are left on the shared timer. The mission must still be unset right after
        // the load, and set after 1.5 more seconds.
        GameScenes.tavernTimer.currentValue = 2f;
        TavernController tavern = Base();
        var notifications = StationInjector.the.InjectInstance<StationEngineLocalNotifications>();

        // The reminder is checked after a pause of the app. With about a second left it is due in
        // 1 s and repeats every 86400 s, one day.
        EngineHost.Pause(true);
        var reminder = Assert.Single(notifications.scheduled);
        Assert.Equal("The tavern", reminder.title);
        Assert.Equal(1, reminder.delay);
        Assert.Equal(86400, reminder.interval);
        Assert.Null(tavern.challengeSelected);

        EngineHost.Run(1.5f);
        Assert.NotNull(tavern.challengeSelected);
        Assert.Equal(1, tavern.challengeActive);
        // The index saved under currentChallengeKey points into challenges at the very object that
        // was selected.
        Assert.Same(tavern.challenges[PlayerPrefs.GetInt(TavernController.currentChallengeKey)], tavern.challengeSelected);
        Assert.True(tavern.challengeSelected.CheckCanBeSet());
        Assert.True(tavern.newMissionAvailable && tavern.moveToIcon);

        // Once the condition completes, the mission stops running, the completion is logged, and a
        // later pause schedules no reminder.
        CompleteAnyCondition();
        Assert.Equal(0, tavern.challengeActive);
        Assert.False(tavern.CheckChallengeRunning());
        Assert.Contains(log, line => line.StartsWith("Analytics event questCompleted"));
        EngineHost.Pause(true);
        Assert.Empty(notifications.scheduled);
    }

    [Fact]
    public void LockedTavernSetsNoMissionAndHidesUntilTheWallUpgradeOpensIt()
    {
        // Wall level 1 keeps the tavern locked: no mission is picked, no key is saved and both
        // icons stay hidden.
        TavernController tavern = Base(wallLvl: 1);
        Assert.Null(tavern.challengeSelected);
        Assert.False(PlayerPrefs.HasKey(TavernController.currentChallengeKey));
        TavernUIIcon icon = Find<TavernUIIcon>();
        Assert.False(icon.tavernIcon.activeSelf || icon.bartender.activeSelf);

        // The money covers the first wall upgrade, which costs 100 as the train test shows. Level
        // 1 becomes 2, and the icons appear without a reload.
        PlayerPrefsController.playerMoney = 10000;
        Click("ButtonTrain");
        EngineHost.Step();
        Find<UITrain>().OnBaseUpgradeClick(0);
        Assert.Equal(2, PlayerPrefsController.WallLvl);
        Assert.True(icon.tavernIcon.activeSelf && icon.bartender.activeSelf);
    }

    [Fact]
    public void ConditionsCountTheirOwnEventAndDescribeWhatIsLeft()
    {
        TavernController tavern = Base();
        var kills = tavern.challenges.OfType<EnemyKillsChallengeCondition>().Single();
        // Init(true) starts the count afresh; 30 kills are needed.
        kills.Init(true);
        Assert.Equal(30, kills.GetValueNeeded());
        for (int i = 0; i < 29; i++) StationEventHandler.onEnemyKill.Dispatch();
        // A won wave is another condition's event and must not move the kill count. After 29
        // kills, 1 is left, for a progress of 29/30.
        StationEventHandler.onWaveWon.Dispatch();
        Assert.Equal("Kill 1 enemy", kills.GetDescriptionText());
        Assert.Equal(29f / 30f, kills.GetProgress(), 3);

        int completed = 0;
        kills.onCompleted.AddCallback(() => completed++);
        // The second extra kill goes past the goal, yet onCompleted fires only once.
        StationEventHandler.onEnemyKill.Dispatch();
        StationEventHandler.onEnemyKill.Dispatch();
        Assert.Equal(1, completed);
        Assert.True(kills.CheckCondition());

        var money = tavern.challenges.OfType<MoneyGainedChallengeCondition>().Single();
        money.Init(true);
        // 250 gold against a need of 300 leaves 50.
        StationEventHandler.onMoneyGained.Dispatch(250f);
        Assert.Equal("Earn 50 gold", money.GetDescriptionText());
        // Init(false) keeps the count, so progress stays at 250 of 300.
        money.Init(false);
        Assert.Equal(250f / 300f, money.GetProgress(), 3);
    }

    [Fact]
    public void WallConditionsAreSetOnlyWithinTheirWallLevels()
    {
        // At wall level 12 both wall conditions can be set and city conquest cannot. At level 4
        // neither wall condition can be set.
        TavernController tavern = Base(wallLvl: 12);
        Assert.True(tavern.challenges.OfType<UpgradeWallChallengeCondition>().Single().CheckCanBeSet());
        Assert.True(tavern.challenges.OfType<UpgradeWallArcherChallengeCondition>().Single().CheckCanBeSet());
        Assert.False(tavern.challenges.OfType<ConquerCityChallengeCondition>().Single().CheckCanBeSet());
        PlayerPrefsController.WallLvl = 4;
        Assert.False(tavern.challenges.OfType<UpgradeWallChallengeCondition>().Single().CheckCanBeSet());
        Assert.False(tavern.challenges.OfType<UpgradeWallArcherChallengeCondition>().Single().CheckCanBeSet());
    }

    [Fact]
    public void IconShowsItsStateMovesTheCameraAndATapOpensTheTavern()
    {
        Base();
        TavernUIIcon icon = Find<TavernUIIcon>();
        Assert.Same(icon.missionIconSprite, icon.icon.sprite);
        // A new mission: the icon glows over the base and the camera goes to it.
        Assert.True(icon.glowImage.enabled);
        // The camera moves to x = -8 to show the glowing icon.
        Assert.Equal(-8f, GameObject.FindGameObjectWithTag("CameraDefence").transform.position.x, 2);

        var retriever = StationInjector.the.InjectInstance<StationEngineTimeRetriever>();
        // A time retriever marked not initialized makes the icon show its no-connection sprite.
        // The status is put back before the tavern is opened.
        retriever.status = AbstractStationEngineComponent.ComponentStatus.NOT_INITIALIZED;
        icon.UpdateTavernIcon();
        Assert.Same(icon.noConnectionIconSprite, icon.icon.sprite);
        retriever.status = AbstractStationEngineComponent.ComponentStatus.INITIALIZED;

        Assert.NotNull(OpenTavern());
        // After the tavern has been opened once, the glow goes off.
        icon.UpdateTavernIcon();
        Assert.False(icon.glowImage.enabled);
    }

    [Fact]
    public void TavernWindowPlaysAndCloses()
    {
        Base();
        TavernUIController window = OpenTavern();
        // The progress bar shows while the mission is unfinished; after CompleteAnyCondition it is
        // hidden and Play starts the mission.
        Assert.True(window.challengeProgressBar.activeSelf);
        window.CloseButton();
        EngineHost.Step();
        Assert.Null(Find<TavernUIController>());

        CompleteAnyCondition();
        window = OpenTavern();
        Assert.False(window.challengeProgressBar.activeSelf);
        window.PlayButton();
        EngineHost.Run(0.5f);
        Assert.Equal(GameScenes.DailyMissionScene, SceneManager.GetActiveScene().name);
        Assert.Equal(3, MusicController.instance.currentTrack);
    }

    [Fact]
    public void ClaimPaysTheDaysGemsOnceAndStartsTheTimer()
    {
        TavernController tavern = Base();
        // A won daily is what makes the claim button appear.
        tavern.hasWonDaily = 1;
        TavernUIController window = OpenTavern();
        Assert.True(window.claimButtonParentObject.activeSelf);

        // A single claim disables the button, pays 10 gems for the first day, counts one daily and
        // puts a full day (86400 s) on the timer.
        window.ClaimRewardButton();
        Assert.False(window.claimRewardButton.interactable);
        Assert.Equal(10, PlayerPrefsController.playerGems);
        Assert.Equal(1, tavern.dailiesCompleted);
        Assert.Equal(86400f, tavern.tavernTimer.currentValue, 0);
        EngineHost.Run(1f);
        // There are as many crystal animations as gems paid: ten.
        Assert.Equal(10, Object.FindObjectsOfType<AnimationCrystalIAP>().Length);
        Assert.Equal("Next mission in", window.descriptionText.text);
    }

    [Fact]
    public void LastDailyOfTheWeekUnlocksTheTavernHeroAndStartsTheNextWeek()
    {
        TavernController tavern = Base();
        // One short of the week's dailies, so this claim is the week's last.
        tavern.dailiesCompleted = ConfigPrefsController.maxAmountOfDailies - 1;
        tavern.hasWonDaily = 1;
        OpenTavern().ClaimRewardButton();
        EngineHost.Step();

        // The last claim of the week pays no gems. It unlocks hero 5 at level 1, counts a week and
        // resets the dailies to zero.
        Assert.Equal(1, PlayerPrefsController.heroeLvl[5]);
        Assert.Equal(0, PlayerPrefsController.playerGems);
        Assert.Equal(1, tavern.weekliesCompleted);
        Assert.Equal(0, tavern.dailiesCompleted);
        UIUnlockCharacter popup = Find<UIUnlockCharacter>();
        Assert.Equal("Gob", popup.textName.text);
        Assert.Equal("Throws fire on the enemy lines", popup.textDescription.text);

        // The popup is a layer over the tavern's: each close pops its own, and the base shows again.
        UILayersController layers = StationInjector.the.InjectInstance<UILayersController>();
        popup.ButtonPressClose();
        EngineHost.Step();
        Assert.Equal(1, layers.currentLayerIndex);
        Find<TavernUIController>().CloseButton();
        EngineHost.Step();
        Assert.Equal(0, layers.currentLayerIndex);
        Assert.Equal(1f, UIController.instance.canvasGroup.alpha);
    }

    [Fact]
    public void ArrowsKillTheWaveTheWinReturnsToTheBaseAndTheClaimedDayWaitsAcrossARestart()
    {
        // The saves folder is set up before anything else, so the whole run writes into it.
        string saves = SavesFolder();
        ChallengeGameManager game = Challenge();
        Assert.Null(Find<UIGenericDialog>());
        TavernController tavern = StationInjector.the.InjectInstance<TavernController>();
        // Seven seconds let the first units of the wave come on.
        EngineHost.Run(7f);
        // A unit hit twice in the frame it falls dies once.
        ChallengeEnemyBehaviour first = Find<ChallengeEnemyBehaviour>();
        first.Hit(first.maxHealth, ChallengeEnemyPart.Body);
        first.Hit(first.maxHealth, ChallengeEnemyPart.Body);
        Assert.Equal(1, game.unitsExpired);
        // Up to 25 shots, stopping as soon as the wave ends.
        for (int i = 0; i < 25 && !game.waveFinished; i++) Shoot();

        Assert.True(game.waveFinished);
        // No unit got past, so all three lives are kept and the daily counts as won.
        Assert.Equal(3, game.playerLives);
        Assert.Equal(1, tavern.hasWonDaily);
        Assert.Equal(1, tavern.challengesCompleted);
        Assert.Contains(log, line => line.StartsWith("Analytics event miniGameCompleted"));
        // After three more seconds the game is back at the base; an interstitial has been
        // requested and sound is still on.
        EngineHost.Run(3f);
        Assert.Contains("[StationEngine] SHOULD SHOW INTERSTITIAL", log);
        Assert.True(PlayerPrefsController.isSfx);
        Assert.Equal("BaseScene", SceneManager.GetActiveScene().name);

        OpenTavern().ClaimRewardButton();
        Assert.Equal(10, PlayerPrefsController.playerGems);
        // After the restart the day timer has lost at most ten seconds, is not finished and offers
        // no second claim. The reminder waits the same time, and the gems are not paid twice.
        tavern = Restart(saves);
        Assert.InRange(tavern.tavernTimer.currentValue, 86390f, 86400f);
        Assert.False(tavern.tavernTimer.finished);
        Assert.False(OpenTavern().claimButtonParentObject.activeSelf);
        EngineHost.Pause(true);
        Assert.InRange(Assert.Single(StationInjector.the.InjectInstance<StationEngineLocalNotifications>().scheduled).delay, 86390, 86400);
        Assert.Equal(10, PlayerPrefsController.playerGems);
    }

    [Fact]
    public void EnemiesPastTheBarrierTakeTheLivesAndTheLoseScreenLeads()
    {
        ChallengeGameManager game = Challenge();
        // With no shots for 55 seconds, enemies pass the barrier until no lives are left.
        EngineHost.Run(55f);

        Assert.Equal(0, game.playerLives);
        Assert.True(game.waveFinished);
        Assert.Contains(log, line => line.StartsWith("Analytics event miniGameFail"));
        ChallengeLose lose = Find<ChallengeLose>();
        Assert.NotNull(lose);
        // Restarting from the lose screen reloads the mission with three lives.
        lose.ResetChallenge();
        EngineHost.Run(0.5f);
        Assert.Equal(3, Find<ChallengeGameManager>().playerLives);
    }

    [Fact]
    public void PauseAsksBeforeRestartingOrLeaving()
    {
        Challenge();
        Find<ChallengeUIController>().pauseButton.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();
        ChallengeUIPause pause = Find<ChallengeUIPause>();
        // The pause window stops time with a timeScale of 0.
        Assert.Equal(0f, Time.timeScale);

        // Reset asks first: cancelling keeps the pause window, and Escape then closes it and
        // restores time.
        pause.ButtonResetPause();
        EngineHost.Step();
        Click(Find<UIInteractableDialog>().ButtonCancel);
        Assert.NotNull(Find<ChallengeUIPause>());
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Null(Find<ChallengeUIPause>());
        Assert.Equal(1f, Time.timeScale);

        Find<ChallengeUIController>().pauseButton.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();
        pause = Find<ChallengeUIPause>();
        // Back also asks. Accepting leaves for the base, and timeScale is 1 again there.
        pause.ButtonBackPause();
        EngineHost.Step();
        Click(Find<UIInteractableDialog>().ButtonAccept);
        EngineHost.Run(0.5f);
        Assert.Equal("BaseScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FirstChallengeRunsTheTutorialOnceThenTheSpawner()
    {
        Challenge(tutorialDone: false);
        var spawner = Object.FindObjectsOfType<ChallengeConfigurableSpawner>();
        // With the tutorial unfinished, the mission starts without a spawner.
        Assert.Empty(spawner);
        ChallengeTutorialTouch touch = Find<ChallengeTutorialTouch>();
        Assert.Equal(ChallengeTutorialTouch.TutorialState.TOUCH, touch.state);
        var shots = new System.Collections.Generic.List<bool>();
        // Each shot's flag is recorded; the one shot the bow fires by itself is recorded as true.
        Find<ChallengeArcherBehaviour>().onBowFired.AddCallback(accidental => shots.Add(accidental));
        EngineHost.Run(1f);
        // The first touch moves the tutorial from TOUCH to HOLD.
        Touch(TouchPhase.Began);
        Assert.Equal(ChallengeTutorialTouch.TutorialState.HOLD, touch.state);
        // The hold step keeps auto-fire off: a bow held at full power fires nothing.
        while (Find<ChallengeTutorialTouch>() != null) Touch(TouchPhase.Stationary);
        Assert.Empty(shots);
        // After it, a held bow fires by itself once; the same touch draws no second arrow.
        for (int i = 0; i < 300 && shots.Count == 0; i++) Touch(TouchPhase.Stationary);
        Assert.Equal(new[] { true }, shots);
        for (int i = 0; i < 60; i++) Touch(TouchPhase.Stationary);
        Touch(TouchPhase.Ended);
        EngineHost.SetTouches();
        EngineHost.Run(1.2f);
        Assert.Single(shots);

        // Up to eight more shots, until the tutorial saves itself as done.
        for (int i = 0; i < 8 && PlayerPrefs.GetInt(ChallengeTutorialController.CHALLENGE_TUTORIAL_DONE) == 0; i++) Shoot();
        Assert.Equal(1, PlayerPrefs.GetInt(ChallengeTutorialController.CHALLENGE_TUTORIAL_DONE));
        EngineHost.Run(1.1f);
        // About a second later a dialog sends the player on. It is gone 1.5 s after that, and the
        // spawner has replaced the tutorial controller.
        Assert.Equal("Now stop the enemies before they pass!", Find<UIGenericDialog>().middleText.text);
        EngineHost.Run(1.5f);
        Assert.Null(Find<UIGenericDialog>());
        Assert.NotNull(Find<ChallengeConfigurableSpawner>());
        Assert.Null(Find<ChallengeTutorialController>());
    }
}
