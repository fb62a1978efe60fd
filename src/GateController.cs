using UnityEngine;

/// <summary>
/// The city gate of the base: after a lost wave it stands again with the wall's full life.
/// </summary>
public class GateController : MonoBehaviour
{
    public static GateController instance;

    void Awake()
    {
        instance = this;
    }

    public void RestartGate()
    {
        StationInjector.the.InjectInstance<MainController>().SetWallLife();
        Debug.Log("Gate restarted");
    }
}
