/*
 * Base asset for a challenge goal, where subclasses define the check, progress and texts.
 * TryCompleteCondition runs the subclass completion hook, fires onCompleted, then clears the
 * tavern's active challenge.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class AbstractChallengeCondition : ScriptableObject
{
    public const string SAVED_VALUE_KEY = "ChallengeConditionSavedValue";
    public const string SAVED_VALUE_KEY_INT = "ChallengeConditionSavedValueInt";
    
    public StationSignal onCompleted = new StationSignal();
    
    /// <summary>
    /// True while the condition is not yet met.
    /// </summary>
    public bool running => !CheckCondition();
    
    public string conditionDescriptionKey = string.Empty;
    public string singularDescriptionKey = string.Empty;
    
    protected StationEventHandler stationEventHandler;
    protected TavernController tavernController;

    public abstract void Init(bool restartValue = false);
    public abstract bool CheckCondition();
    public abstract float GetProgress();
    public abstract int GetValueNeeded();
    public abstract string GetDescriptionText();
    public abstract bool CheckCanBeSet();

    public void TryCompleteCondition()
    {
        if (CheckCondition())
        {
            ConditionCompleted();
            onCompleted.Dispatch();
            
            // Uses the cached controller, or resolves and caches one through the injector; if
            // neither yields one, the reset is skipped.
            if(tavernController != null || 
               StationInjector.the.TryInjectInstance(out tavernController))
                tavernController.challengeActive = 0;
        }
    }

    protected abstract void ConditionCompleted();
    
}
