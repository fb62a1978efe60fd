/*
 * Builds each of the game's scenes in code rather than from scene files: every Build method
 * creates GameObjects, adds the project's components and fills the fields an inspector would hold.
 * Boot resets the engine host and the injector, points Resources at the repository's Resources
 * folder, then registers each builder with SceneManager under a scene name and a build index;
 * Program then loads a scene by name. Components that read their fields when they wake sit on
 * objects made through Inactive, get their fields set, and are activated last. RepoRoot finds the
 * project folder that both Boot and Program build paths from.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part: the scenes the code names, built from the project's classes, with the values the
/// inspector would hold. Tests build their scenes with these same methods.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// Registered at build index 0 and used by Program as the start scene when no scene argument is
    /// given.
    /// </summary>
    public const string FirstScene = "StationEngineScene";
    public const string InjectorTestScene = "InjectorTestScene";

    /// <summary>
    /// Walks up from the application's base directory to the first folder that holds Game.csproj,
    /// e.g. repo/bin/Debug, then repo/bin, then repo; if no ancestor has it, the current working
    /// directory is used.
    /// </summary>
    public static string RepoRoot
    {
        get
        {
            DirectoryInfo dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) dir = dir.Parent;
            return dir?.FullName ?? Directory.GetCurrentDirectory();
        }
    }

    /// <summary>A fresh engine: scenes registered, Resources read from Resources/, saves kept in prefsFolder (null: in memory).</summary>
    public static void Boot(string prefsFolder = null)
    {
        // The host and a new injector are reset before anything is registered, so the components
        // the scenes build register into this boot's injector.
        EngineHost.Reset();
        StationInjector.the = new StationInjector();
        // Configure runs before any scene is registered; a null prefsFolder keeps saves in memory,
        // as Program's .prefs folder does not.
        EngineHost.Configure(Path.Combine(RepoRoot, "Resources"), prefsFolder);
        // Build indexes 0 to 3 are fixed here in this order; the calls below register the tavern
        // and debug scenes.
        SceneManager.RegisterScene(FirstScene, 0, BuildFirstScene);
        SceneManager.RegisterScene("BaseScene", 1, BuildBaseScene);
        SceneManager.RegisterScene(InjectorTestScene, 2, BuildInjectorTestScene);
        SceneManager.RegisterScene(MapScene, 3, BuildMapScene);
        RegisterTavernScenes();
        GamePrefabs.Register();
        RegisterDebugScenes();
    }

    /// <summary>Build index 0: the engine and its services, and the objects that live for the whole run.</summary>
    public static void BuildFirstScene()
    {
        // The engine's service components all share this one GameObject, with StationEngine added
        // after the services.
        GameObject engine = new GameObject("StationEngine");
        engine.AddComponent<StationEngineFirebase>();
        engine.AddComponent<StationEngineAds>();
        engine.AddComponent<StationEngineIAP>();
        engine.AddComponent<StationEngineGPG>();
        engine.AddComponent<StationEngineLocalNotifications>();
        engine.AddComponent<StationEngineTimeRetriever>();
        engine.AddComponent<StationTimeManager>();
        engine.AddComponent<StationEngine>();

        GameObject crashlytics = new GameObject("StationEngineCrashlytics");
        crashlytics.AddComponent<StationEngineCrashlytics>();
        crashlytics.AddComponent<DontDestoryGameObject>();

        new GameObject("UnbiasedTime").AddComponent<UnbiasedTime>();

        // The audio source and six empty clips as tracks are set while the object is inactive, so
        // MusicController has them in place when it wakes.
        GameObject music = Inactive("MusicController");
        MusicController musicController = music.AddComponent<MusicController>();
        musicController.audioSource = music.AddComponent<AudioSource>();
        musicController.tracks = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
        music.AddComponent<DontDestoryGameObject>();
        music.SetActive(true);

        // The language table is filled before activation: four entries, each pairing a language
        // key with a SystemLanguage.
        GameObject translations = Inactive("TranslationsController");
        translations.AddComponent<TranslationsController>().languagesAndroid = new[]
        {
            new GameLanguage { languageKey = "en", systemLanguage = SystemLanguage.English },
            new GameLanguage { languageKey = "zh", systemLanguage = SystemLanguage.Chinese },
            new GameLanguage { languageKey = "cn", systemLanguage = SystemLanguage.ChineseSimplified },
            new GameLanguage { languageKey = "ja", systemLanguage = SystemLanguage.Japanese }
        };
        translations.SetActive(true);
        BuildDebugConsole();
    }

    public static void BuildBaseScene()
    {
        new GameObject("MainController").AddComponent<MainController>();
        new GameObject("TimeController").AddComponent<TimeController>();
        UILayersController layers = new GameObject("UILayersController").AddComponent<UILayersController>();
        new GameObject("TutorialController").AddComponent<TutorialController>();
        GameObject sfx = Inactive("SfxUIController");
        // The sound controller gets six empty clip slots before its object is activated.
        GamePrefabs.Blanks(sfx.AddComponent<SfxUIController>()).clips = new AudioClip[6];
        sfx.SetActive(true);

        // UIController is made a child of this canvas root; SetParent with false keeps the child's
        // local position rather than its world position.
        GameObject uiRoot = new GameObject("UIRoot", typeof(RectTransform));
        uiRoot.AddComponent<Canvas>();
        GameObject mainUI = Inactive("UIController");
        mainUI.transform.SetParent(uiRoot.transform, false);
        UIController uiController = mainUI.AddComponent<UIController>();
        uiController.canvasGroup = mainUI.AddComponent<CanvasGroup>();
        GamePrefabs.Blanks(uiController).heroIcons = new GameObject[0];
        GamePrefabs.Blanks(mainUI.AddComponent<UIAdapter>()).type = UIAdapter.Type.Main;
        AdaptRectTransforms adaptPanels = mainUI.AddComponent<AdaptRectTransforms>();
        adaptPanels.objectsTransform = new[] { (RectTransform)uiController.textGems.transform };
        adaptPanels.anchoredPosition = new Vector2(-30, 0);
        GamePrefabs.Blanks(mainUI.AddComponent<PanelShipei>()).ScreenX = 40;
        AddMapButton(uiController);
        // The main UI wakes only after its components, panel adapters and map button are all set.
        mainUI.SetActive(true);

        // Runs after the UI root exists, since the manager takes its transform and adds a
        // CanvasScaler to it.
        BuildUIManager(uiRoot, layers);

        // The data managers receive their XML tables from Resources while inactive, so each one
        // has its asset when it wakes.
        GameObject data = Inactive("GameData");
        data.AddComponent<TranslationsManager>().Asset_Translations = Resources.Load<TextAsset>("Xml/Translations");
        data.AddComponent<ItemEntityManager>().Asset_Items = Resources.Load<TextAsset>("Xml/Items");
        ConfsManager confs = data.AddComponent<ConfsManager>();
        confs.Asset_SoldierUnit = Resources.Load<TextAsset>("Xml/SoldierUnit");
        confs.Asset_Barrack = Resources.Load<TextAsset>("Xml/Barrack");
        confs.Asset_Wall = Resources.Load<TextAsset>("Xml/Wall");
        // Two wall archer prefabs for the player and one for the zombie side.
        confs.WallArchersPlayer = new[] { EngineHost.CreatePrefab("WallArcher1"), EngineHost.CreatePrefab("WallArcher2") };
        confs.WallArchersZombies = new[] { EngineHost.CreatePrefab("WallArcherZombie1") };
        data.SetActive(true);

        GameObject particles = Inactive("ParticleEffectManager");
        particles.AddComponent<ParticleEffectManager>().Asset_ParticleEffect = Resources.Load<TextAsset>("Xml/ParticleEffect");
        particles.SetActive(true);
        BuildUnitsBase();
        BuildStoreCards();
        BuildGifts();
        BuildTavern();
        BuildBaseSceneDebug();
    }

    /// <summary>The scene's UIManager over its UI root and layers.</summary>
    public static void BuildUIManager(GameObject uiRoot, UILayersController layers)
    {
        GameObject manager = Inactive("UIManager");
        UIManager uiManager = manager.AddComponent<UIManager>();
        uiManager.uiRoot = uiRoot.transform;
        uiManager.uiLayersController = layers;
        // The CanvasScaler goes onto the UI root itself, not the manager's object, and is stored
        // in the canvas field.
        uiManager.canvas = uiRoot.AddComponent<UnityEngine.UI.CanvasScaler>();
        manager.SetActive(true);
    }

    /// <summary>An object whose inspector values are set before it wakes: activate it when they are.</summary>
    public static GameObject Inactive(string name)
    {
        // The object is deactivated right after creation, so components added to it do not wake
        // until the caller calls SetActive(true).
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>The injector's self-test scene.</summary>
    public static void BuildInjectorTestScene()
    {
        // The keyed ScriptableObject is set and active before RunTests and InjectorDependency1 are
        // created after it.
        GameObject keyed = Inactive("SetScriptableObjectsByKey");
        keyed.AddComponent<SetScriptableObjectsByKey>().objectsToSet = new[]
        {
            new KeyedScriptableObject { key = "TestScriptableObject", scriptableObject = Resources.Load<InjectedScriptableObject>("Tests/TestScriptableObject") }
        };
        keyed.SetActive(true);

        new GameObject("RunTests").AddComponent<RunTests>();
        new GameObject("InjectorDependency1").AddComponent<InjectorDependency1>();
    }
}
