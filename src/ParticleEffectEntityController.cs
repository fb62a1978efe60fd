/*
 * Drives one reusable particle effect instance. Init caches the ParticleSystem and hides the
 * object, Play restarts it at a given scale, and Update follows an optional parent, then hides the
 * object after liveTime seconds or, when liveTime is zero, after the system's main duration.
 */
using UnityEngine;

public class ParticleEffectEntityController : MonoBehaviour
{
    private ParticleEffectEntity entity;
    private ParticleSystem ps;
    private float liveTime = 0;
    private float timer = 0;

    private GameObject parent;

    private Vector3 offsetPos = Vector3.zero;
    private Quaternion rotation = Quaternion.identity;

    public void Init(ParticleEffectEntity entity)
    {
        this.entity = entity;
        // The ParticleSystem on the first child is looked up once and reused by later Init calls.
        if (ps == null)
        {
            ps = transform.GetChild(0).GetComponent<ParticleSystem>();
        }
        gameObject.SetActive(false);
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (parent != null)
        {
            // The offset is added in world space, so it does not turn with the parent.
            transform.position = parent.transform.position + offsetPos;
            // The SetRotate value is kept relative to the parent's rotation.
            transform.rotation = parent.transform.rotation * rotation;
        }
        // A non-zero liveTime replaces the system's duration: with liveTime 2 the effect hides
        // once more than 2 seconds have passed since Play.
        if (liveTime != 0)
        {
            if (timer > liveTime)
            {
                Die();
            }
        }
        else
        {
            if (timer > ps.main.duration)
            {
                Die();
            }
        }
    }

    public void Play(float scale)
    {
        timer = 0;
        this.gameObject.SetActive(true);
        // Stopping first makes the system restart from its beginning even if it was still playing.
        ps.Stop();
        ps.Play();
        SetScale(scale);
    }

    public void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void SetParent(GameObject parent, Vector3 pos)
    {
        this.parent = parent;
        offsetPos = pos;
        if (parent != null)
        {
            transform.position = parent.transform.position + offsetPos;
        }
    }

    public void SetRotate(Quaternion quaternion)
    {
        transform.rotation = quaternion;
        rotation = quaternion;
    }

    public void SetLiveTime(float time)
    {
        liveTime = time;
    }

    public void Die()
    {
        this.gameObject.SetActive(false);
    }
}
