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
        upgrades.towersController = GamePrefabs.Objects(upgrades, "Tower", PlayerPrefsController.TOWER_SLOTS);
        upgrades.catapultsController = GamePrefabs.Objects(upgrades, "Catapult", PlayerPrefsController.CATAPULT_SLOTS);

        new GameObject("AchievementsController").AddComponent<AchievementsController>();

        UIController ui = UIController.instance;
        ui.buttonUpgradeTower = SlotButtons(ui, "ButtonTower", PlayerPrefsController.TOWER_SLOTS);
        ui.buttonUpgradeCatapult = SlotButtons(ui, "ButtonCatapult", PlayerPrefsController.CATAPULT_SLOTS);
        ui.spriteTowerAmmo = new[] { new Sprite { name = "TowerAmmoSmall" }, new Sprite { name = "TowerAmmoBig" } };
        ui.spriteCatapultAmmo = new[] { new Sprite { name = "CatapultAmmoSmall" }, new Sprite { name = "CatapultAmmoBig" } };
        Button(ui.transform, "ButtonTrain", ui.ButtonPressTrain);
        Button(ui.transform, "ButtonUnits", ui.ButtonPressUnits);
        for (int slot = 0; slot < PlayerPrefsController.HERO_SLOTS; slot++)
        {
            int heroSlot = slot;
            Button(ui.transform, "ButtonHeroSlot" + slot, () => ui.ButtonPressHeroes(heroSlot));
        }

        GameObject technology = Inactive("UIGeneralTechnology");
        technology.transform.SetParent(ui.transform, false);
        UIGeneralTechnology generalTechnology = GamePrefabs.Blanks(technology.AddComponent<UIGeneralTechnology>());
        Button(technology.transform, "ButtonResetXP", generalTechnology.ButtonPressResetXP);
        technology.SetActive(true);
    }

    static Button[] SlotButtons(Component parent, string name, int count)
    {
        Button[] buttons = GamePrefabs.Children<Button>(parent, name, count);
        foreach (Button button in buttons) button.gameObject.AddComponent<Image>();
        return buttons;
    }
}
