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
    /// The base takes its structure from the saved upgrades: the wall's life and, when asked, the heroes.
    /// </summary>
    public void SetInitialStructure(bool setHeroes = false)
    {
        MainController main = StationInjector.the.InjectInstance<MainController>();
        if (main != null)
        {
            main.SetWallLife();
        }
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
    /// The heroes the player owns take their places; listeners refresh what shows them.
    /// </summary>
    public void SetHeroes()
    {
        onHeroesSetted.Dispatch();
    }
}
