/*
 * Drives one challenge enemy: it walks toward negative x each physics step, takes body and shield
 * damage from outside callers through Hit and ShieldHit, and plays matching triggers on its body
 * and horse animators. Every hit reaction goes through HitKnockback, which stops movement and sets
 * a pause length; Update counts that pause down, then resumes running and re-enables the shield
 * collider. Health and shield health come from enemyData scaled by dificulty. The lastTriggerName
 * field ties these steps together: it is used to reset triggers, to detect a head hit at death,
 * and to keep the unit counted as shielded during the shield-break pause. On death the unit raises
 * the manager's unitsExpired count and is destroyed after deathDestroyTime seconds.
 */
using UnityEngine;

public class ChallengeEnemyBehaviour : MonoBehaviour
{
    [Header("Enemy Data")]
    public ChallengeEnemyData enemyData;
    [HideInInspector]
    public Faction faction;
    public ChallengeEnemyLevel enemyLevel;

    [Header("Colliders")]
    public Collider[] bodyColliders;
    public Collider shieldCollider;

    [Header("UI")]
    public GameObject healthBar;
    private Vector3 healthBarInitialScale;

    [Header("Animations")]
    public Animator animator;
    public Animator horseAnimator;
    public Animator shieldAnimator;
    /// <summary>
    /// Multiplies both max health and shield max health; for example, enemyData.maxHealth 10 with
    /// dificulty 1.5 gives 15.
    /// </summary>
    public float dificulty = 1f;
    private float deathCounter;
    public float deathDestroyTime = 1f;
    /// <summary>
    /// Most recent trigger sent to the animators, kept so it can be reset, checked for a head hit
    /// at death, and read by hasShield.
    /// </summary>
    private string lastTriggerName = string.Empty;
    public float normalStopTime;
    public float longStopTime;

    [Header("SFX")]
    public SoundPool sfxDeath;
    /// <summary>
    /// Seconds LeanTween waits before playing the death sound.
    /// </summary>
    [HideInInspector]
    public float deathDelay;

    private bool moving;

    private float currentHealth;
    private float shieldHealth;

    private float stopCounter;
    private float stopTime;

    private Transform transform;
    private AudioSource audioSource;
    private ChallengeGameManager challengeGameManager;

    const string ANIMATOR_DIE = "Die";
    const string ANIMATOR_HAS_SHIELD = "HasShield";
    const string ANIMATOR_RUN = "Run";
    const string ANIMATOR_CHEST_HIT = "ChestHit";
    const string ANIMATOR_FEET_HIT = "FeetHit";
    const string ANIMATOR_HEAD_HIT = "HeadHit";
    const string ANIMATOR_HEADSHOT = "HeadShot";
    const string ANIMATOR_SHIELD_BROKEN = "ShieldBroken";
    const string ANIMATOR_SHIELD_ITALIAN = "Italian";
    const string ANIMATOR_SHIELD_GALLIC = "Gallic";
    const string ANIMATOR_SHIELD_IBERIAN = "Iberian";
    const string ANIMATOR_SHIELD_CARTHAGINIAN = "Carthaginian";
    const string ANIMATOR_SHIELD_ADVANCED = "Advanced";
    const string ANIMATOR_STATE_SHIELD_BROKEN = "GaulSoldierShieldBreak";

    private bool alive { get { return currentHealth > 0f; } }
    private bool hasShield
    {
        get
        {
            // During the shield-broken pause the unit still counts as shielded, so it keeps the
            // shield speed modifier and HasShield stays true until Update clears lastTriggerName.
            return (shieldHealth > 0f || lastTriggerName == ANIMATOR_SHIELD_BROKEN);
        }
    }
    public float maxHealth
    {
        get
        {
            return enemyData.maxHealth * dificulty;
        }
    }
    private float shieldMaxHealth
    {
        get
        {
            return enemyData.shieldMaxHealth * dificulty;
        }
    }
    private float speed
    {
        get
        {
            // For example, speed 2 with shieldSpeedModifier 0.5 moves at 1 unit per second while
            // shielded and 2 once the shield is gone.
            return enemyData.speed * (hasShield ? enemyData.shieldSpeedModifier : 1f);
        }
    }

