using UnityEngine;

/// @ingroup ArcherMod
/// @class ChallengeTutorialController
/// @brief - Manages dummies creation at beginnning
public class ChallengeTutorialController : MonoBehaviour
{
    public ChallengeConfigurableSpawner challengeSpawner; //Set by editor
    public float spawnUnitDelay = 0.5f;
    public float tutorialEndTime = 1f;
    public string tutorialEndDialogTextKey; //Set by editor
    public Transform dummySpawnPoint; //Set by editor

    // Private Fields
    private ChallengeGameManager challengeGameManager;
    private bool showEndDialog = true;

    // Dummy Prefabs
    private const string TARGET_DUMMY_SIMPLE_PATH = "Challenge/ChallengeEnemyTargetDummySimple";
    private const string TARGET_DUMMY_SHIELD_PATH = "Challenge/ChallengeEnemyTargetDummyShield";

    // Prefs Fields
    public const string CHALLENGE_TUTORIAL_DONE = "ChallengeTutorialDone";
    private const int DUMMY_COUNT = 2;

    public bool challengeTutorialDone
    {
        get { return PlayerPrefs.GetInt(CHALLENGE_TUTORIAL_DONE, 0) == 1; }
        set { PlayerPrefs.SetInt(CHALLENGE_TUTORIAL_DONE, value ? 1 : 0); }
    }

    // Methods
    void Start()
    {
        // The tutorial runs only once; later runs go straight to the spawner without the end
        // dialog.
        if (!challengeTutorialDone)
        {
            InitChallengeTutorial();
        }
        else
        {
            showEndDialog = false;
            EndTutorial();
        }
    }

    private void EndTutorial()
    {
        // The challenge goes on by itself: the message shows for a moment.
        if (showEndDialog)
        {
            UIGenericDialog.CreateGenericDialogTimed(tutorialEndDialogTextKey);
        }
        challengeSpawner.gameObject.SetActive(true);
        Destroy(gameObject);
    }

    private void InitChallengeTutorial()
    {
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        // One more than DUMMY_COUNT, so the two dummies alone never meet the victory count and the
        // wave cannot end during the tutorial.
        challengeGameManager.StartWave(DUMMY_COUNT + 1);
        challengeGameManager.onUnitExpired.AddCallback(CheckTutorialEnd);
    }

    // Dummy creation
    public void StartDummyTutorial()
    {
        LeanTween.delayedCall(spawnUnitDelay, CreateTargetDummySimple);
    }

    private void CreateTargetDummySimple()
    {
        Instantiate(Resources.Load(TARGET_DUMMY_SIMPLE_PATH) as GameObject, dummySpawnPoint);
    }

    private void CreateTargetDummyShield()
    {
        Instantiate(Resources.Load(TARGET_DUMMY_SHIELD_PATH) as GameObject, dummySpawnPoint);
    }

    private void CheckTutorialEnd()
    {
        // Checked per expiration: the first dummy brings in the shield dummy, the second ends the
        // tutorial.
        if (challengeGameManager.unitsExpired == 1)
        {
            //At unit count 1 we spawn the shield Dummy to show up the mechanic
            LeanTween.delayedCall(spawnUnitDelay, CreateTargetDummyShield);
        }
        else if (challengeGameManager.unitsExpired == DUMMY_COUNT)
        {
            // Saved before the delay, so leaving during the final pause still counts the tutorial
            // as done.
            challengeTutorialDone = true;
            //The end of Tutorial will be detected at unit count 2 which is for final dummy
            challengeGameManager.onUnitExpired.RemoveCallback(CheckTutorialEnd);
            //Sets some more time to show the last dummy we died before ending the tutorial
            LeanTween.delayedCall(tutorialEndTime, EndTutorial);
        }
    }
}
