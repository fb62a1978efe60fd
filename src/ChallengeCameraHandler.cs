/*
 * Sets the camera field of view once at start, interpolated from the screen aspect ratio.
 */
using UnityEngine;

public class ChallengeCameraHandler : MonoBehaviour
{
    private Camera camera;
    public float fov18_9 = 10;
    public float fov4_3 = 7;

    private const float ratio43 = 4 / 3f;
    private const float ratio189 = 18 / 9f;

    // Start is called before the first frame update
    void Start()
    {
        camera = GetComponent<Camera>();

        SetCameraFOV();
    }

    private void SetCameraFOV()
    {
        float cameraRatio = camera.aspect;

        float range = ratio189 - ratio43;

        // scale is 0 at 4:3 and 1 at 2:1, and Mathf.Lerp clamps it. With the defaults, 16:9 gives
        // scale 0.67 and a field of view of 8, while 4:3 gets fov18_9 and 2:1 gets fov4_3.
        float scale = (cameraRatio - ratio43) / range;

        camera.fieldOfView = Mathf.Lerp(fov18_9, fov4_3, scale);
    }

    void Update()
    {
    }
}
