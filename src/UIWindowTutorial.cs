using UnityEngine;

/// <summary>
/// A tutorial window; it exists only while a tutorial step shows it.
/// </summary>
public class UIWindowTutorial : MonoBehaviour
{
    public static UIWindowTutorial instance;

    void Awake()
    {
        instance = this;
    }
}
