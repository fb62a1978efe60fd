/*
 * Moves a fired arrow along a computed ballistic arc, turns it to face its motion and raycasts
 * each physics step for anything on hitLayerMask. Its position comes from
 * ChallengeArcherBehaviour.CalculateArrowPosition applied to velocity, gravity and elapsed flight
 * time, offset from initialPosition, so these fields must be set before Start runs. A hit on a
 * receiver or the floor plays a sound, may spawn a particle and apply damage. The arrow then
 * either sticks to the hit object or is destroyed. While the arrow flies, Update draws a short
 * trail from a ring buffer of sampled positions.
 */
using UnityEngine;

public class ChallengeArrowBehaviour : MonoBehaviour
{
    public int trailPoints = 4;
    public float trailUpdateTime = 0.05f;
    
    /// <summary>
    /// Seconds since launch, advanced only while flying; it drives both the arc and the z drift.
    /// </summary>
    private float arrowFlyingTime;
    [HideInInspector]
    public Vector3 initialPosition;
    [HideInInspector]
    public Vector2 velocity;
    [HideInInspector]
    public float gravity;
    [HideInInspector]
    public float damage;
    /// <summary>
    /// maxOffsetZ is added to z in proportion to flight time: with 0.2, the arrow sits 0.4 off its
    /// arc in z after 2 s.
    /// </summary>
    [HideInInspector]
    public float maxOffsetZ;
    
    private bool _isStucked;
    public bool isStucked => _isStucked;

    [Header("Trail")]
    public LineRenderer trailLineRenderer;
    /// <summary>
    /// Ring buffer of sampled positions; trailIndex is the next slot to overwrite.
    /// </summary>
    public Vector3[] trailPositions;
    private float trailUpdateCounter;
    private int trailIndex;

    [Header("Collision")]
    public LayerMask hitLayerMask;

    [Header("SFX")]
    public SoundPool sfxArrowFire;
    public SoundPool sfxHitWood;
    public SoundPool sfxHitFlesh;
    public SoundPool sfxHitSomething;

    [Header("Destroy")]
    public float timeToDestroy;

    private Transform transform;
    private BoxCollider hitCollider;
    private Rigidbody rigidbody;

    private GlobalSFX globalSFX;

    public const string particleHitShieldPath = "Challenge/Particles/ShieldHitParticle";
    public const string particleHitHeadPath = "Challenge/Particles/HeadHitParticle";

    void Awake()
    {
        transform = gameObject.GetComponent<Transform>();
        hitCollider = gameObject.GetComponent<BoxCollider>();
        rigidbody = gameObject.GetComponent<Rigidbody>();
    }

    private void Start()
    {
        globalSFX = StationInjector.the.InjectInstance<GlobalSFX>();
        globalSFX.PlaySoundClip(sfxArrowFire.GetRandomSound(), transform.position,sfxArrowFire.volumeModifier * AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster);
        // Vector2.Angle is unsigned, so the z rotation always lands between 180 and 360 degrees;
        // an arrow moving straight down gets 180.
        transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(Vector2.down, velocity) + 180);
        transform.position = initialPosition;

