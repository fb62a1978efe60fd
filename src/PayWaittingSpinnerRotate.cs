/*
 * Turns a spinner around in Segments equal steps, advancing one step about every 0.1 seconds of
 * wall-clock time.
 */
using UnityEngine;

public class PayWaittingSpinnerRotate : MonoBehaviour
{

    int interval;

    int rotation;

    System.DateTime nextFrame;
    public int Segments = 12;

    void Start()
    {
        // With the default 12 segments each step is 30 degrees; integer division truncates counts
        // that don't divide 360, and a Segments of 0 throws.
        interval = 360 / Segments;
    }

    void Update()
    {
        if (System.DateTime.Now >= nextFrame)
        {
            nextFrame = System.DateTime.Now.AddSeconds(0.1);
            rotation = (rotation + 1) % Segments;
            transform.localRotation = Quaternion.AngleAxis(rotation * interval, Vector3.back);
        }
    }
}
