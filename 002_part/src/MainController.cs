using UnityEngine;

/// <summary>
/// The base scene's game controller.
/// </summary>
public class MainController : MonoBehaviour
{
    public static WorldScreen worldScreen = WorldScreen.Default;
}
