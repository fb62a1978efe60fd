/*
 * A challenge condition that counts enemy kills toward a target scaled from the current challenge
 * wave's barbarian amount. The counter lives in a field mirrored to PlayerPrefs by the property
 * setter, so progress survives restarts. Init loads or resets the counter, subscribes OnEnemyKill
 * once and checks completion. Each kill raises the count and checks again, and ConditionCompleted
 * unsubscribes the handler.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KillEnemies", menuName = "Game/MissionConditions/KillEnemies")]
public class EnemyKillsChallengeCondition : AbstractChallengeCondition
{
    private int _killCounter = 0;
    private int killCounter
    {
        get
        {
            return _killCounter;
        }
        set
        {
            // Every assignment through the property persists immediately, so the stored count
            // tracks each kill.
            PlayerPrefs.SetInt( SAVED_VALUE_KEY_INT, value );
            _killCounter = value;
        }
    }

    public int valueNeeded = 1;
    public float multiplier = 5f;

    public override void Init( bool restartValue = false )
    {
        tavernController = StationInjector.the.InjectInstance<TavernController>();

        // The product is truncated: an amount of 3 with multiplier 1.5 gives 4.5, so 4 kills.
        valueNeeded = (int)( ConfigPrefsController.GetUnitsBarbarianAmount( tavernController.currentChallengeWave, 0 ) * multiplier );

        // A restart goes through the setter so the stored 0 is written. Otherwise the saved value
        // is loaded into the field without rewriting it.
        if( restartValue )
            killCounter = 0;
        else
            _killCounter = PlayerPrefs.GetInt( SAVED_VALUE_KEY_INT, 0 );

        // The check keeps repeated Init calls from registering the handler twice, which would
        // count each kill twice.
        if( StationEventHandler.onEnemyKill.HasCallback( OnEnemyKill ) == false )
            StationEventHandler.onEnemyKill.AddCallback( OnEnemyKill );

        TryCompleteCondition();
    }

    public void OnEnemyKill()
    {
        killCounter++;

        TryCompleteCondition();
    }

    protected override void ConditionCompleted()
    {
        StationEventHandler.onEnemyKill.RemoveCallback( OnEnemyKill, false );
    }

    public override bool CheckCondition()
    {
        return killCounter >= valueNeeded;
    }

    public override string GetDescriptionText()
    {
        // Once the target is passed, killsLeft can be zero or negative, and then the plural text
        // is used.
        int killsLeft = valueNeeded - killCounter;

        if ( killsLeft == 1 )
            return string.Format( I2.Loc.ScriptLocalization.Get( singularDescriptionKey ), StationFormatter.FormatNumber( killsLeft, "###" ) );
        else
            return string.Format( I2.Loc.ScriptLocalization.Get( conditionDescriptionKey ), StationFormatter.FormatNumber( killsLeft, "###" ) );
    }

    public override float GetProgress()
    {
        // For example, 6 kills of 15 needed gives 0.4. The value exceeds 1 once kills pass the
        // target.
        return (float)_killCounter / (float)valueNeeded;
    }

    public override bool CheckCanBeSet()
    {
        return true;
    }

    public override int GetValueNeeded()
    {
        return valueNeeded;
    }
}
