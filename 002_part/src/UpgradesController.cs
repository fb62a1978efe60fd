using UnityEngine;

/// <summary>
/// Sets up the base's structure and troops from the player's upgrades; it sits beside MainController.
/// </summary>
public class UpgradesController : MonoBehaviour
{
    public StationSignal onHeroesSetted = new StationSignal();

    void Awake()
    {
        StationInjector.the.SetObject<UpgradesController>(this);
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
