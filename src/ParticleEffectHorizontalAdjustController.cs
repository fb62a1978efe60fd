/*
 * Pins the object's height to HorizontalValue each frame, snapping back only when y drifts further
 * than errorValue away, leaving x and z unchanged.
 */
using UnityEngine;

public class ParticleEffectHorizontalAdjustController : MonoBehaviour
{
    public float HorizontalValue;
    public float errorValue = 0.05f;

    bool adjusted;

    void Update()
    {
        if (Mathf.Abs(transform.position.y - HorizontalValue) > errorValue)   
        {
            transform.position = new Vector3(transform.position.x, HorizontalValue, transform.position.z);
        }

    }
}
