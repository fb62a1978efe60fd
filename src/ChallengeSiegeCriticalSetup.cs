/*
 * Activates a random set of critical points whose size comes from the enemy data, and gives every
 * active point the same damage multiplier share.
 */
using UnityEngine;

/// @ingroup ArcherMod
/// @class ChallengeSiegeCriticalSetup
/// @brief Setup where critical arrows will be thrown in the screen
public class ChallengeSiegeCriticalSetup : MonoBehaviour
{
    public GameObject[] criticalPoints;
    public ChallengeEnemyData enemyData;

    void Awake()
    {
        SetupCriticalPoints();
    }

    private void SetupCriticalPoints()
    {
        // The count is floored and then clamped to the number of points, so 2.7 becomes 2 and a
        // value above the array length becomes the length.
        int iterations = Mathf.Clamp(Mathf.FloorToInt(enemyData.criticalPoints), 0, criticalPoints.Length);
        // The reciprocal is rounded up to two decimals, so 3 points give ceil(33.33)/100 = 0.34;
        // with zero iterations the value is never used.
        float hitDamageMultiplierValue = Mathf.Ceil((1.0f / iterations) * 100) / 100; 

        for (int i = 0; i < criticalPoints.Length; i++)
        {
            criticalPoints[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < iterations; i++)
        {
            // Starts at a random slot and steps forward with wraparound to the next inactive
            // point; if the probe returns to its start, every point is active and the method
            // stops.
            int randomIndex = Random.Range(0, criticalPoints.Length);
            int index = randomIndex;
            while (criticalPoints[index].gameObject.activeSelf)
            {
                index = (index + 1) % criticalPoints.Length;
                if (index == randomIndex)
                {
                    return;
                }
            }

            criticalPoints[index].gameObject.SetActive(true);
            criticalPoints[index].GetComponent<ChallengeArrowReciever>().hitDamageMultiplier = hitDamageMultiplierValue;
        }
    }


}
