/*
 * Tracks how many wall upgrade events have occurred and keeps that count in PlayerPrefs. Init
 * restarts or restores the count, hooks OnUpgradeWall to the station event without duplicating it,
 * then tries completion. Each event increments and retries, and ConditionCompleted detaches the
 * handler.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UpgradeWall", menuName = "Game/MissionConditions/UpgradeWall")]
public class UpgradeWallChallengeCondition : AbstractChallengeCondition
{
    public int valueNeeded = 2;
    public int minLvlReq = 10;
    public int maxLvlReq = 70;

    private int _upgradeCounter;

    private int upgradeCounter
    {
        get => _upgradeCounter;
        set
        {
            // Persisting here means both Init's reset and each increment are saved.
            PlayerPrefs.SetInt(SAVED_VALUE_KEY_INT, value);
            _upgradeCounter = value;
        }
    }

    public override void Init(bool restartValue = false)
    {
        if (restartValue)
        {
            upgradeCounter = 0;
        }
		else
        {
            // Direct field assignment restores the saved count without rewriting it.
            _upgradeCounter = PlayerPrefs.GetInt(SAVED_VALUE_KEY_INT, 0);
        }

        if (!StationEventHandler.onUpgradeWall.HasCallback(OnUpgradeWall))
            StationEventHandler.onUpgradeWall.AddCallback(OnUpgradeWall);

        TryCompleteCondition();
    }

    public override bool CheckCanBeSet()
    {
        // Both bounds inclusive: with defaults, wall level 10 or 70 qualifies, 71 does not.
        return PlayerPrefsController.WallLvl >= minLvlReq && PlayerPrefsController.WallLvl <= maxLvlReq;
    }

    public override bool CheckCondition()
    {
        return upgradeCounter >= valueNeeded;
    }

    public override string GetDescriptionText()
    {
        var upgradesLeft = valueNeeded - upgradeCounter;
        // With valueNeeded 2 and one upgrade done, upgradesLeft is 1, selecting the singular text.
        if (upgradesLeft == 1)
            return string.Format(I2.Loc.ScriptLocalization.Get(singularDescriptionKey),
                StationFormatter.FormatNumber(upgradesLeft));
        return string.Format(I2.Loc.ScriptLocalization.Get(conditionDescriptionKey),
            StationFormatter.FormatNumber(upgradesLeft));
    }

    public override int GetValueNeeded()
    {
        return valueNeeded;
    }

    protected override void ConditionCompleted()
    {
        StationEventHandler.onUpgradeWall.RemoveCallback(OnUpgradeWall);
    }

    public void OnUpgradeWall()
    {
        upgradeCounter += 1;

        TryCompleteCondition();
    }

    public override float GetProgress()
    {
        // Reads the backing field; 1 of 2 upgrades gives 0.5.
        return 1.0f * _upgradeCounter / valueNeeded;
    }
}
