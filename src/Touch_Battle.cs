using UnityEngine;

/// <summary>
/// Touch control of the defence camera in the base.
/// </summary>
public class Touch_Battle : MonoBehaviour
{
    public Transform cameraTransform;
    public float edgePositionX = -8f;
    public float moveTime = 0.5f;

    void Awake()
    {
        StationInjector.the.SetObject<Touch_Battle>(this);
    }

    /// <summary>
    /// Slides the camera to the edge of the base, where the tavern stands.
    /// </summary>
    public void MoveCameraToEdge()
    {
        Vector3 position = cameraTransform.position;
        LeanTween.move(cameraTransform.gameObject, new Vector3(edgePositionX, position.y, position.z), moveTime).setIgnoreTimeScale(true);
    }

    void OnDestroy()
    {
        StationInjector.the.RemoveObject<Touch_Battle>();
    }
}
