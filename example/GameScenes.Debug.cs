using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The debug console (first scene, persistent), what its commands reach in BaseScene, and the
/// LeanTween test scene.
/// </summary>
public static partial class GameScenes
{
    public const string TestingRigidbodyScene = "TestingRigidbody";

    /// <summary>One holder asset per command class, under Resources/Debug/Commands.</summary>
    public static readonly string[] DebugHolders =
    {
        "DebugGeneralCommand", "DebugGameplayCommand", "DebugMapCommand", "DebugDailiesCommand", "DebugOfferCommand",
        "DebugAdsCommand", "DebugNotificationsCommand", "DebugTutorialCommand", "DebugPanelsCommand", "DebugLocalAB"
    };

    public static void RegisterDebugScenes()
    {
        SceneManager.RegisterScene(TestingRigidbodyScene, 10, BuildTestingRigidbodyScene);
    }

    /// <summary>
    /// The console canvas (DebugCommanderBehaviour) and the two-finger toggle (DebugEnableDisable) that
    /// hides and shows its panel. Both outlive scene loads. The panel starts shown: the console finds
    /// the labels of its buttons only on active objects.
    /// </summary>
    public static void BuildDebugConsole()
    {
        GameObject console = Inactive("DebugCommander");
        console.AddComponent<Canvas>();
        GameObject panel = new GameObject("Panel", typeof(RectTransform));
        panel.transform.SetParent(console.transform, false);
        GameObject tabs = new GameObject("Tabs", typeof(RectTransform));
        tabs.transform.SetParent(panel.transform, false);
        GameObject commands = new GameObject("Commands", typeof(RectTransform));
        commands.transform.SetParent(panel.transform, false);

        DebugCommanderBehaviour commander = console.AddComponent<DebugCommanderBehaviour>();
        commander.tabsTransform = (RectTransform)tabs.transform;
        commander.commandsTransform = (RectTransform)commands.transform;
        commander.buttonPrefab = GamePrefabs.DebugButton();
        commander.inputPrefab = GamePrefabs.DebugInput();
        commander.inputBoolPrefab = commander.inputPrefab;
        commander.commandHolders = DebugHolders
            .Select(name => (AbstractCommanderHolder)Resources.Load("Debug/Commands/" + name, typeof(AbstractCommanderHolder).Assembly.GetType(name)))
            .ToArray();
        console.SetActive(true);

        GameObject toggle = Inactive("DebugEnableDisable");
        toggle.AddComponent<DebugEnableDisable>().target = panel;
        toggle.SetActive(true);
    }

    /// <summary>BaseScene's parts that the commands reach: the wave bar and the frame-rate helper.</summary>
    public static void BuildBaseSceneDebug()
    {
        GameObject waveBar = Inactive("UIWaveController");
        waveBar.transform.SetParent(GameObject.Find("UIRoot").transform, false);
        GamePrefabs.Blanks(waveBar.AddComponent<UIWaveController>());
        waveBar.SetActive(true);

        new GameObject("PerformanceHelper").AddComponent<PerformanceHelper>();
    }

    /// <summary>TestingRigidbodyCS tweens the scene's "Sphere1".</summary>
    public static void BuildTestingRigidbodyScene()
    {
        new GameObject("Sphere1");
        new GameObject("TestingRigidbodyCS").AddComponent<TestingRigidbodyCS>();
    }
}
