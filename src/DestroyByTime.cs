/*
 * Destroys its GameObject once destroyTime seconds of scaled frame time have accumulated.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float destroyTime = 1f;
    float counter;

    void Update()
    {
        counter += Time.deltaTime;
        if( counter >= destroyTime )
        {
            Destroy( gameObject );
        }
    }
}
