/*
 * A mission condition asset that counts money gained, stores the running total in PlayerPrefs and
 * compares it with a goal taken from the current challenge wave. Init must run first: it loads or
 * resets the total, sets the goal and subscribes to money events. When the base class completes
 * the condition, the subscription is dropped.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MoneyGained", menuName = "Game/MissionConditions/MoneyGained")]
public class MoneyGainedChallengeCondition : AbstractChallengeCondition
{
    #region FIELDS

    public float valueNeeded = 1f;
    public float multiplier = 5f;

    private float _moneyGained;

    #endregion
    #region PROPERTIES

    private float moneyGained
    {
        get
        {
            return _moneyGained;
        }
        set
        {
            // Each change is saved at once, so progress survives a restart.
            PlayerPrefs.SetFloat(SAVED_VALUE_KEY, value);
            _moneyGained = value;
        }
    }

    #endregion
    #region CONTROL METHODS

    public override void Init(bool restartValue = false)
    {
        if(restartValue)
        {
            moneyGained = 0;
        }
        else
            _moneyGained = PlayerPrefs.GetFloat(SAVED_VALUE_KEY, 0);

        tavernController = StationInjector.the.InjectInstance<TavernController>();

        int unitAmount = ConfigPrefsController.GetUnitsBarbarianAmount(tavernController.currentChallengeWave, 0);

        // The income is cut to an int before it is multiplied. For example, an income of 37.8 with
        // multiplier 5 gives 37 * 5 = 185.
        valueNeeded = (((int)ConfigPrefsController.GetWaveBarbarianIncomeMoney(tavernController.currentChallengeWave, unitAmount)) * multiplier);

        // The check stops a repeated Init from adding the same handler twice.
        if (!StationEventHandler.onMoneyGained.HasCallback(OnMoneyGained))
            StationEventHandler.onMoneyGained.AddCallback(OnMoneyGained);

        // The stored total may already meet the new goal, so the check runs straight away.
        TryCompleteCondition();
    }
    public void OnMoneyGained(float gained)
    {
        moneyGained += gained;

        TryCompleteCondition();
    }

    protected override void ConditionCompleted()
    {
        StationEventHandler.onMoneyGained.RemoveCallback(OnMoneyGained, false);
    }

    #endregion
    #region QUERY METHODS

    public override bool CheckCondition()
    {
        return moneyGained >= valueNeeded;
    }

    public override string GetDescriptionText()
    {
        return string.Format(I2.Loc.ScriptLocalization.Get(conditionDescriptionKey),
            StationFormatter.FormatNumber(valueNeeded - moneyGained, "###"));
    }

    public override float GetProgress()
    {
        // The result is not clamped, so it can exceed 1; if valueNeeded is 0, the float division
        // gives Infinity or NaN.
        return _moneyGained / valueNeeded;
    }

    public override bool CheckCanBeSet()
    {
        return true;
    }

    public override int GetValueNeeded()
    {
        return (int)valueNeeded;
    }
    #endregion
}
