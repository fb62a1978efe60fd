using UnityEngine;

/// <summary>
/// A soldier of a cohort in battle; its animation events (CohortSoldierAnimationActions) and the
/// arrows that reach it (CohortSoldierArrowReceiver) call these methods.
/// </summary>
public class CohortSoldier : MonoBehaviour
{
    public Faction faction;
    public CohortType cohortType;
    public CohortSubType subType;
    public float health = 100f;
    public float attack = 10f;
    public bool isDead;
    public CohortSoldier target;
    public GameObject javalinePrefab;
    public Transform javalineSpawn;
    public GameObject attackTrackPrefab;
    public Animator animator;
    public AudioSource audioSource;

    /// <summary>
    /// An attack clip starts: the cohort's attack sound plays.
    /// </summary>
    public void EnterAnimationClip()
    {
        SfxBattleController.Instance.Play(audioSource, SfxBattleController.Instance.GetClipCohortAttack(faction, cohortType, subType));
    }

    public void ShootJavaline()
    {
        Instantiate(javalinePrefab, javalineSpawn.position, javalineSpawn.rotation);
    }

    public void HitEnemyMeelee()
    {
        if (target != null && !target.isDead)
        {
            target.Hitted(attack, false, this);
        }
    }

    public void CreateAttackTrack()
    {
        Instantiate(attackTrackPrefab, transform);
    }

    /// <summary>
    /// A critical hit does double damage; the soldier turns on whoever hit it when it has no target.
    /// </summary>
    public void Hitted(float damage, bool critical, CohortSoldier attacker)
    {
        if (isDead)
        {
            return;
        }
        health -= critical ? damage * 2f : damage;
        if (target == null && attacker != null)
        {
            target = attacker;
        }
        if (health <= 0f)
        {
            isDead = true;
            animator.SetTrigger("Die");
            SfxBattleController.Instance.Play(audioSource, SfxBattleController.Instance.GetClipCohortDie(faction, cohortType, subType));
        }
    }
}
