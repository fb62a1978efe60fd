/*
 * Builds the world map scene and lends the other partial files two small UI helpers. Button and
 * Label each make a named RectTransform object under a parent and attach a Button (with its click
 * handler) or a Text. BuildMapScene creates the scene's controllers, then an orthographic camera
 * driven by Touch_Map within fixed bounds, then a canvas holding the map UI, which is handed to
 * BuildUIManager. After that it builds the shared store services, the adventure tiers and the four
 * cities through City. City gives each city its defence setup, which grows with its strength, and
 * links it to the city before it.
 */
using System.Collections.Generic;
using CoreGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The world map (MapScene) and the base UI's button that opens it.
/// </summary>
public static partial class GameScenes
{
    public const string MapScene = "MapScene";

    /// <summary>The base UI's map button.</summary>
    public static void AddMapButton(UIController uiController)
    {
        // The handler is the controller's own ButtonMap method, passed as a method group, so the
        // click calls it on this uiController instance.
        Button(uiController.transform, "ButtonMap", uiController.ButtonMap);
    }

    /// <summary>
    /// SetParent with false keeps the new object's local values, so it lands at its parent's origin
    /// rather than keeping a world pose. The Button is returned so callers can keep or extend it.
    /// </summary>
    public static Button Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Same construction as Button, but it attaches a Text and returns it, so the caller can store
    /// the label in a field.
    /// </summary>
    static Text Label(Transform parent, string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.AddComponent<Text>();
    }

    public static void BuildMapScene()
    {
        UILayersController layers = new GameObject("UILayersController").AddComponent<UILayersController>();
        new GameObject("TutorialController").AddComponent<TutorialController>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject sfx = Inactive("SfxUIController");
        // Blanks hands back the component it is given, which lets clips be set on the same line.
        // The array has six slots, and every slot starts as null.
        GamePrefabs.Blanks(sfx.AddComponent<SfxUIController>()).clips = new AudioClip[6];
        sfx.SetActive(true);

        // The map's camera looks along +z at the cities; the bounds keep the view over the map.
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera camera = cameraObject.AddComponent<Camera>();
        // An orthographic size of 5 is half the view's height, so the camera shows 10 world units
        // vertically.
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        GameObject touch = Inactive("Touch_Map");
        Touch_Map touchMap = touch.AddComponent<Touch_Map>();
        touchMap.cameraTransform = cameraObject.transform;
        touchMap.myCamera = camera;
        // MapMin and MapMax are root objects, so their localPosition is also their world position.
        // The bounds span x −10 to 30 and y −8 to 10, and every city's x (6 to 18) lies inside
        // them.
        touchMap.minPosition = new GameObject("MapMin").transform;
        touchMap.minPosition.localPosition = new Vector3(-10f, -8f, 0f);
        touchMap.maxPosition = new GameObject("MapMax").transform;
        touchMap.maxPosition.localPosition = new Vector3(30f, 10f, 0f);
        touchMap.moveSpeedMin = 20f;
        touchMap.moveSpeedMax = 60f;
        touchMap.zoomSpeed = 6f;
        touchMap.zoomMin = 3f;
        touchMap.zoomMax = 8f;
        touch.SetActive(true);

        GameObject uiRoot = new GameObject("UIRoot", typeof(RectTransform));
        uiRoot.AddComponent<Canvas>();
        GameObject mapUI = Inactive("UIMapController");
        mapUI.transform.SetParent(uiRoot.transform, false);
        UIMapController uiMap = mapUI.AddComponent<UIMapController>();
        uiMap.mainMenu = new GameObject("MainMenu", typeof(RectTransform));
        uiMap.mainMenu.transform.SetParent(mapUI.transform, false);
        Button(uiMap.mainMenu.transform, "ButtonMainMenu", uiMap.ButtonMainMenu);
        Button(uiMap.mainMenu.transform, "ButtonMapMode", uiMap.ButtonMapMode);
        // The lambda fixes the store tab at 3, while the base UI's store button in BuildStoreCards
        // opens tab 0.
        Button(uiMap.mainMenu.transform, "ButtonStoreMercenaries", () => uiMap.ButtonPressStore(3));
        uiMap.textGetGold = Label(uiMap.mainMenu.transform, "TextGetGold");
        // The gold label is created, then hidden at once.
        uiMap.textGetGold.gameObject.SetActive(false);
        // Resources.Load returns null when no ConfigHeroesData asset sits at that path, and
        // nothing here checks for it.
        uiMap.configHeroesData = Resources.Load<ConfigHeroesData>(ConfigHeroesDataPath);
        GamePrefabs.Blanks(uiMap);
        GamePrefabs.Blanks(mapUI.AddComponent<UIAdapter>()).type = UIAdapter.Type.Map;
        mapUI.SetActive(true);

        // This runs only after the map UI is parented under uiRoot, so the UI manager receives a
        // root that already holds it.
        BuildUIManager(uiRoot, layers);
        // The store the map opens, and the gem pack a lack of gems offers, buy and reward through these.
        BuildStoreServices();

        GameObject adventures = Inactive("AdventureData");
        AdventureData adventureData = adventures.AddComponent<AdventureData>();
        // The two tiers cover levels 0–3 and 4–10 with no gap. The higher tier pays 2000 coins and
        // 5 gems instead of 500 and 2.
        adventureData.advList = new List<AdventureData.Adventure>
        {
            new AdventureData.Adventure { minlevel = 0, maxLevel = 3, awardCoin = 500, awardGem = 2, adventureTime = 1800, CancelAdventure = 10 },
            new AdventureData.Adventure { minlevel = 4, maxLevel = 10, awardCoin = 2000, awardGem = 5, adventureTime = 3600, CancelAdventure = 20 }
        };
        adventureData.meridle = new List<AdventureData.MercenaryState>();
        // One idle state per mercenary. A MERCENARY_COUNT of zero leaves the list empty but not
        // null.
        for (int i = 0; i < PlayerPrefsController.MERCENARY_COUNT; i++) adventureData.meridle.Add(new AdventureData.MercenaryState());
        adventures.SetActive(true);

        // The cities, in city-index order: Rome (the player's), then the enemy cities, each next to the one before.
        GameObject assistants = Inactive("MapAssistants");
        assistants.AddComponent<MapAssistants>();
        // Each call's last argument is the city built just before it, so the links form a chain:
        // Rome links to nothing and Massilia links back to Neapolis. The strengths run 0, 1, 3, 6.
        CityIcon rome = City(assistants.transform, "City_ROME", new Vector3(6f, 0f, 0f), Faction.Human, 0, null);
        CityIcon capua = City(assistants.transform, "City_CAPUA", new Vector3(10f, 2f, 0f), Faction.Italian, 1, rome);
        CityIcon neapolis = City(assistants.transform, "City_NEAPOLIS", new Vector3(14f, -2f, 0f), Faction.Italian, 3, capua);
        City(assistants.transform, "City_MASSILIA", new Vector3(18f, 2f, 0f), Faction.Gallic, 6, neapolis);
        assistants.SetActive(true);

        new GameObject("MapController").AddComponent<MapController>();
        GameObject home = Inactive("ReturnHome");
        home.AddComponent<ReturnHome>().uimap = uiMap;
        home.SetActive(true);
    }

