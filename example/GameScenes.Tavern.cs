/*
 * Sets up the tavern inside BaseScene and builds the archer challenge scene, DailyMissionScene.
 * RegisterTavernScenes creates the static tavernTimer, and BuildTavern hands that object to the
 * controller, so registration must come first or the controller gets null. BuildDailyMissionScene
 * builds in order: UI manager, camera and colliders, game manager, then the challenge UI, archer,
 * spawner and tutorial. The archer takes its power bar from the UI, and the tutorial takes the
 * spawner and the archer, so that order matters. Child and SetField are small helpers for placed
 * children and private inspector fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The tavern in BaseScene (its controller, icon and bartender, the defence camera it looks at) and the
/// archer challenge scene, DailyMissionScene.
/// </summary>
public static partial class GameScenes
{
    public const string DailyMissionScene = "DailyMissionScene";
    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer.
    /// </summary>
    public const int IgnoreRaycastLayer = 2;

    /// <summary>The tavern timer: one object for the whole run, as an asset is in Unity.</summary>
    public static StationTimer tavernTimer;

    /// <summary>Called from Boot: the challenge scene and a fresh tavern timer.</summary>
    public static void RegisterTavernScenes()
    {
        // Each call replaces the timer with a new one, which drops any state the old one held.
        tavernTimer = new StationTimer { configuration = Resources.Load<StationTimerConfiguration>("Tavern/DailyChallengeTimer") };
        SceneManager.RegisterScene(DailyMissionScene, 4, BuildDailyMissionScene);
    }

    /// <summary>BaseScene's tavern: controller, icon with its bartender, the defence camera.</summary>
    public static void BuildTavern()
    {

        // Unity throws if the tag isn't defined in the project's tag list.
        GameObject camera = new GameObject("CameraDefence") { tag = "CameraDefence" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 5, -10);
        GameObject touch = Inactive("Touch_Battle");
        touch.AddComponent<Touch_Battle>().cameraTransform = camera.transform;
        touch.SetActive(true);

        GameObject controllerObject = Inactive("TavernController");
        TavernController tavern = controllerObject.AddComponent<TavernController>();
        const string conditions = "Tavern/Conditions/";
        // The order matters: SetField below reads index 0 as the conquer-city condition.
        // Resources.Load returns null for a missing or mismatched asset.
        tavern.challenges = new AbstractChallengeCondition[]
        {
            Resources.Load<ConquerCityChallengeCondition>(conditions + "ConquerCity"),
            Resources.Load<EnemyKillsChallengeCondition>(conditions + "KillEnemies"),
            Resources.Load<MoneyGainedChallengeCondition>(conditions + "MoneyGained"),
            Resources.Load<UpgradeColonyChallengeCondition>(conditions + "UpgradeColonies"),
            Resources.Load<UpgradeWallArcherChallengeCondition>(conditions + "UpgradeWallArcher"),
            Resources.Load<UpgradeWallChallengeCondition>(conditions + "UpgradeWall"),
            Resources.Load<WinWaveChallengeCondition>(conditions + "WinWaves")
        };
        // citiesChallenge is private, so it is set by reflection.
        SetField(tavern, "citiesChallenge", tavern.challenges[0]);
        // The controller gets the same static timer object, not a copy of it.
        tavern.tavernTimer = tavernTimer;

        GameObject iconObject = Inactive("Tavern");
        TavernUIIcon icon = iconObject.AddComponent<TavernUIIcon>();
        tavern.tavernUIIcon = icon;
        icon.bartender = new GameObject("Bartender", typeof(Animator), typeof(TavernBartenderController));
        // SetParent without false keeps world position. The objects are created at the origin, so
        // they also sit at the icon's origin.
        icon.bartender.transform.SetParent(iconObject.transform);
        icon.tavernIcon = new GameObject("TavernIcon", typeof(RectTransform));
        icon.tavernIcon.transform.SetParent(iconObject.transform);
        icon.iconCanvas = icon.tavernIcon.AddComponent<Canvas>();
        icon.tavernIcon.AddComponent<Button>().onClick.AddListener(icon.OpenMissionUI);
        GamePrefabs.Blanks(icon);

        // Both objects are switched on only after all their references are set, with the
        // controller first.
        controllerObject.SetActive(true);
        iconObject.SetActive(true);
    }

    /// <summary>The archer challenge: the manager, spawner, archer, barrier, floor, camera and UI the code looks up.</summary>
    public static void BuildDailyMissionScene()
    {
        new GameObject("TimeController").AddComponent<TimeController>();
        UILayersController layers = new GameObject("UILayersController").AddComponent<UILayersController>();
        GameObject uiRoot = new GameObject("UIRoot", typeof(RectTransform));
        uiRoot.AddComponent<Canvas>();
        // The UI manager is set up first, before the pause button's listener calls
        // UIManager.Instance.
        BuildUIManager(uiRoot, layers);
        new GameObject("GlobalSFX", typeof(AudioSource), typeof(GlobalSFX));

        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(ChallengeCameraHandler)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 1, -10);
        // The floor is centred at y −0.5 and is 1 unit tall, so its top face lies at y 0, where
        // the spawner and dummy point stand.
        GameObject floor = new GameObject("Floor", typeof(BoxCollider)) { tag = "Floor" };
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.GetComponent<BoxCollider>().size = new Vector3(60, 1, 10);
        // The barrier is on the Ignore Raycast layer, so raycasts pass through it. Its trigger
        // box, 1×6×6 at x −5, lies between the arrow spawn at x −8 and the spawner at x 12.
        GameObject barrier = new GameObject("Barrier", typeof(Rigidbody)) { tag = "ChallengeBarrier", layer = IgnoreRaycastLayer };
        barrier.transform.position = new Vector3(-5, 1, 0);
        BoxCollider barrierCollider = barrier.AddComponent<BoxCollider>();
        barrierCollider.isTrigger = true;
        barrierCollider.size = new Vector3(1, 6, 6);

        GameObject gameObject = Inactive("ChallengeGameManager");
        gameObject.AddComponent<AudioSource>();
        ChallengeGameManager gameManager = gameObject.AddComponent<ChallengeGameManager>();
        gameManager.victorySound = GamePrefabs.Sounds("Victory");
        gameManager.lossSound = GamePrefabs.Sounds("Loss");
        gameObject.SetActive(true);

        GameObject uiObject = Inactive("ChallengeUI");
        uiObject.transform.SetParent(uiRoot.transform);
        ChallengeUIController ui = uiObject.AddComponent<ChallengeUIController>();
        // There is one slot per challenge life, and a count of zero gives no slots.
        ui.lifeSlot = new GameObject[ConfigPrefsController.challengeLives];
        for (int i = 0; i < ui.lifeSlot.Length; i++)
        {
            ui.lifeSlot[i] = new GameObject("LifeSlot" + i, typeof(RectTransform));
            ui.lifeSlot[i].transform.SetParent(uiObject.transform);
        }
        GamePrefabs.Blanks(ui);
        // The pause button, as wired in the inspector: it pauses and opens the pause window.
        Button pause = ui.pauseButton.AddComponent<Button>();
        // Listeners run in the order they are added: the pause first, then the window opens.
        pause.onClick.AddListener(ui.OpenPauseMenu);
        pause.onClick.AddListener(() => UIManager.Instance.OpenCanvas(CanvasName.CanvasChallengePause));
        uiObject.SetActive(true);

        GameObject archerObject = Inactive("Archer");
        archerObject.AddComponent<AudioSource>();
        ChallengeArcherBehaviour archer = archerObject.AddComponent<ChallengeArcherBehaviour>();
        archer.arrowFireSpeed = 15;
        archer.arrowPrefab = GamePrefabs.challengeArrow;
        // Child places these points in world space: ArrowSpawn at (−8, 1.5, 0) whatever the
        // archer's own position.
        archer.arrowSpawnPosition = Child(archerObject, "ArrowSpawn", new Vector3(-8, 1.5f, 0)).transform;
        archer.arrowTrayectoryCutoff = Child(archerObject, "TrayectoryCutoff", new Vector3(0, -0.5f, 0)).transform;
        archer.trayectoryLineRenderer = Child(archerObject, "Trayectory", Vector3.zero).AddComponent<LineRenderer>();
        archer.arrowHolder = new GameObject("ArrowHolder");
        // The power bar comes from the challenge UI built above, so that UI must exist before the
        // archer is wired.
        archer.arrowPowerImage = ui.archerPowerFill;
        archer.powerBarTransform = ui.archerPowerFill.rectTransform;
        archer.archerReloadAnimation = new AnimationClip { name = "ArcherReload" };
        archer.lineMaterial = new Material();
        archer.sfxBowReload = GamePrefabs.Sounds("BowReload");
        archer.sfxBowFireStart = GamePrefabs.Sounds("BowFireStart");
        GamePrefabs.Blanks(archer);
        archerObject.SetActive(true);

        GameObject spawnerObject = Inactive("Spawner");
        spawnerObject.transform.position = new Vector3(12, 0, 0);
        ChallengeConfigurableSpawner spawner = spawnerObject.AddComponent<ChallengeConfigurableSpawner>();

        GameObject tutorialObject = Inactive("ChallengeTutorial");
        ChallengeTutorialController tutorial = tutorialObject.AddComponent<ChallengeTutorialController>();
        tutorial.challengeSpawner = spawner;
        // The tutorial's dummy spawns at x 2, between the barrier and the spawner.
        tutorial.dummySpawnPoint = Child(tutorialObject, "DummySpawnPoint", new Vector3(2, 0, 0)).transform;
        tutorial.tutorialEndDialogTextKey = "TAVERN/tutorial_end";
        GameObject touchObject = new GameObject("ChallengeTutorialTouch", typeof(RectTransform));
        touchObject.transform.SetParent(tutorialObject.transform);
        ChallengeTutorialTouch touch = touchObject.AddComponent<ChallengeTutorialTouch>();
        touch.challengeArcherBehaviour = archer;
        touch.challengeTutorialController = tutorial;
        GamePrefabs.Blanks(touch);
        tutorialObject.SetActive(true);
    }

    /// <summary>
    /// SetParent keeps world position by default, and the next step sets world position, so the
    /// child ends at exactly that point wherever the parent is.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = position;
        return child;
    }

    /// <summary>Sets an inspector value the component keeps private ([SerializeField]).</summary>
    static void SetField(object target, string field, object value)
    {
        // GetField finds only fields declared on the target's runtime type; it returns null for a
        // misspelt name, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
