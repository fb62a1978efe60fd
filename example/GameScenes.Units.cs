using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base's upgrades: the towers and catapults UpgradesController puts up, the achievements, the
/// general's technology panel, and the main UI's buttons that open the train, units and heroes windows.
/// </summary>
public static partial class GameScenes
{
    public static void BuildUnitsBase()
    {
        // Beside MainController, where the cards window looks for it; its slots are set before it starts.
        GameObject upgradesObject = Object.FindObjectOfType<MainController>().gameObject;
        UpgradesController upgrades = upgradesObject.AddComponent<UpgradesController>();
        upgrades.towersController = Children(upgradesObject.transform, "Tower", PlayerPrefsController.TOWER_SLOTS);
        upgrades.catapultsController = Children(upgradesObject.transform, "Catapult", PlayerPrefsController.CATAPULT_SLOTS);

        new GameObject("AchievementsController").AddComponent<AchievementsController>();

        UIController ui = UIController.instance;
        ui.buttonUpgradeTower = SlotButtons(ui.transform, "ButtonTower", PlayerPrefsController.TOWER_SLOTS);
        ui.buttonUpgradeCatapult = SlotButtons(ui.transform, "ButtonCatapult", PlayerPrefsController.CATAPULT_SLOTS);
        ui.spriteTowerAmmo = new[] { new Sprite { name = "TowerAmmoSmall" }, new Sprite { name = "TowerAmmoBig" } };
        ui.spriteCatapultAmmo = new[] { new Sprite { name = "CatapultAmmoSmall" }, new Sprite { name = "CatapultAmmoBig" } };
        BaseButton(ui.transform, "ButtonTrain").onClick.AddListener(ui.ButtonPressTrain);
        BaseButton(ui.transform, "ButtonUnits").onClick.AddListener(ui.ButtonPressUnits);
        for (int slot = 0; slot < PlayerPrefsController.HERO_SLOTS; slot++)
        {
            int heroSlot = slot;
            BaseButton(ui.transform, "ButtonHeroSlot" + slot).onClick.AddListener(() => ui.ButtonPressHeroes(heroSlot));
        }

        GameObject technology = Inactive("UIGeneralTechnology");
        technology.transform.SetParent(ui.transform, false);
        UIGeneralTechnology generalTechnology = GamePrefabs.Blanks(technology.AddComponent<UIGeneralTechnology>());
        BaseButton(technology.transform, "ButtonResetXP").onClick.AddListener(generalTechnology.ButtonPressResetXP);
        technology.SetActive(true);
    }

    static GameObject[] Children(Transform parent, string name, int count)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            children[i] = new GameObject(name + i);
            children[i].transform.SetParent(parent, false);
        }
        return children;
    }

    static Button[] SlotButtons(Transform parent, string name, int count)
    {
        Button[] buttons = new Button[count];
        for (int i = 0; i < count; i++)
        {
            buttons[i] = BaseButton(parent, name + i);
            buttons[i].gameObject.AddComponent<Image>();
        }
        return buttons;
    }

    static Button BaseButton(Transform parent, string name)
    {
        GameObject button = new GameObject(name, typeof(RectTransform));
        button.transform.SetParent(parent, false);
        return button.AddComponent<Button>();
    }
}
