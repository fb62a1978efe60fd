/*
 * Relays four parameterless calls to the CohortSoldier assigned in cohortSoldierScript, each to
 * one of its methods, and throws if that field is unset.
 */
using UnityEngine;

public class CohortSoldierAnimationActions : MonoBehaviour
{
    public CohortSoldier cohortSoldierScript;

    public void EnterAnimationClip()
    {
        cohortSoldierScript.EnterAnimationClip();
    }

    /// <summary>
    /// The soldier-side method is named ShootJavaline, not SpawnJavaline.
    /// </summary>
    public void SpawnJavaline()
    {
        cohortSoldierScript.ShootJavaline();
    }

    public void HitEnemyMeelee()
    {
        cohortSoldierScript.HitEnemyMeelee();
    }

    public void CreateAttackEffect()
    {
        cohortSoldierScript.CreateAttackTrack();
    }

}
