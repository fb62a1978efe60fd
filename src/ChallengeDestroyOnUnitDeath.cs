/*
 * Destroys its game object when the injected challenge manager reports an expired unit, removing
 * its callback first; if no manager is injected at start, nothing is subscribed and the object
 * stays.
 */
using UnityEngine;

public class ChallengeDestroyOnUnitDeath : MonoBehaviour
{
    private ChallengeGameManager challengeGameManager;

    private void Start()
    {
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();

        if (challengeGameManager != null)
        {
            challengeGameManager.onUnitExpired.AddCallback(OnUnitExpired);
        }
    }

    private void OnUnitExpired()
    {
        if (challengeGameManager != null)
        {
            challengeGameManager.onUnitExpired.RemoveCallback(OnUnitExpired, false);
        }

        Destroy(this.gameObject);
    }
}
