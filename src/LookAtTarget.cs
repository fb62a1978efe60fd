/*
 * Turns this object toward a target in the horizontal plane, each frame while rotation is switched
 * on, by slerping part of the way from its current rotation.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    [Tooltip("Rotate to target transform as this number of seconds.")]
    public float speed = 1;
    public Transform targetTransform;
    bool isRotating = false;
    public void RotateToTarget()
    {
        // The target's position is flattened to this object's height, so the look rotation only
        // yaws and never tilts up or down.
        var rotation = Quaternion.LookRotation(new Vector3(targetTransform.position.x,this.transform.position.y,targetTransform.position.z) - this.transform.position);

        // Smoothly rotate towards the target point.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * speed);     
    }
    void Update()
    {
        if(isRotating)
        {
            RotateToTarget();
        }
    }
}