    /// <summary>
    /// A city as the map prefab holds it: its icon and collider, its labels, the gold bubble the
    /// colony tap looks for by name, and the defences an attack on it meets.
    /// </summary>
    static CityIcon City(Transform map, string name, Vector3 position, Faction faction, int strength, CityIcon connected)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(map, false);
        go.transform.localPosition = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        CityConfigurationDefence defence = go.AddComponent<CityConfigurationDefence>();
        // Strength sets both values. Capua, at strength 1, gets walls level 2 and 3 archers;
        // Massilia, at 6, gets walls level 7 and 8 archers.
        defence.wallsLvl = strength + 1;
        defence.archersAmount = 2 + strength;
        defence.towerAmmo = new[] { TowerAmmoType.SmallAmmo };
        defence.catapultAmmo = new[] { CatapultAmmoType.SmallAmmo };
        // The three pre-soldier arrays are index-aligned, with one cohort of 4 first-level melee.
        defence.preSoldiersPerCohort = new[] { 4 };
        defence.preSoldiersPreSpawn = new[] { UnitType.Melee };
        defence.arePreSoldiersSecondLevel = new[] { false };
        defence.armySoldiersStrengthIndex_0 = 0;
        defence.armySoldiersStrengthIndex_2 = 2;
        // The army tiers _0, _1 and _2 hold 1, 2 and 3 cohorts, and their per-cohort and
        // second-level arrays match those lengths. Tier 2 fields 6 second-level melee, 4 ranged
        // and 2 mounted, 12 in all.
        defence.armySoldiers_0 = new[] { UnitType.Melee };
        defence.armySoldiers_1 = new[] { UnitType.Melee, UnitType.Ranged };
        defence.armySoldiers_2 = new[] { UnitType.Melee, UnitType.Ranged, UnitType.Mounted };
        defence.armySoldiersPerCohort_0 = new[] { 4 };
        defence.armySoldiersPerCohort_1 = new[] { 4, 4 };
        defence.armySoldiersPerCohort_2 = new[] { 6, 4, 2 };
        defence.areArmySoldiersSecondLevel_0 = new[] { false };
        defence.areArmySoldiersSecondLevel_1 = new[] { false, false };
        defence.areArmySoldiersSecondLevel_2 = new[] { true, false, false };

        CityIcon city = go.AddComponent<CityIcon>();
        city.cityFaction = faction;
        city.cityStrength = strength;
        // A null connection gives an empty array rather than null.
        city.citiesConnected = connected != null ? new[] { connected } : new CityIcon[0];
        city.cityIcon = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        city.cityIconStars = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        city.ISexploreText = Label(go.transform, "ISexploreText").gameObject;
        city.labelText = Label(go.transform, "LabelText");
        GameObject bubble = new GameObject("GoldBubblt");
        bubble.transform.SetParent(go.transform, false);
        // The bubble sits one unit above the city and one unit toward the camera, which looks
        // along +z. It has its own collider, apart from the city's 2×2×2 box.
        bubble.transform.localPosition = new Vector3(0f, 1f, -1f);
        bubble.AddComponent<BoxCollider>();
        city.Goldbubble = bubble;
        // Blanks runs after every explicit assignment above.
        GamePrefabs.Blanks(city);
        return city;
    }
}