        trailLineRenderer.positionCount = trailPoints;
        trailPositions = new Vector3[trailPoints];
        // Filling every slot with the start point keeps the trail collapsed until real samples
        // arrive.
        for (int i = 0; i < trailPoints; i++)
        {
            trailPositions[i] = transform.position;
        }
    }

    private void FixedUpdate()
    {
        if (!_isStucked)
        {
            arrowFlyingTime += Time.fixedDeltaTime;
            Vector3 offsetPosition = ChallengeArcherBehaviour.CalculateArrowPosition(velocity, gravity, arrowFlyingTime);

            Vector3 nextPositionAux = initialPosition + offsetPosition;
            Vector2 nextPosition = new Vector2(nextPositionAux.x, nextPositionAux.y);

            // The step vector is measured from the current position, so the raycast covers exactly
            // the xy distance about to be travelled; it carries no z component.
            Vector2 direction = nextPosition - new Vector2(transform.position.x, transform.position.y);

            transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(Vector2.down, direction) + 180);

            RaycastHit hit;


            if (Physics.Raycast(new Ray(transform.position, direction), out hit, direction.magnitude, hitLayerMask))
            {
                
                // Snapping to the hit point before OnCollision means a stuck arrow is parented
                // exactly where it struck; a hit on an object with neither handled tag leaves the
                // arrow there, and flight resumes on the next step.
                transform.position = hit.point;
                OnCollision(hit.collider, hit.point);
            }
            else
            {
                transform.position = nextPositionAux + new Vector3(0, 0, maxOffsetZ * arrowFlyingTime);
            }
        }
        else
        {
            // Reached only after StuckArrow; inside FixedUpdate, Time.deltaTime reads the fixed
            // step, so the arrow lingers for timeToDestroy seconds.
            timeToDestroy -= Time.deltaTime;
            if (timeToDestroy <= 0)
            {
                DestroyArrow();
            }
        }
    }

    void Update()
    {
        if (!_isStucked && trailLineRenderer != null)
        {
            // Vertex 0 follows the live position, and the rest read the buffer newest first: with
            // 4 points and trailIndex 1, vertices 1 to 3 read slots 0, 3 and 2.
            trailLineRenderer.SetPosition(0, transform.position);
            for (int i = 1; i < trailPoints; i++)
            {
                trailLineRenderer.SetPosition(i, trailPositions[(trailIndex - i + trailPoints) % trailPoints]);
            }
            trailUpdateCounter += Time.deltaTime;
            // A new sample is taken only after trailUpdateTime has passed, and it overwrites the
            // oldest slot.
            if(trailUpdateCounter > trailUpdateTime)
            {
                trailPositions[trailIndex] = transform.position;
                trailIndex = (trailIndex + 1) % trailPoints;
                trailUpdateCounter = 0;
            }
        }
    }

    private void OnCollision(Collider col, Vector3 hitPoint)
    {
        // Floor objects may carry no ChallengeArrowReciever; TryPlayHitSFX accepts null, and only
        // the ArrowReceiver branch uses the receiver further.
        if (col.CompareTag("ArrowReceiver") || col.CompareTag("Floor"))
        {
            ChallengeArrowReciever arrowReciever = col.GetComponent<ChallengeArrowReciever>();
            TryPlayHitSFX(arrowReciever);
            if (col.CompareTag("ArrowReceiver"))
            {
                CreateHitParticle(arrowReciever, hitPoint);
                arrowReciever.ArrowHit(damage);
                // Receivers that don't allow sticking remove the arrow at once, after the damage
                // is applied.
                if (arrowReciever.arrowCanStuck)
                {
                    StuckArrow(col.transform);
                }
                else
                {
                    DestroyArrow();
                }
            }
            else
            {
                StuckArrow(col.transform);
            }
        }
    }

    private void TryPlayHitSFX(ChallengeArrowReciever reciever)
    {
        // No hit sound plays at all unless sfxHitSomething is assigned, since it is the fallback
        // pool.
        if (PlayerPrefsController.isSfx && sfxHitSomething != null)
        {
            SoundPool soundPool = null;

            if(reciever != null)
            {
                // Shield and critical point sound like wood, and body parts sound like flesh; any
                // other part, a missing receiver or an unassigned pool falls back to the generic
                // hit.
                if(reciever.bodyPart == ChallengeEnemyPart.Shield || reciever.bodyPart == ChallengeEnemyPart.CriticalHitpoint)
                {
                    soundPool = sfxHitWood;
                }
                else if (reciever.bodyPart == ChallengeEnemyPart.Body || reciever.bodyPart == ChallengeEnemyPart.Head || reciever.bodyPart == ChallengeEnemyPart.Legs)
                {
                    soundPool = sfxHitFlesh;
                }
            }

            if(soundPool == null)
            {
                soundPool = sfxHitSomething;
            }


            globalSFX.PlaySoundClip(soundPool.GetRandomSound(), transform.position, soundPool.volumeModifier * AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster);
        }
    }

    private void CreateHitParticle(ChallengeArrowReciever reciever, Vector3 hitPoint)
    {
        GameObject particle = null;
        // Only Head and Shield hits spawn a particle; the shield one takes the arrow's rotation
        // and is then tilted 90 degrees about its local x axis.
        switch (reciever.bodyPart)
        {
            case ChallengeEnemyPart.Head:
                particle = Instantiate(Resources.Load<GameObject>(particleHitHeadPath));
                break;
            case ChallengeEnemyPart.Shield:
                particle = Instantiate(Resources.Load<GameObject>(particleHitShieldPath));
                particle.transform.rotation = transform.rotation;
                particle.transform.Rotate(90, 0, 0);
                break;
            default:
                break;
        }
        if(particle != null)
        {
            particle.transform.position = hitPoint;
        }
    }

    private void StuckArrow(Transform colTransform)
    {
        // Setting the flag halts flight in FixedUpdate and the trail in Update, and it starts the
        // destroy countdown; parenting makes the arrow follow the object it hit.
        _isStucked = true;
        transform.SetParent(colTransform);
        DestroyExtraComponents();

    }

    private void DestroyExtraComponents()
    {
        // Removing the collider, rigidbody and trail leaves only the visible arrow attached to its
        // target.
        Destroy(hitCollider);
        Destroy(rigidbody);
        Destroy(trailLineRenderer);
    }

    private void DestroyArrow()
    {
        Destroy(gameObject);
    }
}