    void Awake()
    {
        transform = GetComponent<Transform>();
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The controllers are assigned before any trigger is set below, so the Run trigger reaches
        // the configured controller.
        animator.runtimeAnimatorController = enemyData.animatorController;

        if (shieldAnimator != null)
        {
            shieldAnimator.runtimeAnimatorController = enemyData.aditionalAnimatorController;
        }

        currentHealth = maxHealth;
        shieldHealth = shieldMaxHealth;
        // With a shield max health of zero, this removes the shield collider without the
        // broken-shield animation or knockback.
        CheckShieldHealth(starting: true);
        TrySetShieldSize();
        moving = true;
        stopCounter = 0f;
        stopTime = 0f;
        SetAnimationTrigger(ANIMATOR_RUN);
        // The bar width is later scaled from this starting scale, not from its current one.
        healthBarInitialScale = healthBar.transform.localScale;
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
    }

    private void SetAnimationTrigger(string triggerId)
    {
        lastTriggerName = triggerId;
        animator.SetTrigger(triggerId);

        if (horseAnimator != null)
        {
            horseAnimator.SetTrigger(triggerId);
        }
    }

    private void ResetLastAnimationTrigger()
    {
        animator.ResetTrigger(lastTriggerName);

        if (horseAnimator != null)
        {
            horseAnimator.ResetTrigger(lastTriggerName);
        }
    }

    void FixedUpdate()
    {
        // Movement stops both while paused by a knockback and after death.
        if (alive && moving)
            transform.position -= Vector3.right * speed * Time.fixedDeltaTime;
    }

