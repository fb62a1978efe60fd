/*
 * Drives the campaign map through real screen taps and touches and checks what each tap on a city
 * does to the saves, the enemy setup and the current world screen. OpenMap starts from the base
 * scene, lets a test write saves before the map loads, and reaches the map through its button;
 * Screen and Tap turn a world position into a press and release at the matching pixel, so the
 * map's own input handling and tutorial gating decide the outcome. Conquer writes a city's saved
 * conquest, level and stars directly. The last test builds battle components by hand, checks the
 * sound, damage, arrow, gate and orbit camera paths, and needs no map.
 */
using System;
using System.Linq;
using CoreGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>From the start to the map through the base UI's map button; cities set up from the saves.</summary>
    void OpenMap(Action saves = null)
    {
        // The device size must match the 1920 by 1080 that Screen maps onto, or taps land on the
        // wrong pixels.
        EngineHost.SetDevice(1920, 1080);
        MapController.mapMode = MapMode.Invasion;
        UIMapController.ISexplore = false;
        Load(GameScenes.FirstScene, 0.5f);
        // Saves are written after the base scene loads but before the map scene, so the map builds
        // its cities from them.
        saves?.Invoke();
        Click("ButtonMap");
        EngineHost.Run(0.2f);
        Assert.Equal(GameScenes.MapScene, SceneManager.GetActiveScene().name);
    }


    /// <summary>
    /// Finds a city's icon by its scene object name; an unknown name fails with a null reference
    /// rather than an assertion.
    /// </summary>
    static CityIcon City(string name) { return GameObject.Find(name).GetComponent<CityIcon>(); }

    /// <summary>The screen point over a world point, for the map's orthographic camera.</summary>
    static Vector3 Screen(Vector3 world)
    {
        Camera camera = Camera.main;
        // The offset is divided by the camera's half-width (orthographicSize times aspect) and
        // half-height (orthographicSize) to get -1..1, then shifted and scaled to pixels: a point
        // at the camera maps to (960, 540), one a half-width to the right to x = 1920.
        Vector3 offset = world - camera.transform.position;
        return new Vector3((offset.x / (camera.orthographicSize * camera.aspect) + 1f) / 2f * 1920f,
            (offset.y / camera.orthographicSize + 1f) / 2f * 1080f, 0f);
    }

    static void Tap(Vector3 world)
    {
        Vector3 point = Screen(world);
        // The button is held for one frame and released on the next, so the map sees a complete
        // press and release at the same point.
        EngineHost.SetMouse(point, true);
        EngineHost.Step();
        EngineHost.SetMouse(point, false);
        EngineHost.Step();
    }

    static void Conquer(int city, int level, int stars)
    {
        // Writes the three saved arrays for one city; the index is the city's slot, with 2 used as
        // Neapolis and 1 as Capua in these tests.
        PlayerPrefsController.CitiesConquered[city] = true;
        PlayerPrefsController.CitiesLevel[city] = level;
        PlayerPrefsController.CitiesStars[city] = stars;
    }

    [Fact]
    public void TappingCitiesAttacksUpgradesAndDefendsAndRomeGoesHome()
    {
        // Neapolis is a level-1 colony and the player has 1200 gold, enough for one upgrade.
        OpenMap(() => { Conquer(2, 1, 1); PlayerPrefsController.playerMoney = 1200; });
        CityIcon capua = City("City_CAPUA"), neapolis = City("City_NEAPOLIS");

        // Tapping unconquered Capua sets the enemy city to index 1, its Italian faction and wall
        // level 2, switches to the attack screen and opens the invasion loading canvas.
        Tap(capua.transform.position);
        Assert.Equal(1, EnemyPrefsController.cityIndex);
        Assert.Equal(Faction.Italian, EnemyPrefsController.cityFaction);
        Assert.Equal(2, EnemyPrefsController.wallsLvl);
        Assert.Equal(WorldScreen.Attack, MainController.worldScreen);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLoadingInvasion));
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();

        // Tapping the owned Neapolis upgrades it to level 2 for 1000 gold, leaving 200.
        Tap(neapolis.transform.position);
        Assert.Equal(2, PlayerPrefsController.CitiesLevel[2]);
        Assert.Equal(200f, PlayerPrefsController.playerMoney);

        // In defend mode the same tap sets up a colony defence with melee and ranged soldiers,
        // opens the defend menu at Medium difficulty for 10 and hides the map's main menu.
        Click("ButtonMapMode");
        Tap(neapolis.transform.position);
        Assert.True(EnemyPrefsController.isDefendColony);
        Assert.Equal(new[] { UnitType.Melee, UnitType.Ranged }, EnemyPrefsController.armySoldiers);
        UIDefendColonyMenu menu = UnityEngine.Object.FindObjectOfType<UIDefendColonyMenu>();
        Assert.Equal("Medium", menu.textDifficulty.text);
        Assert.Equal("10", menu.textReward.text);
        Assert.False(GameObject.Find("UIMapController").GetComponent<UIMapController>().mainMenu.activeSelf);
        // Escape closes the defend menu and brings back the main menu; two steps are given for the
        // key to be read and the menu to be destroyed.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(menu == null);
        Assert.True(GameObject.Find("MainMenu") != null);
        UnityEngine.Object.FindObjectOfType<MapController>().SetMapMode(MapMode.DefendColony);
        Tap(neapolis.transform.position);
        // Confirming the defence switches to the defend screen, plays music track 5 and opens the
        // loading canvas.
        UnityEngine.Object.FindObjectOfType<UIDefendColonyMenu>().ButtonDefend();
        Assert.Equal(WorldScreen.Defend, MainController.worldScreen);
        Assert.Same(MusicController.instance.tracks[5], MusicController.instance.audioSource.clip);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLoadingInvasion));
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();

        // With the first 27 tutorial steps done, tapping Rome returns to the base scene without
        // any logged exception.
        for (int i = 0; i < 27; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        Tap(City("City_ROME").transform.position);
        EngineHost.Step();
        Assert.Equal("BaseScene", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain(LogType.Exception, logTypes);
    }

    [Fact]
    public void TutorialStep25LetsOnlyTheFirstCityRespondAndUpgradeNeedsGold()
    {
        OpenMap(() =>
        {
            // Steps 0 to 24 are done, so the tutorial stands at step 25, where only the first city
            // answers taps.
            for (int i = 0; i < 25; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
            Conquer(2, 3, 0);
            PlayerPrefsController.playerMoney = 100;
        });
        // At step 25 the level-3 Neapolis ignores the tap: no upgrade and no video gift.
        Tap(City("City_NEAPOLIS").transform.position);
        Assert.Equal(3, PlayerPrefsController.CitiesLevel[2]);
        Assert.DoesNotContain("CanvasVideoGift OpenCanvas", log);

        // Tapping Capua moves the tutorial to step 26 and starts the attack.
        Tap(City("City_CAPUA").transform.position);
        Assert.Equal(26, StationInjector.the.InjectInstance<TutorialController>().GetActualIndex());
        Assert.Equal(WorldScreen.Attack, MainController.worldScreen);

        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();
        // Now Neapolis responds, but 100 gold can't pay the upgrade: the level stays 3, the gold
        // stays 100 and the video gift opens instead.
        Tap(City("City_NEAPOLIS").transform.position);
        Assert.Equal(3, PlayerPrefsController.CitiesLevel[2]);
        Assert.Contains("CanvasVideoGift OpenCanvas", log);
        Assert.Equal(100f, PlayerPrefsController.playerMoney);
    }

    [Fact]
    public void DaysFirstAttackAfterTheTutorialOffersTheGeneralPackThenAttacks()
    {
        OpenMap(() => { for (int i = 0; i < PlayerPrefsController.TUTORIAL_STEP_COUNT; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1); });
        CityIcon capua = City("City_CAPUA");
        // The first attack of the day after the tutorial opens the general pack instead of loading
        // the invasion.
        Tap(capua.transform.position);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGeneralGift));
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLoadingInvasion));

        Find<UIGeneralGift>().OnCloseClick();
        EngineHost.Step();
        // Once the pack is closed, the same tap goes on to load the invasion.
        Tap(capua.transform.position);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLoadingInvasion));
        Assert.False(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGeneralGift));
    }

    [Fact]
    public void DragPansInsideTheBoundsAndPinchZoomsWithinLimits()
    {
        OpenMap();
        Transform camera = Camera.main.transform;
        Vector3 start = camera.position;
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(1000, 500), phase = TouchPhase.Began });
        EngineHost.Step();
        // Dragging a finger 400 px to the left moves the camera to the right.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(600, 500), phase = TouchPhase.Moved });
        EngineHost.Step();
        Assert.True(camera.position.x > start.x);
        for (int i = 0; i < 200; i++)
        {
            // Even i begins a touch at x = 1900, odd i moves it to x = 100, so each pair is an
            // 1800 px drag to the left; 100 such drags push the camera as far right as the map
            // allows.
            EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(1900 - 1800 * (i % 2), 500), phase = i % 2 == 0 ? TouchPhase.Began : TouchPhase.Moved });
            EngineHost.Step();
        }
        // The world x at the screen's right edge must stay within the map's bound of 30 (with a
        // small float margin).
        float right = Camera.main.ScreenToWorldPoint(new Vector3(1920, 1080, 0)).x;
        Assert.True(right <= 30.01f, "right edge " + right);

        // The two fingers' previous positions were 700 and 1100 and are now 800 and 1000, so their
        // distance shrinks from 400 to 200 px on each frame the pinch is read; over three seconds
        // the camera size settles at 8 and goes no further.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(800, 500), deltaPosition = new Vector2(100, 0), phase = TouchPhase.Moved },
            new Touch { fingerId = 1, position = new Vector2(1000, 500), deltaPosition = new Vector2(-100, 0), phase = TouchPhase.Moved });
        EngineHost.Run(3f);
        Assert.Equal(8f, Camera.main.orthographicSize);
    }

    [Fact]
    public void GoldBubbleOfAColonyPaysItsMinutesTimesLevelWithBankAndMonthBonus()
    {
        OpenMap(() =>
        {
            Conquer(2, 2, 0);
            // The colony's conquest time is put 13 minutes back, which is what fills its gold
            // bubble.
            PlayerPrefs.SetString("CityISConquered2", DateTime.Now.AddMinutes(-13).ToString());
            // With a level-2 colony, bank level 1 and the month card, collecting the bubble is
            // expected to pay 36 gold.
            BankController.bankLevel = 1;
            PlayerPrefsController.MonthGiftBought = true;
        });
        CityIcon neapolis = City("City_NEAPOLIS");
        Assert.True(neapolis.Goldbubble.activeSelf);

        // Tapping the bubble hides it at once; the gold and the +36 text arrive over the next two
        // seconds.
        Tap(neapolis.Goldbubble.transform.position);
        Assert.False(neapolis.Goldbubble.activeSelf);
        EngineHost.Run(2f);
        Assert.Equal(36f, PlayerPrefsController.playerMoney);
        Assert.Equal("+36", GameObject.Find("TextGetGold").GetComponent<Text>().text);
        // Collecting restarts the colony's timer from now.
        Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("CityISConquered2"))).TotalMinutes < 1);
        Assert.DoesNotContain(LogType.Exception, logTypes);
    }

    /// <summary>The store's mercenaries tab, opened from the map's main menu.</summary>
    static UIStoreMercenaries OpenMercenaries()
    {
        // The step lets the map's main menu finish opening before its store button is tapped.
        EngineHost.Step();
        Click("ButtonStoreMercenaries");
        EngineHost.Step();
        return Find<UIStoreMercenaries>();
    }

    [Fact]
    public void MercenaryHiredAndSentExploringFromTheStoreEndsWithItsRewardOrAnEarlyRecallForGems()
    {
        // Neapolis is a level-4 colony, Capua a level-1 one, and 105 gems pay for the first
        // mercenary.
        OpenMap(() => { Conquer(2, 4, 0); Conquer(1, 1, 0); PlayerPrefsController.playerGems = 105; });
        UIStoreMercenaries panel = OpenMercenaries();
        // Hiring mercenary 0 costs 100 gems, leaving 5.
        Click("buttonMercenarys0");
        Assert.True(PlayerPrefsController.UnitsTechMercenary[0]);
        Assert.Equal(5, PlayerPrefsController.playerGems);
        // The owned mercenary's button: the store closes, the map explores for it.
        EngineHost.Step();
        Assert.Equal("Adventure", Find<UIStoreMercenaries>().UnLockedHideText[0].text);
        // Tapping an owned mercenary's button closes the store and puts the map in explore mode,
        // marking Neapolis as explorable.
        Click("buttonMercenarys0");
        Assert.True(UIMapController.ISexplore);
        CityIcon neapolis = City("City_NEAPOLIS");
        Assert.Equal("Can explore", neapolis.ISexploreText.GetComponent<Text>().text);

        // The conquered Capua at level 1 doesn't take the explorer, so no adventure is saved.
        Tap(City("City_CAPUA").transform.position);
        Assert.False(PlayerPrefs.HasKey("Difficulty0"));
        // The level-4 Neapolis starts adventure 0 at difficulty 3 lasting 1800 s, with its end
        // time saved about 1800 s from now, and leaves explore mode.
        Tap(neapolis.transform.position);
        Assert.Equal(3, PlayerPrefs.GetInt("Difficulty0"));
        Assert.Equal(1800f, PlayerPrefs.GetFloat("TimeOfAdventure0"));
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("AdventureTime0")) - DateTime.Now).TotalSeconds, 1790, 1800);
        Assert.Equal("Exploring", neapolis.ISexploreText.GetComponent<Text>().text);
        Assert.False(UIMapController.ISexplore);

        panel = OpenMercenaries();
        EngineHost.Run(2f);
        // Two seconds in, the store shows the remaining time under half an hour.
        Assert.StartsWith("00:29:", panel.AdventureTimeText[0].text);
        Assert.Equal("Exploring", panel.AdventBtnText[0].text);
        Click("mercenaryBack0");
        Assert.Equal("10", panel.CostText.text);
        // Recalling early costs 10 gems; with only 5 the gem pack opens and the adventure stays.
        Click("ButtonCostGems");
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemGift));
        Assert.True(PlayerPrefs.HasKey("Difficulty0"));
        UIManager.Instance.CloseCanvas(CanvasName.CanvasGemGift);
        PlayerPrefsController.playerGems = 12;
        // With 12 gems the recall takes 10 and grants the adventure's 2 gems and 500 gold, leaving
        // 4 gems, and clears the saved end time.
        Click("ButtonCostGems");
        Assert.Equal(4, PlayerPrefsController.playerGems);
        Assert.Equal(500f, PlayerPrefsController.playerMoney);
        Assert.False(PlayerPrefs.HasKey("AdventureTime0"));
        // Opening the box afterwards only plays the reward animation; the totals stay at 4 gems
        // and 500 gold.
        Click("GoldBox");
        Assert.NotNull(Find<RewardAnimation>());
        Assert.Equal(4, PlayerPrefsController.playerGems);
        Assert.Equal(500f, PlayerPrefsController.playerMoney);

        Click("buttonMercenarys0");
        Tap(neapolis.transform.position);
        // The end time is put one second into the past so the adventure counts as finished.
        PlayerPrefs.SetString("AdventureTime0", DateTime.Now.AddSeconds(-1).ToString()); // its half hour has passed
        panel = OpenMercenaries();
        Assert.Equal("Collect", panel.AdventBtnText[0].text);
        Click("mercenaryAdventure0");
        // Collecting a finished adventure adds 2 gems and 500 gold: 6 gems and 1000 gold.
        Click("GoldBox");
        Assert.Equal(6, PlayerPrefsController.playerGems);
        Assert.Equal(1000f, PlayerPrefsController.playerMoney);

        // A finished adventure's other button doubles the reward after a video.
        Click("buttonMercenarys0");
        Tap(neapolis.transform.position);
        PlayerPrefs.SetString("AdventureTime0", DateTime.Now.AddSeconds(-1).ToString());
        OpenMercenaries();
        Click("mercenaryBack0");
        // The doubled reward adds 4 gems and 1000 gold (10 and 2000) once the video's 0.5 s have
        // run, and clears the adventure.
        EngineHost.Run(0.5f);
        Assert.Equal(10, PlayerPrefsController.playerGems);
        Assert.Equal(2000f, PlayerPrefsController.playerMoney);
        Assert.False(PlayerPrefs.HasKey("Difficulty0"));
        Click("ButtonMainMenu");
        // Going back to the main menu clears the store flag.
        Assert.False(UIStoreMercenaries.IsStore);
        Assert.DoesNotContain(LogType.Exception, logTypes);
    }

    [Fact]
    public void BattleRelaysReachSoldiersAndArchersAndTheGateOpensAndFlashes()
    {
        Load(GameScenes.FirstScene, 0.2f);
        // The object stays inactive while its clips are assigned, so its Awake runs only on
        // SetActive(true) with the arrays in place.
        GameObject sfxObject = GameScenes.Inactive("SfxBattleController");
        SfxBattleController sfx = GamePrefabs.Blanks(sfxObject.AddComponent<SfxBattleController>());
        sfx.sfx_Attack_HumanSoldier = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        sfx.sfx_Die_Zombies = new[] { new AudioClip(), new AudioClip() };
        sfxObject.SetActive(true);
        // A human melee attack picks the second of the three human soldier clips; the other cases
        // check the huge-zombie clip, no death clip, and the wall-zombie archer clip.
        Assert.Same(sfx.sfx_Attack_HumanSoldier[1], sfx.GetClipCohortAttack(Faction.Human, CohortType.Mixed, CohortSubType.Melee));
        Assert.Same(sfx.sfx_Attack_HugeZombie, sfx.GetClipCohortAttack(Faction.Gallic, CohortType.Siege, CohortSubType.Mounted));
        Assert.Null(sfx.GetClipCohortDie(Faction.Human, CohortType.Siege, CohortSubType.Siege));
        Assert.Same(sfx.sfx_Attack_WallZombies, sfx.GetClipWallArcherAttack(Faction.Iberian));

        CohortSoldier legionary = GamePrefabs.Blanks(new GameObject("Legionary").AddComponent<CohortSoldier>());
        CohortSoldier gaul = GamePrefabs.Blanks(new GameObject("Gaul").AddComponent<CohortSoldier>());
        gaul.faction = Faction.Gallic;
        legionary.target = gaul;
        var actions = new GameObject("Animation").AddComponent<CohortSoldierAnimationActions>();
        actions.cohortSoldierScript = legionary;
        // A melee hit from the legionary takes the gaul to 90 health and turns the gaul onto the
        // legionary.
        actions.HitEnemyMeelee();
        Assert.Equal(90f, gaul.health);
        Assert.Same(legionary, gaul.target);
        var receiver = new GameObject("ArrowReceiver").AddComponent<CohortSoldierArrowReceiver>();
        receiver.soldierScript = gaul;
        // An arrow hit of 95 on 90 health kills the gaul.
        receiver.Hitted(95f);
        Assert.True(gaul.isDead);

        WallArcher archer = GamePrefabs.Blanks(new GameObject("WallArcher").AddComponent<WallArcher>());
        archer.arrowPrefab = EngineHost.CreatePrefab("Arrow");
        new GameObject("Spawn").AddComponent<WallArcherArrowSpawn>().wallArcherScript = archer;
        // The spawn relays to its archer, which instantiates the arrow prefab; Unity names the
        // copy with a (Clone) suffix.
        UnityEngine.Object.FindObjectOfType<WallArcherArrowSpawn>().SpawnArrow();
        Assert.NotNull(GameObject.Find("Arrow(Clone)"));

        GateAnimationController gate = GamePrefabs.Blanks(new GameObject("Gate").AddComponent<GateAnimationController>());
        gate.leftRedHitMat = gate.GateLeft.AddComponent<MeshRenderer>();
        gate.RightRedHitMet = gate.GateRight.AddComponent<MeshRenderer>();
        gate.category = GateAnimationController.GateCategory.S;
        gate.GateOpenAnim();
        // The red flash starts at 190/255 red; after 2.2 s the left gate has slid to x = 3 and the
        // flash has faded to zero alpha.
        gate.MakeMaterial();
        Assert.Equal(new Color(190 / 255f, 0, 0, 1), gate.leftRedHitMat.materials[0].color);
        EngineHost.Run(2.2f);
        Assert.Equal(new Vector3(3, 0, 0), gate.GateLeft.transform.localPosition);
        Assert.Equal(0f, gate.RightRedHitMet.materials[0].color.a);

        GameObject adCamera = GameScenes.Inactive("AdCamera");
        adCamera.transform.position = new Vector3(0, 0, -10);
        AdCamera orbit = adCamera.AddComponent<AdCamera>();
        orbit.touchPad = new GameObject("TouchPad").AddComponent<SimpleTouchPad>();
        orbit.target = new GameObject("Target");
        adCamera.SetActive(true);
        // A finger dragged 300 px up gives the touch pad a direction of exactly 1 upward, and half
        // a second of orbiting moves the camera's x into -0.9..-0.8.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(500, 500), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(500, 800), phase = TouchPhase.Moved });
        EngineHost.Run(0.5f);
        Assert.Equal(1, orbit.touchPad.GetDirection().y);
        Assert.InRange(adCamera.transform.position.x, -0.9f, -0.8f);
    }
}
