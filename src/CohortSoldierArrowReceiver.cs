/*
 * Forwards damage to CohortSoldier.Hitted, passing false and null for its other arguments.
 */
using UnityEngine;

public class CohortSoldierArrowReceiver : MonoBehaviour
{
    public CohortSoldier soldierScript;

    public void Hitted(float damage)
    {
        soldierScript.Hitted(damage, false, null);
    }
}
