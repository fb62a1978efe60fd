using UnityEngine;

/// <summary>
/// The main game's guided tutorial; its steps are saved in PlayerPrefsController.tutorialSteps.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    void Awake()
    {
        Instance = this;
        StationInjector.the.SetObject<TutorialController>(this);
    }

    /// <summary>
    /// The first step not yet done; the step count once all are done.
    /// </summary>
    public int GetActualIndex()
    {
        bool[] steps = PlayerPrefsController.tutorialSteps;
        for (int i = 0; i < steps.Length; i++)
        {
            if (!steps[i])
            {
                return i;
            }
        }
        return steps.Length;
    }

    /// <summary>
    /// The tutorial goes on at the given step: the steps before it count as done.
    /// </summary>
    public void ActivateStep(int step)
    {
        for (int i = 0; i < step && i < PlayerPrefsController.TUTORIAL_STEP_COUNT; i++)
        {
            PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        }
    }
}