    void Update()
    {
        if (alive)
        {
            if (!moving)
            {
                stopCounter += Time.deltaTime;
                if (stopCounter > stopTime)
                {
                    // Clearing this ends the shield-broken case in hasShield, so the refresh below
                    // reports the shield as gone.
                    lastTriggerName = string.Empty;
                    moving = true;
                    TryRefreshAnimatorHasShield();

                    if (shieldCollider)
                    {
                        shieldCollider.gameObject.SetActive(true);
                    }

                    SetAnimationTrigger(ANIMATOR_RUN);
                }
            }
        }
        else
        {
            // Once dead, Update only counts toward destruction, which gives the death animation
            // time to play.
            deathCounter += Time.deltaTime;
            if (deathCounter > deathDestroyTime)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void Hit(float damage, ChallengeEnemyPart bodyPart)
    {
        // A unit that has already fallen takes no further hits, so it dies only once.
        if (!alive)
            return;
        // For example, health 5 and damage 8 clamps to 0; negative damage heals, but never above
        // maxHealth.
        currentHealth = Mathf.Clamp(currentHealth += -damage, 0f, maxHealth);
        float healthPercent = currentHealth / maxHealth;
        // For example, max health 15 and current health 6 give 0.4 of the starting width.
        healthBar.transform.localScale = new Vector3(healthBarInitialScale.x * healthPercent, healthBarInitialScale.y, healthBarInitialScale.z);

        if (currentHealth <= 0f)
        {
            if (PlayerPrefsController.isSfx && sfxDeath != null)
            {
                // The sound is delayed, and PlayDeathSound checks the sfx setting again at play
                // time.
                LeanTween.delayedCall(deathDelay, PlayDeathSound);
            }

            // Taken before Die replaces the trigger name: a unit still reeling from a head hit
            // falls with the head shot.
            bool headHit = lastTriggerName == ANIMATOR_HEAD_HIT;
            ResetLastAnimationTrigger();
            // The pause length is irrelevant here: Update no longer resumes movement once the unit
            // is dead, so it stays stopped.
            HitKnockback(0f, ANIMATOR_DIE);
            Destroy(healthBar);
            DestroyBodyColliders();
            DestroyShieldCollider();

            if (headHit)
                HitKnockback(0f, ANIMATOR_HEADSHOT);

            // The death count is raised once per death: a fallen unit takes no more hits.
            challengeGameManager.unitsExpired++;
        }
        else
        {
            if (bodyPart == ChallengeEnemyPart.Head)
                HitKnockback(normalStopTime, ANIMATOR_HEAD_HIT);

            if (bodyPart == ChallengeEnemyPart.Body)
                HitKnockback(normalStopTime, ANIMATOR_CHEST_HIT);

            if (bodyPart == ChallengeEnemyPart.Legs)
                HitKnockback(longStopTime, ANIMATOR_FEET_HIT);
        }
    }

    private void PlayDeathSound()
    {
        if (PlayerPrefsController.isSfx)
        {
            sfxDeath.PlayRandomSound(audioSource, AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster);
        }
    }

    private void HitKnockback(float time, string triggerName)
    {
        // Restarting the counter means a new hit during a pause extends it from this moment.
        moving = false;
        stopCounter = 0f;
        stopTime = time;
        SetAnimationTrigger(triggerName);

        if (shieldCollider != null)
        {
            // The shield collider stays off until the pause ends, so shots during a knockback
            // cannot strike the shield.
            shieldCollider.gameObject.SetActive(false);
        }
    }

    public void ShieldHit(float damage)
    {
        // Shield damage does not check whether the unit is alive, and it clamps to zero, so
        // further hits on an empty shield run the broken-shield step again.
        shieldHealth = Mathf.Clamp(shieldHealth += -damage, 0f, shieldMaxHealth);
        CheckShieldHealth();
    }

    private void CheckShieldHealth(bool starting = false)
    {
        if (shieldHealth <= 0f)
        {
            // At start an empty shield only loses its collider; the broken shield and knockback
            // happen only after damage.
            if (!starting)
            {
                CreateBrokenShield();
                HitKnockback(normalStopTime, ANIMATOR_SHIELD_BROKEN);
            }

            DestroyShieldCollider();
        }

        // This also runs when the shield still has health, so the animator's HasShield matches
        // hasShield after every shield change.
        TryRefreshAnimatorHasShield();
    }

    private void TrySetShieldSize()
    {
        if (shieldCollider != null)
        {
            BoxCollider boxCollider = shieldCollider as BoxCollider;
            // Only width and height come from the data; the collider's depth is kept.
            boxCollider.size = new Vector3(enemyData.shieldSize.x, enemyData.shieldSize.y, boxCollider.size.z);
        }
    }

    private void CreateBrokenShield()
    {
        GameObject shieldObject = shieldAnimator.gameObject;

        shieldObject.SetActive(true);
        // Unparenting while keeping world position leaves the broken shield in place as the unit
        // moves on or is destroyed.
        shieldObject.transform.SetParent(null, true);
        shieldAnimator.SetTrigger(GetFactionTriggerId());
        shieldAnimator.SetBool(ANIMATOR_SHIELD_ADVANCED, CheckAdvancedUnit());
    }

    private string GetFactionTriggerId()
    {
        switch (faction)
        {
            case Faction.Italian:
                return ANIMATOR_SHIELD_ITALIAN;
            case Faction.Gallic:
                return ANIMATOR_SHIELD_GALLIC;
            case Faction.Iberian:
                return ANIMATOR_SHIELD_IBERIAN;
            case Faction.Carthaginian:
                return ANIMATOR_SHIELD_CARTHAGINIAN;
            default:
                // Factions without a shield animation get an empty trigger name.
                return string.Empty;
        }
    }

    private bool CheckAdvancedUnit()
    {
        return (enemyLevel == ChallengeEnemyLevel.Advanced ? true : false);
    }

    private void TryRefreshAnimatorHasShield()
    {
        // Units configured without a shield never have the HasShield parameter set.
        if (shieldMaxHealth > 0f)
        {
            animator.SetBool(ANIMATOR_HAS_SHIELD, hasShield);
        }
    }

    private void DestroyBodyColliders()
    {
        for (int i = 0; i < bodyColliders.Length; i++)
        {
            // The collider's whole game object is destroyed, not just the component.
            Destroy(bodyColliders[i].gameObject);
        }
    }

    private void DestroyShieldCollider()
    {
        if (shieldCollider != null)
        {
            Destroy(shieldCollider.gameObject);
        }
    }
}
