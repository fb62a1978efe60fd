/*
 * Debug console commands that edit the saved per-city conquest flags and star counts in
 * PlayerPrefsController, and each command finishes with a save call. The range commands loop from
 * a fixed start up to a clamped, exclusive bound. The All variants pass the array length as that
 * bound.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DebugMapCommand", menuName = "Debug/Commands/DebugMapCommand", order = 100)]
public class DebugMapCommand : AbstractCommanderHolder
{
    public override void Init()
    {
        
    }

    /// <summary>
    /// Sets one flag with no bounds check, so the index must lie inside CitiesConquered.
    /// </summary>
    public void CMD_ConquerCity(int cityIndex)
    {
        PlayerPrefsController.CitiesConquered[cityIndex] = true;
        PlayerPrefsController.SaveCitiesConquered();
    }
    
    public void CMD_ConquerCitiesTo(int cityIndex)
    {
        // Starts at 1, so index 0 is never changed. For example, cityIndex 5 with length 10 marks
        // 1 to 4, and cityIndex 0 clamps to 1 and marks none.
        for (int i = 1; i < Mathf.Clamp(cityIndex, 1, PlayerPrefsController.CitiesConquered.Length); i++)
        {
            PlayerPrefsController.CitiesConquered[i] = true;
        }
        PlayerPrefsController.SaveCitiesConquered();
    }
    
    public void CMD_ConquerAllCities()
    {
        CMD_ConquerCitiesTo(PlayerPrefsController.CitiesConquered.Length);
    }
    
    public void CMD_ReleaseCity(int cityIndex)
    {
        PlayerPrefsController.CitiesConquered[cityIndex] = false;
        PlayerPrefsController.SaveCitiesConquered();
    }
    
    public void CMD_ReleaseCitiesTo(int cityIndex)
    {
        for (int i = 1; i < Mathf.Clamp(cityIndex, 1, PlayerPrefsController.CitiesConquered.Length); i++)
        {
            PlayerPrefsController.CitiesConquered[i] = false;
        }
        PlayerPrefsController.SaveCitiesConquered();
    }
    
    public void CMD_ReleaseAllCities()
    {
        CMD_ReleaseCitiesTo(PlayerPrefsController.CitiesConquered.Length);
    }
    
    public void CMD_DefendCitiesTo(int cityIndex)
    {
        // Unlike the conquest loops, this one starts at 0, so cityIndex 3 sets the stars of cities
        // 0, 1 and 2 to 3.
        for (int i = 0; i < Mathf.Clamp(cityIndex, 0, PlayerPrefsController.CitiesStars.Length); i++)
        {
            PlayerPrefsController.CitiesStars[i] = 3;
        }
        PlayerPrefsController.SaveCitiesConquered();
    }
    
    public void CMD_DefendAllCities()
    {
        CMD_DefendCitiesTo(PlayerPrefsController.CitiesStars.Length);
    }
    
    public void CMD_RemoveDefenceTo(int cityIndex)
    {
        for (int i = 0; i < Mathf.Clamp(cityIndex, 0, PlayerPrefsController.CitiesStars.Length); i++)
        {
            PlayerPrefsController.CitiesStars[i] = 0;
        }
        PlayerPrefsController.SaveCitiesConquered();
    }
    
    public void CMD_RemoveAllDefences()
    {
        CMD_RemoveDefenceTo(PlayerPrefsController.CitiesStars.Length);
    }
}
