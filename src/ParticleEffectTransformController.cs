/*
 * A component holding an inspector-set array of GameObject points, with no behaviour.
 */
using UnityEngine;

public class ParticleEffectTransformController : MonoBehaviour
{
    public GameObject[] Points;
}
