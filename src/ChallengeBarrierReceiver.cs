/*
 * Counts enemy units reaching the barrier: each trigger entry by a collider tagged
 * ChallengeBarrier costs the player one life, or every life when removeAllLives is set, and adds
 * one to unitsExpired.
 */
using UnityEngine;

public class ChallengeBarrierReceiver : MonoBehaviour
{
    ChallengeGameManager challengeGameManager;
    public bool removeAllLives;
    private void Start()
    {
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ChallengeBarrier"))
        {
            if (removeAllLives)
            {
                challengeGameManager.playerLives = 0;
            }
            else
            {
                challengeGameManager.playerLives--;
            }
            challengeGameManager.unitsExpired++;
        }
    }
}
