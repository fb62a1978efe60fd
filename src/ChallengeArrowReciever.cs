/*
 * Forwards an arrow's damage to the owning enemy, scaled by this part's multiplier: shields take
 * it through ShieldHit, and other parts through Hit.
 */
using UnityEngine;

public class ChallengeArrowReciever : MonoBehaviour
{
    public ChallengeEnemyBehaviour challengeEnemyBehaviour;

    public float hitDamageMultiplier = 1f;

    public ChallengeEnemyPart bodyPart;
    public bool arrowCanStuck;

    public void ArrowHit(float damage)
    {
        // For example, damage 10 with multiplier 1.5 gives 15.
        float fullDamage = damage * hitDamageMultiplier;
        if(bodyPart == ChallengeEnemyPart.Shield)
        {
            challengeEnemyBehaviour.ShieldHit(fullDamage);
        }
        else if(bodyPart == ChallengeEnemyPart.CriticalHitpoint)
        {
            // A critical point ignores the arrow's damage and deals maxHealth times the
            // multiplier, so multiplier 1 is a full-health hit. It then removes its own renderer
            // and capsule collider, so it vanishes and that collider catches no further arrows.
            challengeEnemyBehaviour.Hit(challengeEnemyBehaviour.maxHealth * hitDamageMultiplier, bodyPart);
            Destroy(GetComponent<MeshRenderer>());
            Destroy(GetComponent<CapsuleCollider>());
        }
        else
        {
            challengeEnemyBehaviour.Hit(fullDamage, bodyPart);
        }
    }
}
