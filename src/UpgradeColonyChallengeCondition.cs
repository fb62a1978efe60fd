/*
 * Tracks colony upgrades toward a mission goal and keeps the count in PlayerPrefs. Init either
 * resets the count or loads it, subscribes to upgrade events once, and checks for completion. Each
 * upgrade event raises and saves the count, then checks again. Completion removes the
 * subscription. The challenge can be offered only while fewer than maxCitiesPossible cities are
 * conquered.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(fileName = "UpgradeColonies", menuName = "Game/MissionConditions/UpgradeColonies")]
public class UpgradeColonyChallengeCondition : AbstractChallengeCondition {
    public int valueNeeded = 5;
    public int maxCitiesPossible = 80;
    private int _upgradeCounter;

    private int upgradeCounter {
        get { return _upgradeCounter; }
        // Every assignment through the property is saved first; Init's load writes the field
        // directly so it does not save the value again.
        set {
            PlayerPrefs.SetInt (SAVED_VALUE_KEY_INT, value);
            _upgradeCounter = value;
        }
    }

    public override bool CheckCanBeSet () {
        int numCitiesConquered = 0;

        for (int i = 0; i < PlayerPrefsController.CitiesConquered.Length; ++i) {
            numCitiesConquered += PlayerPrefsController.CitiesConquered[i]
                ? 1
                : 0;
        }

        return numCitiesConquered < maxCitiesPossible;
    }

    public override bool CheckCondition () {
        return upgradeCounter >= valueNeeded;
    }

    public override string GetDescriptionText () {
        // With 5 needed and 4 done this is 1 and uses the singular text; past the goal it can be 0
        // or negative.
        int upgradesLeft = valueNeeded - upgradeCounter;

        if (upgradesLeft == 1) {
            return string.Format (ScriptLocalization.Get (singularDescriptionKey),
                StationFormatter.FormatNumber (upgradesLeft, "###"));
        }

        return string.Format (ScriptLocalization.Get (conditionDescriptionKey),
            StationFormatter.FormatNumber (upgradesLeft, "###"));
    }

    public override void Init (bool restartValue = false){
        if (restartValue) {
            upgradeCounter = 0;
        }
        else {
            _upgradeCounter = PlayerPrefs.GetInt (SAVED_VALUE_KEY_INT);
        }

        // The guard stops repeated Init calls from registering twice, which would count each
        // upgrade twice.
        if (!StationEventHandler.onColonyUpgrade.HasCallback (OnColonyUpgrade)) {
            StationEventHandler.onColonyUpgrade.AddCallback (OnColonyUpgrade);
        }

        TryCompleteCondition ();
    }

    public override float GetProgress () {
        // Not clamped: 6 upgrades of 5 needed gives 1.2.
        return (float)_upgradeCounter / (float)valueNeeded;
    }

    public override int GetValueNeeded () {
        return valueNeeded;
    }

    protected override void ConditionCompleted () {
        StationEventHandler.onColonyUpgrade.RemoveCallback (OnColonyUpgrade, false);
    }

    private void OnColonyUpgrade () {
        ++upgradeCounter;
        TryCompleteCondition ();
    }
}
