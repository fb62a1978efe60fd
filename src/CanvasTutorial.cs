using UnityEngine;

/// <summary>
/// The tutorial's full-screen canvas; it exists only while a tutorial step shows it.
/// </summary>
public class CanvasTutorial : MonoBehaviour
{
    public static CanvasTutorial instance;

    void Awake()
    {
        instance = this;
    }
}
