/*
 * Each late frame, plays or stops all particle systems on this object and its children, inactive
 * ones included, by whether the object's position lies within the box spanned by the corners set
 * through SetParticleBoundary.
 */
using UnityEngine;

/// <summary>
/// Keeps UI particles inside a scroll view: they play only while the object is between the two
/// corner transforms.
/// </summary>
public class ParticleBoundary : MonoBehaviour
{
    private Transform transformMin;
    private Transform transformMax;

    public void SetParticleBoundary(Transform transformMin, Transform transformMax)
    {
        this.transformMin = transformMin;
        this.transformMax = transformMax;
    }

    void LateUpdate()
    {
        // Until both corners are set, or once either is destroyed, the particles are left as they
        // are.
        if (transformMin == null || transformMax == null)
        {
            return;
        }
        Vector3 position = transform.position;
        // Compares only x and y, edges included. transformMin must be the lower-left corner, or no
        // position counts as inside.
        bool inside = position.x >= transformMin.position.x && position.x <= transformMax.position.x
            && position.y >= transformMin.position.y && position.y <= transformMax.position.y;
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            if (inside && !particles.isPlaying)
            {
                particles.Play();
            }
            else if (!inside && particles.isPlaying)
            {
                particles.Stop();
            }
        }
    }
}
