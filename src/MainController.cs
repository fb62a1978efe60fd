using UnityEngine;

/// <summary>
/// The base scene's game controller: the screen the player is on and the city wall.
/// </summary>
public class MainController : MonoBehaviour
{
    public static WorldScreen worldScreen = WorldScreen.Default;

    public float wallBaseLife = 1000;
    public float wallLife;

    void Awake()
    {
        StationInjector.the.SetObject<MainController>(this);
        // The base scene is the player's home, unless it was loaded for a battle.
        if (worldScreen == WorldScreen.Default) worldScreen = WorldScreen.Home;
        SetWallLife();
    }

    /// <summary>
    /// The wall's life with the bonus of the equipped cards.
    /// </summary>
    public void SetWallLife()
    {
        wallLife = wallBaseLife * CardsController.Power_Defence_WallLife;
    }

    /// <summary>
    /// Adds experience; each full playerExperiencePointsPerLevel of it gives a level.
    /// </summary>
    public void AddExpAndTryLevelUp(float experience)
    {
        PlayerPrefsController.playerExp += experience;
        PlayerPrefsController.playerExpPoints += (int)experience;
        while (PlayerPrefsController.playerExp >= ConfigPrefsController.playerExperiencePointsPerLevel)
        {
            PlayerPrefsController.playerExp -= ConfigPrefsController.playerExperiencePointsPerLevel;
            LevelUp();
        }
    }

    public void LevelUp()
    {
        PlayerPrefsController.SaveLevelUp(1);
        Debug.Log("Level up: " + PlayerPrefsController.playerLevel);
        // The level-up window closes itself after its animation; one shows for several levels at once.
        if (!UIManager.Instance.IsCanvasOpen(CanvasName.CanvasLevelUp))
            UIManager.Instance.OpenCanvas(CanvasName.CanvasLevelUp);
    }

    /// <summary>
    /// Called when a window closes over the base, where a pending special offer may show.
    /// </summary>
    public void ShowOffer()
    {
        OfferController offerController = StationInjector.the.InjectInstance<OfferController>();
        if (offerController != null)
            offerController.ShowOffer();
    }
}
