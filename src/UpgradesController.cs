using UnityEngine;

/// <summary>
/// Sets up the base's structure and troops from the player's upgrades; it sits beside MainController.
/// </summary>
public class UpgradesController : MonoBehaviour
{
    public StationSignal onHeroesSetted = new StationSignal();

    // The base's tower and catapult slots; towers stand from wall level 3, catapults from wall level 21.
    public GameObject[] towersController;
    public GameObject[] catapultsController;
    public int towersUnlockWallLvl = 3;
    public int catapultsUnlockWallLvl = 21;

    void Awake()
    {
        StationInjector.the.SetObject<UpgradesController>(this);
    }

    void Start()
    {
        SetInitialStructure(true);
    }

    /// <summary>
    /// Puts up the towers and catapults the wall level allows (they fire the ammo saved for their
    /// slot) and the tavern once it is open; with setHeroes, the selected heroes take their places too.
    /// </summary>
    public void SetInitialStructure(bool setHeroes = false)
    {
        for (int i = 0; i < towersController.Length; i++)
        {
            towersController[i].SetActive(PlayerPrefsController.WallLvl >= towersUnlockWallLvl);
        }
        for (int i = 0; i < catapultsController.Length; i++)
        {
            catapultsController[i].SetActive(PlayerPrefsController.WallLvl >= catapultsUnlockWallLvl);
        }
        TrySetTavern();
        if (setHeroes)
        {
            SetHeroes();
        }
    }

    /// <summary>
    /// The troops fight with the power multipliers of the equipped cards.
    /// </summary>
    public void UpdateTroopsValues()
    {
        StationInjector.the.InjectInstance<CardsController>().SetActivatedPowers();
    }

    /// <summary>
    /// The tavern and its bartender show in the base while the tavern is open (wall level reached,
    /// weeklies left).
    /// </summary>
    public void TrySetTavern()
    {
        TavernController tavernController = StationInjector.the.InjectInstance<TavernController>();
        TavernUIIcon tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
        if (tavernController != null && tavernUIIcon != null)
        {
            tavernUIIcon.tavernIcon.SetActive(tavernController.CheckCondition());
            tavernUIIcon.bartender.SetActive(tavernController.CheckCondition());
        }
    }

    /// <summary>
    /// The heroes the player owns take their places; listeners refresh what shows them.
    /// </summary>
    public void SetHeroes()
    {
        onHeroesSetted.Dispatch();
    }
}
