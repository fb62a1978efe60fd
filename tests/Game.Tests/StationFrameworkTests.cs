/*
 * xUnit tests for the station engine framework, run through GameTest's scene loading and captured
 * `log`. They cover the injector's typed and keyed objects and delegations, signals and the debug
 * records they keep, the object pool, timers, time formatting and server-time stamps, small
 * parsing and hashing helpers, a build task list and error reports sent through Raygun. Scene
 * tests call Load first so `StationInjector.the` holds the engine's components. They then advance
 * play time with `EngineHost.Step` or `EngineHost.Run` before checking. The injector, signal, pool
 * and utility tests build their own objects and need no scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mindscape.Raygun4Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StationFrameworkTests : GameTest
{
    [Fact]
    public void StartLoadsBaseSceneOnceEveryEngineComponentIsInitialized()
    {
        // Half a second of play is enough here for every engine component to report INITIALIZED
        // and for the first scene to switch to BaseScene.
        Load(GameScenes.FirstScene, 0.5f);

        Assert.Equal("BaseScene", SceneManager.GetActiveScene().name);
        Assert.Contains("StationEngineTimeRetriever INITIALIZED", log);
        Assert.Equal(AbstractStationEngineComponent.ComponentStatus.INITIALIZED, StationInjector.the.InjectInstance<StationEngine>().status);
        Assert.NotNull(StationInjector.the.InjectInstance<TimeController>());
    }

    [Fact]
    public void InjectorSetsByTypeAndKeyAnswersDelegationsAndRemoves()
    {
        // A fresh injector rather than `StationInjector.the`, so nothing the scene registered can
        // answer these requests.
        var injector = new StationInjector();
        var answered = new List<object>();
        var live = new List<object>();
        // Both requests are made before any object exists. The test expects each to be answered
        // when a matching object is set: by type here, by key on the next line.
        injector.TryOrDelegateInjection<FloatHolder>(answered.Add);
        injector.TryOrDelegateInjection("numbers", answered.Add);
        // A live delegation, unlike the two above, is called on every later SetObject of the type,
        // not just the first.
        injector.LiveReferenceDelegation<FloatHolder>(live.Add);

        var first = new FloatHolder(1);
        var second = new FloatHolder(2);
        injector.SetObject(first);
        injector.SetObject(second);
        injector.SetObject("numbers", new[] { 1, 2 });

        // `answered` holds only `first`: the typed request is answered once, by the first
        // FloatHolder set, and `second` does not reach it. The keyed request receives the same
        // array that InjectInstance returns under "numbers".
        Assert.Equal(new object[] { first, injector.InjectInstance<int[]>("numbers") }, answered);
        Assert.Equal(new object[] { first, second }, live);
        // With two FloatHolders set, a plain typed lookup returns the most recent one.
        Assert.Same(second, injector.InjectInstance<FloatHolder>());
        // Looked up by type with no key, the array set under "numbers" is still found.
        Assert.Equal(new[] { 1, 2 }, injector.InjectInstance<int[]>());

        injector.RemoveObject<FloatHolder>(first);
        Assert.True(injector.HasInstance<FloatHolder>(), "removing an older instance keeps the newer one");
        // The bool overload removes whatever FloatHolder is left. With false, and in the keyed
        // removal below, nothing is destroyed. FloatHolder is not an engine object anyway.
        injector.RemoveObject<FloatHolder>(false);
        injector.RemoveObject("numbers", false);
        Assert.Null(injector.InjectInstance<FloatHolder>());
        Assert.False(injector.TryInjectInstance(out int[] none));

        injector.RemoveAllLiveDelegation<FloatHolder>();
        injector.SetObject(new FloatHolder(3));
        // After RemoveAllLiveDelegation, setting a third FloatHolder adds nothing, so `live` still
        // holds only first and second.
        Assert.Equal(2, live.Count);
    }

    [Fact]
    public void RemovingAnEngineObjectDestroysItUnlessAskedNotTo()
    {
        var kept = new GameObject("kept").AddComponent<TimeController>();
        var injector = new StationInjector();
        injector.SetObject(kept);
        injector.RemoveObject<TimeController>(false);
        injector.SetObject("asset", ScriptableObject.CreateInstance<InjectedScriptableObject>());
        var asset = injector.InjectInstance<InjectedScriptableObject>("asset");
        injector.RemoveObject("asset", true);

        // Unity's overloaded == treats destroyed objects as null. `kept != null` therefore shows
        // that RemoveObject with false left the component alive.
        Assert.True(kept != null);
        // No frame is stepped, so the keyed removal with true must already have destroyed the
        // asset by the time it returns.
        Assert.True(asset == null);
    }

    [Fact]
    public void InjectorSelfTestSceneLogsItsChecksAndTheTimedValueAfterOneSecond()
    {
        Load(GameScenes.InjectorTestScene, 0.5f);
        Assert.Contains("Injected from the TestScriptableObject asset", log);
        Assert.Contains("1", log);
        // The "first time" message must appear exactly once even though the scene's checks request
        // the instance repeatedly.
        Assert.Single(log, l => l.StartsWith("This is called only the first time"));
        int between = log.IndexOf("Testing live reference injection all removal");
        // The line right after the live-delegation removal marker must be the closing marker, so
        // no delegation fired in between.
        Assert.Equal("No logs should be done between this two lines", log[between + 1]);
        Assert.DoesNotContain(log, l => l.StartsWith("I should be added"));

        EngineHost.Run(1f);
        Assert.Equal(2, log.Count(l => l.StartsWith("I should be added")));
    }

    [Fact]
    public void SignalsDispatchSingleCountedAndRemovedCallbacks()
    {
        var signal = new StationSignal();
        var calls = new List<string>();
        // Four callbacks that record their name, so the order of calls across the three dispatches
        // can be compared as one list.
        StationSignal.SignalCallback always = () => calls.Add("always");
        StationSignal.SignalCallback once = () => calls.Add("once");
        StationSignal.SignalCallback twice = () => calls.Add("twice");
        // Removes `always` from inside a dispatch, which exercises removal during iteration.
        StationSignal.SignalCallback remover = () => { calls.Add("remover"); signal.RemoveCallback(always); };
        signal.AddSingleCallback(once);
        signal.AddCountedCallback(twice, 2);
        signal.AddCountedCallback(always, 0);
        signal.AddCallback(remover);
        signal.AddCallback(always);

        signal.Dispatch();
        signal.Dispatch();
        // Traced: dispatch 1 runs once, twice, remover and always; dispatch 2 runs twice (its
        // second and last call) and remover; dispatch 3 runs only remover.
        signal.Dispatch();

        // A callback removed while dispatching still runs on that dispatch, and never after.
        Assert.Equal(new[] { "once", "twice", "remover", "always", "twice", "remover", "remover" }, calls);
        // Removal drops every registration of `always`, and `remover` stays registered because it
        // is never removed.
        Assert.False(signal.HasCallback(always));
        Assert.True(signal.HasCallback(remover));

        var typed = new StationTypedSignal<float>();
        float got = 0;
        typed.AddCallback(v => got += v);
        // onMoneyGained is a static signal, so this single callback is added to the shared
        // instance.
        StationEventHandler.onMoneyGained.AddSingleCallback(v => got += v);
        typed.Dispatch(2);
        StationEventHandler.onMoneyGained.Dispatch(3);
        // 2 from the local typed signal plus 3 from the money signal gives 5.
        Assert.Equal(5, got);
    }

    [Fact]
    public void DebugWindowShowsTheSignalAndOneLinePerCallback()
    {
        // The line template only needs a Text component. The window clones it once per callback
        // record.
        GameObject lineTemplate = EngineHost.CreatePrefab("line", go => go.AddComponent<Text>());
        var window = new GameObject("window", typeof(RectTransform)).AddComponent<DebugWindowSignal>();
        window.mainText = window.gameObject.AddComponent<Text>();
        window.debugTextCallback = lineTemplate;
        var data = new StationSignalDebugData(new StationSignal(), "Tavern", 12);
        data.callbackDebug.Add(new StationSignalCallbackDebugData(new StationSignal(), null, "Icon", 40));
        data.callbackDebug.Add(new StationSignalCallbackDebugData(new StationSignal(), null, "Window", 7));

        // Setting `signalData` is what builds the text. No frame is stepped before the checks.
        window.signalData = data;

        // Header text is "Signal | From: " followed by the class name and line stored in the data.
        Assert.Equal("Signal | From: Tavern:12", window.mainText.text);
        Assert.Equal(2, window.transform.childCount);
        // Each callback line is indented with a tab, uses the callback's own class and line, and
        // follows the order of `callbackDebug`.
        Assert.Equal("\tCallback | From: Window:7", window.transform.GetChild(1).GetComponent<Text>().text);
        // The second callback line is placed 200 units down, so lines are stacked by index.
        Assert.Equal(-200f, ((RectTransform)window.transform.GetChild(1)).anchoredPosition.y);
    }

    [Fact]
    public void PoolReusesDisabledInstancesCapsAndStealsTheOldest()
    {
        var pool = new GameObject("pool").AddComponent<StationPool>();
        pool.prefab = EngineHost.CreatePrefab("effect");
        // A cap of two instances. With `fifoWhenFull` off, a full pool whose instances are all
        // active returns null.
        pool.maxPoolSize = 2;

        // Asked before its first frame, the pool already hands out.
        PoolInstance a = pool.GetInstance();
        EngineHost.Step();
        PoolInstance b = pool.GetInstance();
        // Both instances are still active, so the capped pool has nothing to give.
        Assert.Null(pool.GetInstance());

        a.gameObject.SetActive(false);
        EngineHost.Step();
        // A disabled instance counts as free and is handed out again instead of a new one being
        // made.
        Assert.Same(a, pool.GetInstance());

        pool.fifoWhenFull = true;
        EngineHost.Step();
        // When full with stealing on, it returns `b`, the instance handed out longest ago, since
        // `a` was just handed out again.
        Assert.Same(b, pool.GetInstance());
        Assert.Equal(2, pool.poolObjects.Count);

        a.gameObject.SetActive(false);
        // `a` is destroyed, and the step below lets the destruction take effect before the next
        // request.
        UnityEngine.Object.Destroy(a.gameObject);
        EngineHost.Step();
        PoolInstance c = pool.GetInstance();
        Assert.True(c != null && c != a);
        // The destroyed entry is replaced by a new instance `c`, so the pool list still holds
        // exactly two.
        Assert.Equal(2, pool.poolObjects.Count);
    }

    [Fact]
    public void SignalRecordsWhereItWasMadeAndWhereEachCallbackWasAdded()
    {
        // Line number of the statement that follows, read from this test's own stack frame. It
        // lets the test compare the lines the signal records. The file must be built with line
        // information.
        int line = new System.Diagnostics.StackFrame(0, true).GetFileLineNumber() + 1;
        var signal = new StationSignal();
        StationSignal.SignalCallback callback = () => { };
        signal.AddCallback(callback);
        signal.AddSingleCallback(() => { });

        Assert.Equal(line, signal.debugData.classLine);
        Assert.Contains(nameof(StationFrameworkTests), signal.debugData.className);
        // The two callbacks were added two and three lines below the construction line, and their
        // records keep that order.
        Assert.Equal(new[] { line + 2, line + 3 }, signal.debugData.callbackDebug.Select(d => d.classLine));
        Assert.Same(callback, signal.debugData.callbackDebug[0].callback);

        signal.RemoveCallback(callback);
        // Removing a callback also drops its debug record, leaving only the one for the single
        // callback.
        Assert.Single(signal.debugData.callbackDebug);
    }

    [Fact]
    public void TimerCountsDownFinishesAndRestartsWhenTicked()
    {
        // The first scene is loaded only so the injector can provide the StationTimeManager that
        // will tick the timer.
        Load(GameScenes.FirstScene, 0.2f);
        var configuration = ScriptableObject.CreateInstance<StationTimerConfiguration>();
        configuration.time = 1f;
        configuration.countdown = true;
        var timer = new StationTimer { configuration = configuration };
        int finishes = 0;
        timer.onFinish.AddCallback(() => finishes++);
        // Restart loads `time` into currentValue. The timer is added to the manager only
        // afterwards, so it starts counting from 1.
        timer.Restart();
        StationInjector.the.InjectInstance<StationTimeManager>().AddExistingTimer(timer);

        EngineHost.Run(0.5f);
        // A countdown from 1 after about half a second of play sits near 0.5. The range allows for
        // frame steps.
        Assert.InRange(timer.currentValue, 0.4f, 0.6f);
        EngineHost.Run(0.7f);
        Assert.True(timer.finished);
        // After 1.2 s in total the value stops at 0 rather than going negative.
        Assert.Equal(0f, timer.currentValue);
        EngineHost.Run(1f);
        // A further second of play does not fire onFinish again, since the timer does not loop.
        Assert.Equal(1, finishes);

        timer.Restart();
        Assert.Equal(1f, timer.currentValue);
        configuration.loop = true;
        EngineHost.Run(1.1f);
        // With `loop` set, 1.1 s covers one more full countdown, firing onFinish a second time and
        // leaving the timer running.
        Assert.Equal(2, finishes);
        Assert.False(timer.finished);
    }

    [Fact]
    public void TimeUtilsFormatAndMeasureASavedStampAgainstServerTime()
    {
        // 90005000 ms is 90005 s, which is 1 day, 1 hour, 0 minutes and 5 seconds. The expected
        // "01:00:05" leaves out the day.
        Assert.Equal("01:00:05", StationTimeUtils.GetFormattedTimeAsClock(90005000));
        PlayerPrefs.SetString("stamp", "0");
        // A saved stamp of "0" gives a difference of 0, not the whole time since the epoch.
        Assert.Equal(0, StationTimeUtils.GetTimestampDiferenceSeconds("stamp"));

        Load(GameScenes.FirstScene, 0.2f);
        double now = StationInjector.the.InjectInstance<StationEngineTimeRetriever>().lastTimeStamp;
        // The stamp is written with the invariant culture so the decimal point is parsed
        // regardless of the device locale.
        PlayerPrefs.SetString("stamp", (now - 90.5).ToString(System.Globalization.CultureInfo.InvariantCulture));
        // The stamp is 90.5 s before the retriever's last server stamp, and more play time has
        // passed since that stamp was taken. The measured gap falls in 91 to 92.
        Assert.InRange(StationTimeUtils.GetTimestampDiferenceSeconds("stamp"), 91, 92);
    }

    [Fact]
    public void TimeControllerFreezesRestoresAndPicksTheSpeedForTheScreen()
    {
        Load(GameScenes.FirstScene, 0.2f);
        TimeController time = StationInjector.the.InjectInstance<TimeController>();
        time.UnfreezeGame();
        // Unfreezing with no earlier freeze leaves the game frozen, as the message says.
        Assert.True(time.gameFrezed, "before any freeze there is no saved scale");

        time.SetFastSpeed();
        time.FreezeGame();
        // Freezing twice and then unfreezing once still brings back fast speed. The second freeze
        // must not replace the saved scale with the frozen one.
        time.FreezeGame();
        Assert.True(time.gameFrezed);
        time.UnfreezeGame();
        Assert.True(time.gameFastSpeed);

        PlayerPrefsController.isFastForward = true;
        MainController.worldScreen = WorldScreen.Attack;
        // Fast-forward is on in the prefs, but on the attack screen SetGameSpeed still picks the
        // normal speed.
        time.SetGameSpeed();
        Assert.Equal(ConfigPrefsController.speedNormal, Time.timeScale);
        MainController.worldScreen = WorldScreen.Home;
        time.SetGameSpeed();
        Assert.Equal(ConfigPrefsController.speedFast, Time.timeScale);
        // `worldScreen` is static, so it is set back to Default to keep it from leaking into later
        // tests.
        MainController.worldScreen = WorldScreen.Default;
    }

    [Fact]
    public void UnbiasedTimeKeepsTheClockAndTimeManagerFormatsSeconds()
    {
        Load(GameScenes.FirstScene, 0.2f);
        long unix = TimeManager.CurrentUnix();
        // The unbiased clock must agree with the system UTC clock to within a couple of seconds
        // just after loading.
        Assert.InRange(unix, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
        EngineHost.Run(2f);
        // After two seconds of engine time the clock has moved on by 2 or 3 seconds.
        Assert.InRange(TimeManager.CurrentUnix() - unix, 2, 3);

        // Under an hour the format is mm:ss, from one hour hh:mm:ss. 90061 s is 1 day, 1 h, 1 min
        // and 1 s, which adds a leading day field.
        Assert.Equal("00:59", TimeManager.SecondsAsFormat(59));
        Assert.Equal("01:00:00", TimeManager.SecondsAsFormat(3600));
        Assert.Equal("1:01:01:01", TimeManager.SecondsAsFormat(90061));
        Assert.Equal(0, TimeManager.toTimeUnix(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
    }

    [Fact]
    public void UtilitiesParseLookUpAndHash()
    {
        // Unparsable text gives 0 instead of throwing.
        Assert.Equal(0, "x".ToInt());
        Assert.Equal(2.5f, "2.5".ToFloat());
        var dict = new Dictionary<string, object> { { "empty", new List<object>() }, { "n", "7" }, { "list", new List<object> { 1 } } };
        Assert.Empty(dict.GetDictionary("empty"));
        Assert.Empty(DicTools.GetDictionary(dict, "empty"));
        // An empty list is read as an empty dictionary, but a list with items cannot be cast and
        // throws.
        Assert.Throws<InvalidCastException>(() => DicTools.GetDictionary(dict, "list"));
        // The stored string "7" is converted to the int default's type. A missing key returns the
        // given default.
        Assert.Equal(7, DicTools.DicGetOrDefault(dict, "n", 0));
        Assert.Equal("d", DicTools.DicGetOrDefault(dict, "missing", "d"));

        var multi = new MultiKeyDictionary<string, int, string>();
        Assert.False(multi.ContainsKey("a", 1));
        // Indexing a missing outer key works without adding it first, and the inner assignment
        // then makes ContainsKey true.
        multi["a"][1] = "x";
        Assert.True(multi.ContainsKey("a", 1));

        // Expects the lowercase 32-digit hex form of the digest.
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", MD5Utils.GetMD5StringHash("hello"));
    }

    /// <summary>
    /// Subclass that stores the result of GetVersionNumbers during Init, so the test can read what
    /// the base class computes.
    /// </summary>
    class ReleaseTasks : AbstractBuildTaskList
    {
        public string[] version;
        public override void Init() { version = GetVersionNumbers(); }
    }

    [Fact]
    public void BuildTaskListSplitsTheAppVersion()
    {
        var tasks = ScriptableObject.CreateInstance<ReleaseTasks>();
        tasks.Init();
        Assert.Equal(Application.version.Split('.'), tasks.version);
        // The default list name is the base class name, not the subclass name.
        Assert.Equal("AbstractBuildTaskList", tasks.taskListName);
    }

    [Fact]
    public void CrashlyticsSendsEachNewProblemOnceWithItsTags()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // Reports from scene loading are cleared so only the four log calls below are counted.
        RaygunClient.Sent.Clear();
        for (int i = 0; i < 2; i++) Debug.LogError("broken");
        Debug.LogWarning("odd");
        Debug.Log("fine");

        // Two identical errors produce one report. A warning is reported, and a plain log is not.
        Assert.Equal(new[] { "broken", "odd" }, RaygunClient.Sent.Select(r => r.Message));
        // Tags are the log kind, a running count of sent reports and the platform. The warning's
        // count tag is ErrorCount_1.
        Assert.Equal(new[] { "Error", "ErrorCount_0", "Android" }, RaygunClient.Sent[0].Tags);
        Assert.Equal("ErrorCount_1", RaygunClient.Sent[1].Tags[1]);
        Assert.True(RaygunClient.Sent[0].User.IsAnonymous);
    }
}
