using UnityEngine;

/// <summary>
/// The main game's guided tutorial; its steps are saved in PlayerPrefsController.tutorialSteps.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    /// <summary>The button that glows to guide the player; -1 when none does.</summary>
    public int glowIndex = -1;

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
    /// The steps before step are done, so step is the one the player is on.
    /// </summary>
    public void ActivateStep(int step)
    {
        for (int i = 0; i < step && i < PlayerPrefsController.TUTORIAL_STEP_COUNT; i++)
        {
            PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        }
        Debug.Log("Tutorial step " + step);
    }

    public void SetGlow(int index)
    {
        glowIndex = index;
    }

    public void ClearGlow()
    {
        glowIndex = -1;
    }
}
