/*
 * A mission condition that counts cities conquered while it is active and completes once the count
 * reaches valueNeeded. Every increment is saved to PlayerPrefs under the base class key. Init
 * either resets the count or reloads it, subscribes to the conquer-city event once, and checks for
 * completion; completion unsubscribes. Whether the mission may be offered depends on how many
 * cities are already marked conquered.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConquerCity", menuName = "Game/MissionConditions/ConquerCity")]
public class ConquerCityChallengeCondition : AbstractChallengeCondition
{
    public int valueNeeded = 1;
    public int minCitiesConqueredReq = 5;
    public int maxCitiesConqueredReq = 35;

    private int _citiesConquered;
    /// <summary>
    /// Assigning through this setter also saves to PlayerPrefs, while Init's reload assigns the
    /// backing field directly so loading does not write the value back.
    /// </summary>
    private int citiesConquered 
    {
        set 
        {
            PlayerPrefs.SetInt(SAVED_VALUE_KEY_INT, value);
            _citiesConquered = value;
        }
        get 
        {
            return _citiesConquered;
        }
    }
    
    override public void Init(bool restartValue = false)
    {
        if(restartValue)
        {
            citiesConquered = 0;
        }
        else
        {
            _citiesConquered = PlayerPrefs.GetInt(SAVED_VALUE_KEY_INT, 0);
        }

        // The HasCallback check keeps repeated Init calls from registering the handler twice,
        // which would count each conquest twice.
        if(!StationEventHandler.onConquerCity.HasCallback(OnConquerCity))
        {
            StationEventHandler.onConquerCity.AddCallback(OnConquerCity);
        }

        TryCompleteCondition();
    }

    override public bool CheckCanBeSet()
    {
        int temp_totalCitiesConquered = 0;
        for(int i = 0; i < PlayerPrefsController.CitiesConquered.Length; ++i)
        {
            if(PlayerPrefsController.CitiesConquered[i])
            {
                temp_totalCitiesConquered++;
            }
        }
        // Both bounds are inclusive: with the defaults, any total from 5 through 35 allows the
        // condition.
        return temp_totalCitiesConquered >= minCitiesConqueredReq && temp_totalCitiesConquered <= maxCitiesConqueredReq;
    }
    override public bool CheckCondition()
    {
        return citiesConquered >= valueNeeded;
    }

    override public string GetDescriptionText()
    {
        // With valueNeeded 3 and one city conquered, 2 remain and the plural key is used; exactly
        // 1 remaining selects the singular key.
        int temp_missingCitiesToConquer = valueNeeded - citiesConquered;
        if(temp_missingCitiesToConquer == 1)
        {
            return string.Format(I2.Loc.ScriptLocalization.Get(singularDescriptionKey), StationFormatter.FormatNumber(temp_missingCitiesToConquer, "###"));
        }
        else
        {
            return string.Format(I2.Loc.ScriptLocalization.Get(conditionDescriptionKey), StationFormatter.FormatNumber(temp_missingCitiesToConquer, "###"));
        }
    }

    public void OnConquerCity()
    {
        ++citiesConquered;
        TryCompleteCondition();
    }

    public override float GetProgress()
    {
        return (float)_citiesConquered / (float)valueNeeded;
    }

    override protected void ConditionCompleted()
    {
        StationEventHandler.onConquerCity.RemoveCallback(OnConquerCity, false);
    }

    public override int GetValueNeeded()
    {
        return valueNeeded;
    }
}
