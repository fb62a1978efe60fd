// Stand-in for SimpleTouchPad, the touch pad script of Unity's mobile sample projects: a finger
// dragged on the screen gives the direction from where it went down, read from the Input touches.
using UnityEngine;

public class SimpleTouchPad : MonoBehaviour
{
    private Vector2 origin;
    private Vector2 direction;
    private int fingerId = -1;

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began && fingerId < 0)
            {
                fingerId = touch.fingerId;
                origin = touch.position;
                direction = Vector2.zero;
            }
            else if (touch.fingerId == fingerId && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
            {
                Vector2 delta = touch.position - origin;
                direction = delta.magnitude > 0f ? delta / delta.magnitude : Vector2.zero;
            }
            else if (touch.fingerId == fingerId)
            {
                fingerId = -1;
                direction = Vector2.zero;
            }
        }
    }

    public Vector2 GetDirection()
    {
        return direction;
    }
}
