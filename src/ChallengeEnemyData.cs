/*
 * Tuning asset for one enemy type: the behaviour scales maxHealth and shieldMaxHealth by
 * difficulty, slows movement by shieldSpeedModifier while shielded, and sizes the shield collider
 * from shieldSize.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChallengeEnemyData", menuName = "Game/Challenge/Enemy Data")]
public class ChallengeEnemyData : ScriptableObject
{
    public int criticalPoints;
    public float maxHealth = 1f;
    public float speed = 1f;

    public float shieldMaxHealth;
    public float shieldSpeedModifier = 1f;
    public Vector2 shieldSize = new Vector2(0f, 0f);

    public RuntimeAnimatorController animatorController;
    public RuntimeAnimatorController aditionalAnimatorController;
}
