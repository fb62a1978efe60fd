/*
 * Counts upgrade events toward a goal and saves the count in PlayerPrefs so progress survives
 * restarts. Init resets or reloads the count, subscribes OnUpgradeWallArcher once, and checks
 * completion; each event adds one and checks again, and completion unsubscribes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UpgradeWallArcher", menuName = "Game/MissionConditions/UpgradeWallArcher")]
public class UpgradeWallArcherChallengeCondition : AbstractChallengeCondition
{
    public int valueNeeded = 1;
    public int minLvlReq = 5;
    public int maxLvlReq = 50;

    private int _upgradeCounter;

    private int upgradeCounter
    {
        get => _upgradeCounter;
        set
        {
            // Saved before the field is set, so every change through this property is persisted.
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
            // Loads straight into the field, skipping the setter, so nothing is written back; a
            // missing key gives 0.
            _upgradeCounter = PlayerPrefs.GetInt(SAVED_VALUE_KEY_INT, 0);
        }

        // Prevents a second subscription on repeated Init, which would count each upgrade twice.
        if (!StationEventHandler.onUpgradeWallArcher.HasCallback(OnUpgradeWallArcher))
            StationEventHandler.onUpgradeWallArcher.AddCallback(OnUpgradeWallArcher);

        TryCompleteCondition();
    }

    public override bool CheckCanBeSet()
    {
        // Inclusive range: wall levels 5 through 50 qualify with the defaults.
        return PlayerPrefsController.WallLvl >= minLvlReq && PlayerPrefsController.WallLvl <= maxLvlReq;
    }

    public override bool CheckCondition()
    {
        return upgradeCounter >= valueNeeded;
    }

    public override string GetDescriptionText()
    {
        var upgradesLeft = valueNeeded - upgradeCounter;
        if (upgradesLeft == 1)
            return string.Format(I2.Loc.ScriptLocalization.Get(singularDescriptionKey),
                StationFormatter.FormatNumber(upgradesLeft));
        return string.Format(I2.Loc.ScriptLocalization.Get(conditionDescriptionKey),
            StationFormatter.FormatNumber(upgradesLeft));
    }

    public override float GetProgress()
    {
        // 1.0f forces float division, so 1 of 1 gives 1.0 and integer truncation is avoided.
        return 1.0f * _upgradeCounter / valueNeeded;
    }

    public override int GetValueNeeded()
    {
        return valueNeeded;
    }

    public void OnUpgradeWallArcher()
    {
        upgradeCounter += 1;

        TryCompleteCondition();
    }

    protected override void ConditionCompleted()
    {
        StationEventHandler.onUpgradeWallArcher.RemoveCallback(OnUpgradeWallArcher);
    }
}
