using UnityEngine;

/// <summary>
/// Base of the engine's services; each one reports INITIALIZED once it can be used.
/// </summary>
public abstract class AbstractStationEngineComponent : MonoBehaviour
{
    public enum ComponentStatus { NOT_INITIALIZED, INITIALIZED }

    public ComponentStatus status = ComponentStatus.NOT_INITIALIZED;

    protected void SetInitialized()
    {
        status = ComponentStatus.INITIALIZED;
        Debug.Log(GetType().Name + " INITIALIZED");
    }
}
