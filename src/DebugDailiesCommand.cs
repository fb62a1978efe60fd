/*
 * Debug commands, held in a ScriptableObject asset, that edit tavern daily, weekly and challenge
 * progress, force a challenge win, load the daily mission scene and set the challenge tutorial
 * flag in PlayerPrefs. Init registers SetTavernController with StationInjector, and the tavern
 * commands work on the reference it stores, so they need that callback to have run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "DebugOfferCommand", menuName = "Debug/Commands/DebugDailiesCommand", order = 100)]
public class DebugDailiesCommand : AbstractCommanderHolder
{
    public string dailyMisionScene = "DailyMissionScene";
    /// <summary>
    /// Stays null until SetTavernController runs, and commands that use it throw
    /// NullReferenceException before then.
    /// </summary>
    TavernController tavernController;
    public override void Init()
    {
        StationInjector.the.LiveReferenceDelegation<TavernController>(SetTavernController);
    }
    void SetTavernController(object instance)
    {
        // The cast throws InvalidCastException if the delivered object is not a TavernController.
        tavernController = (TavernController)instance;
    }
    public void CMD_WinChallenge()
    {
        // Resolved again on each call rather than cached like the tavern controller.
        ChallengeGameManager challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        challengeGameManager.SetVictory();
    }
    public void CMD_SetDailiesCompleted(int value)
    {
        tavernController.dailiesCompleted = value;
    }
    public void CMD_SetChallengesCompleted(int value)
    {
        tavernController.challengesCompleted = value;
    }
    public void CMD_SetWeekliesCompleted(int value)
    {
        tavernController.weekliesCompleted = value;
    }
    public void CMD_CompleteDaily()
    {
        tavernController.hasWonDaily = 1;
    }
    public void CMD_DailyAndChallengeComplete()
    {
        tavernController.hasWonDaily = 1;
        // Puts challenges one above dailies, so dailiesCompleted 3 gives challengesCompleted 4.
        tavernController.challengesCompleted = tavernController.dailiesCompleted + 1;
    }
    public void CMD_RewardClaimed()
    {
        tavernController.hasClaimedReward = 1;
    }
    public void CMD_SetTimer(float timeInSeconds)
    {
        tavernController.tavernTimer.currentValue = timeInSeconds;
    }
    public void CMD_RerollChallenge()
    {
        tavernController.SetNewChallenge();
    }
    public void CMD_GoToChallengeState()
    {
        SceneManager.LoadScene(dailyMisionScene);
    }
    public void CMD_ResetChallengeTutorial()
    {
        // This command and the skip command share one key, with 0 marking the tutorial as not done
        // and 1 as done.
        PlayerPrefs.SetInt("ChallengeTutorialDone", 0);
    }
    public void CMD_SkipChallengeTutorial()
    {
        PlayerPrefs.SetInt("ChallengeTutorialDone", 1);
    }
}
