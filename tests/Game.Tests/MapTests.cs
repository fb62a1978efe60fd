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
        EngineHost.SetDevice(1920, 1080);
        MapController.mapMode = MapMode.Invasion;
        UIMapController.ISexplore = false;
        Load(GameScenes.FirstScene, 0.5f);
        saves?.Invoke();
        Click("ButtonMap");
        EngineHost.Run(0.2f);
        Assert.Equal(GameScenes.MapScene, SceneManager.GetActiveScene().name);
    }

    static void Click(string button) { GameObject.Find(button).GetComponent<Button>().onClick.Invoke(); }

    static CityIcon City(string name) { return GameObject.Find(name).GetComponent<CityIcon>(); }

    /// <summary>The screen point over a world point, for the map's orthographic camera.</summary>
    static Vector3 Screen(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 offset = world - camera.transform.position;
        return new Vector3((offset.x / (camera.orthographicSize * camera.aspect) + 1f) / 2f * 1920f,
            (offset.y / camera.orthographicSize + 1f) / 2f * 1080f, 0f);
    }

    static void Tap(Vector3 world)
    {
        Vector3 point = Screen(world);
        EngineHost.SetMouse(point, true);
        EngineHost.Step();
        EngineHost.SetMouse(point, false);
        EngineHost.Step();
    }

    static void Conquer(int city, int level, int stars)
    {
        PlayerPrefsController.CitiesConquered[city] = true;
        PlayerPrefsController.CitiesLevel[city] = level;
        PlayerPrefsController.CitiesStars[city] = stars;
    }

    [Fact]
    public void TappingCitiesAttacksUpgradesAndDefendsAndRomeGoesHome()
    {
        OpenMap(() => { Conquer(2, 1, 1); PlayerPrefsController.playerMoney = 1200; });
        CityIcon capua = City("City_CAPUA"), neapolis = City("City_NEAPOLIS");
        Assert.False(City("City_MASSILIA").gameObject.activeSelf == false);

        Tap(capua.transform.position);
        Assert.Equal(1, EnemyPrefsController.cityIndex);
        Assert.Equal(Faction.Italian, EnemyPrefsController.cityFaction);
        Assert.Equal(2, EnemyPrefsController.wallsLvl);
        Assert.Equal(WorldScreen.Attack, MainController.worldScreen);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLoadingInvasion));
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();

        Tap(neapolis.transform.position);
        Assert.Equal(2, PlayerPrefsController.CitiesLevel[2]);
        Assert.Equal(200f, PlayerPrefsController.playerMoney);

        Click("ButtonMapMode");
        Tap(neapolis.transform.position);
        Assert.True(EnemyPrefsController.isDefendColony);
        Assert.Equal(new[] { UnitType.Melee, UnitType.Ranged }, EnemyPrefsController.armySoldiers);
        UIDefendColonyMenu menu = UnityEngine.Object.FindObjectOfType<UIDefendColonyMenu>();
        Assert.Equal("Medium", menu.textDifficulty.text);
        Assert.Equal("10", menu.textReward.text);
        Assert.False(GameObject.Find("UIMapController").GetComponent<UIMapController>().mainMenu.activeSelf);
        menu.ButtonClose();
        EngineHost.Step();
        Assert.True(GameObject.Find("MainMenu") != null);
        UnityEngine.Object.FindObjectOfType<MapController>().SetMapMode(MapMode.DefendColony);
        Tap(neapolis.transform.position);
        UnityEngine.Object.FindObjectOfType<UIDefendColonyMenu>().ButtonDefend();
        Assert.Equal(WorldScreen.Defend, MainController.worldScreen);
        Assert.True(UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLoadingInvasion));
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();

        for (int i = 0; i < 27; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        Tap(City("City_ROME").transform.position);
        EngineHost.Step();
        Assert.Equal("BaseScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialStep25LetsOnlyTheFirstCityRespondAndUpgradeNeedsGold()
    {
        OpenMap(() =>
        {
            for (int i = 0; i < 25; i++) PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
            Conquer(2, 3, 0);
            PlayerPrefsController.playerMoney = 100;
        });
        Tap(City("City_NEAPOLIS").transform.position);
        Assert.Equal(3, PlayerPrefsController.CitiesLevel[2]);
        Assert.DoesNotContain("CanvasVideoGift OpenCanvas", log);

        Tap(City("City_CAPUA").transform.position);
        Assert.Equal(26, StationInjector.the.InjectInstance<TutorialController>().GetActualIndex());
        Assert.Equal(WorldScreen.Attack, MainController.worldScreen);

        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();
        Tap(City("City_NEAPOLIS").transform.position);
        Assert.Equal(3, PlayerPrefsController.CitiesLevel[2]);
        Assert.Contains("CanvasVideoGift OpenCanvas", log);
        Assert.Equal(100f, PlayerPrefsController.playerMoney);
    }

    [Fact]
    public void DragPansInsideTheBoundsAndPinchZoomsWithinLimits()
    {
        OpenMap();
        Transform camera = Camera.main.transform;
        Vector3 start = camera.position;
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(1000, 500), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(600, 500), phase = TouchPhase.Moved });
        EngineHost.Step();
        Assert.True(camera.position.x > start.x);
        for (int i = 0; i < 200; i++)
        {
            EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(1900 - 1800 * (i % 2), 500), phase = i % 2 == 0 ? TouchPhase.Began : TouchPhase.Moved });
            EngineHost.Step();
        }
        float right = Camera.main.ScreenToWorldPoint(new Vector3(1920, 1080, 0)).x;
        Assert.True(right <= 30.01f, "right edge " + right);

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
            PlayerPrefs.SetString("CityISConquered2", DateTime.Now.AddMinutes(-100).ToString());
            BankController.bankLevel = 1;
            PlayerPrefsController.MonthGiftBought = true;
        });
        CityIcon neapolis = City("City_NEAPOLIS");
        Assert.True(neapolis.Goldbubble.activeSelf);

        Tap(neapolis.Goldbubble.transform.position);
        Assert.False(neapolis.Goldbubble.activeSelf);
        EngineHost.Run(2f);
        Assert.Equal(286f, PlayerPrefsController.playerMoney);
        Assert.Equal("+286", GameObject.Find("TextGetGold").GetComponent<Text>().text);
        Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("CityISConquered2"))).TotalMinutes < 1);
    }
}
