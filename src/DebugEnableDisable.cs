/*
 * Toggles a target object's active state when the configured number of fingers is held still on
 * the screen for longer than showPressTime, and keeps itself alive across scene loads. After a
 * toggle, the gesture must be started again by a new touch before it can toggle once more.
 */
using UnityEngine;

public class DebugEnableDisable : MonoBehaviour
{
    public int gestureTouchCount = 2;
    public float showPressTime = .5f;
    public GameObject target;
    public KeyCode desktopKey;

    private bool gestureStarted;
    private float gestureLength;

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if(isGestureDone())
        {
            target.SetActive(!target.activeSelf);
        }
    }

    /// <summary>
    /// With the defaults, two fingers whose last touch has just begun, then held with the first
    /// finger stationary for over 0.5 seconds, return true once. Lifting a finger or changing the
    /// finger count resets both the timer and the start flag.
    /// </summary>
    private bool isGestureDone()
    {
        bool isDone = false;
        
        if(Input.touchCount != gestureTouchCount)
        {
            gestureLength = 0.0f;
            gestureStarted = false;
        }
        else if(Input.touchCount == gestureTouchCount)
        {
            if(Input.GetTouch(gestureTouchCount - 1).phase == TouchPhase.Began)
            {
                gestureStarted = true;
            }

            if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                gestureLength = 0.0f;
            }
            else if(Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                gestureLength += Time.unscaledDeltaTime;
            }
        }

        isDone = gestureStarted && gestureLength > showPressTime;
        if(gestureStarted && isDone)
        {
            gestureStarted = false;
        }

        return isDone;
    }
}
