/*
 * Counts waves won toward a target and saves the count to PlayerPrefs on every write through the
 * property. Init loads or resets the count, subscribes OnWaveWon to the wave-won event, and checks
 * completion, and completion unsubscribes it.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(fileName = "WinWaves", menuName = "Game/MissionConditions/WinWaves")]
public class WinWaveChallengeCondition : AbstractChallengeCondition
{
	public int valueNeeded = 5;

	private int _wavesWon;

	private int wavesWon
	{
		get
		{
			return _wavesWon;
		}
		set
		{
			PlayerPrefs.SetInt(SAVED_VALUE_KEY_INT, value);
			_wavesWon = value;
		}
	}

	public override bool CheckCondition()
	{
		return wavesWon >= valueNeeded;
	}

	public override void Init(bool restartValue = false)
	{
		if (restartValue)
		{
			wavesWon = 0;
		}
		else
		{
			// Sets the field directly so loading does not write the same value back to
			// PlayerPrefs.
			_wavesWon = PlayerPrefs.GetInt(SAVED_VALUE_KEY_INT, 0);
		}
		// The guard keeps repeated Init calls from registering OnWaveWon twice, which could count
		// one wave twice.
		if (!StationEventHandler.onWaveWon.HasCallback(OnWaveWon))
		{
			StationEventHandler.onWaveWon.AddCallback(OnWaveWon);
		}
		TryCompleteCondition();
	}

	public override int GetValueNeeded()
	{
		return valueNeeded;
	}

	public override float GetProgress()
	{
		// Not clamped: 7 wins with 5 needed gives 1.4.
		return (float)wavesWon / (float)valueNeeded;
	}

	protected override void ConditionCompleted()
	{
		StationEventHandler.onWaveWon.RemoveCallback(OnWaveWon, false);
	}

	public override string GetDescriptionText()
	{
		int wavesLeft = valueNeeded - wavesWon;
		if (wavesLeft == 1)
		{
			return string.Format(ScriptLocalization.Get(singularDescriptionKey), StationFormatter.FormatNumber(wavesLeft, "###"));
		}
		return string.Format(ScriptLocalization.Get(conditionDescriptionKey), StationFormatter.FormatNumber(wavesLeft, "###"));
	}

	public override bool CheckCanBeSet()
	{
		return true;
	}

	public void OnWaveWon()
	{
		wavesWon++;
		TryCompleteCondition();
	}
}
