/*
 * Pans an orthographic camera with a one-finger drag and zooms it with a two-finger pinch. After
 * that, every frame it shifts the camera so that the visible area stays between the minPosition
 * and maxPosition markers. All of this is skipped while the tutorial canvas is open or
 * mapCanNotTransform holds. The camera position lives in a static field so it survives this
 * component: Awake restores it, SaveCameraPosition stores it and ResetCameraPosition returns it to
 * a fixed start. The component registers with StationInjector in Awake and removes itself in
 * OnDestroy.
 */
using DG.Tweening;
using UnityEngine;

public class Touch_Map : MonoBehaviour
{
	/// <summary>
	/// Static, so the value outlives any single Touch_Map; Awake applies it to the camera.
	/// </summary>
	public static Vector3 LastPositionCamera;

	private static Vector3 InitialCameraPosition = new Vector3(10f, 1f, -100f);

	public Transform minPosition;

	public Transform maxPosition;

	public float moveDeltas = 20f;

	public float moveSpeedMin;

	public float moveSpeedMax;

	public float zoomSpeed;

	public float zoomSpeedMouse;

	public float zoomMin;

	public float zoomMax;

	private int touchIndex;

	private float touchAccumulatedMovement;

	private float startX;

	private float startY;

	public Transform cameraTransform;

	public Camera myCamera;

	private UILayersController uiLayersController;

	private Transform transformMin;

	private Transform transformMax;

	/// <summary>
	/// The map is locked while a UI layer above index 0 is showing or an UIUnlockCharacter instance
	/// exists.
	/// </summary>
	private bool mapCanNotTransform => (uiLayersController != null && uiLayersController.currentLayerIndex > 0) || UIUnlockCharacter.Instance != null;

	public static void ResetCameraPosition()
	{
		LastPositionCamera = InitialCameraPosition;
	}

	public void SaveCameraPosition()
	{
		LastPositionCamera = cameraTransform.position;
	}

	private void Awake()
	{
		cameraTransform.position = LastPositionCamera;
		StationInjector.the.SetObject<Touch_Map>(this);
	}

	private void Start()
	{
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
	}

	private void Update()
	{
		// Returning here also skips the bounds clamp at the end of the method.
		if (UIManager.Instance.tutorialCanvasOpened || mapCanNotTransform)
		{
			return;
		}
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startX = touch.position.x;
				startY = touch.position.y;
				touchIndex = touch.fingerId;
				touchAccumulatedMovement = 0f;
				break;
			case TouchPhase.Moved:
			{
				// Moves from a finger not recorded at Began are ignored. After a pinch, touchIndex
				// is -1, so a finger that stays down does not pan until a new touch begins.
				if (touchIndex != touch.fingerId)
				{
					break;
				}
				Debug.Log("move");
				float moveX = 0f;
				float moveY = 0f;
				// Lerp clamps t to 0..1. At size zoomMax, t is 0 and the speed is moveSpeedMax; at
				// zoomMin it is moveSpeedMin. For example, with zooms 5..15 and size 10, t is 0.5,
				// giving the midpoint speed.
				float moveSpeed = Mathf.Lerp(moveSpeedMax, moveSpeedMin, (zoomMax - myCamera.orthographicSize) / (zoomMax - zoomMin));
				// Dragging left moves the camera right, so the map follows the finger. The step is
				// the drag as a fraction of screen size: 108 px on a 1080 px wide screen gives
				// 0.1, which is then scaled by speed and deltaTime.
				if (startX > touch.position.x)
				{
					moveX = (startX - touch.position.x) / (float)Screen.width;
					cameraTransform.localPosition += new Vector3(1f, 0f, 0f) * moveX * moveSpeed * Time.deltaTime;
				}
				else if (startX < touch.position.x)
				{
					moveX = (touch.position.x - startX) / (float)Screen.width;
					cameraTransform.localPosition -= new Vector3(1f, 0f, 0f) * moveX * moveSpeed * Time.deltaTime;
				}
				if (startY > touch.position.y)
				{
					moveY = (startY - touch.position.y) / (float)Screen.height;
					cameraTransform.localPosition += new Vector3(0f, 1f, 0f) * moveY * moveSpeed * Time.deltaTime;
				}
				else if (startY < touch.position.y)
				{
					moveY = (touch.position.y - startY) / (float)Screen.height;
					cameraTransform.localPosition -= new Vector3(0f, 1f, 0f) * moveY * moveSpeed * Time.deltaTime;
				}
				// The start point is reset every frame, so each step uses only this frame's
				// movement, not the total since Began.
				startX = touch.position.x;
				startY = touch.position.y;
				touchAccumulatedMovement += moveX + moveY;
				break;
			}
			// Clearing the finger id makes later Moved events from this touch ignored.
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				touchIndex = -1;
				startX = 0f;
				startY = 0f;
				touchAccumulatedMovement = 0f;
				break;
			}
		}
		if (Input.touchCount == 2)
		{
			startX = 0f;
			startY = 0f;
			touchIndex = -1;
			Touch firstTouch = Input.GetTouch(0);
			Touch secondTouch = Input.GetTouch(1);
			Vector2 firstPrevious = firstTouch.position - firstTouch.deltaPosition;
			Vector2 secondPrevious = secondTouch.position - secondTouch.deltaPosition;
			float previousDistance = (firstPrevious - secondPrevious).magnitude;
			float currentDistance = (firstTouch.position - secondTouch.position).magnitude;
			// A positive delta means the fingers moved closer. That enlarges orthographicSize,
			// which zooms out. Each frame changes the size by the fixed zoomSpeed*deltaTime,
			// whatever the pinch size, and the two checks below clamp the result.
			float pinchDelta = previousDistance - currentDistance;
			if (myCamera.orthographicSize < zoomMax && pinchDelta > 0f)
			{
				myCamera.orthographicSize += zoomSpeed * Time.deltaTime;
			}
			if (myCamera.orthographicSize > zoomMin && pinchDelta < 0f)
			{
				myCamera.orthographicSize -= zoomSpeed * Time.deltaTime;
			}
			if (myCamera.orthographicSize > zoomMax)
			{
				myCamera.orthographicSize = zoomMax;
			}
			if (myCamera.orthographicSize < zoomMin)
			{
				myCamera.orthographicSize = zoomMin;
			}
		}
		// These are the world-space corners of the current view, used to push the camera back
		// inside the markers.
		Vector3 bottomLeft = myCamera.ScreenToWorldPoint(new Vector3(0f, 0f, myCamera.nearClipPlane));
		Vector3 topRight = myCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, myCamera.nearClipPlane));
		float minX = minPosition.localPosition.x;
		float maxX = maxPosition.localPosition.x;
		float maxY = maxPosition.localPosition.y;
		float minY = minPosition.localPosition.y;
		// If the left edge is past minX, the camera moves right by the gap: minX 0 and
		// bottomLeft.x -2 give an offset of +2. Because of else-if, only one side per axis is
		// corrected each frame.
		if (bottomLeft.x < minX)
		{
			float offset = minX - bottomLeft.x;
			cameraTransform.localPosition = new Vector3(cameraTransform.position.x + offset, cameraTransform.position.y, cameraTransform.position.z);
		}
		else if (topRight.x > maxX)
		{
			float offset = maxX - topRight.x;
			cameraTransform.localPosition = new Vector3(cameraTransform.position.x + offset, cameraTransform.position.y, cameraTransform.position.z);
		}
		if (topRight.y > maxY)
		{
			float offset = maxY - topRight.y;
			cameraTransform.localPosition = new Vector3(cameraTransform.position.x, cameraTransform.position.y + offset, cameraTransform.position.z);
		}
		else if (bottomLeft.y < minY)
		{
			float offset = minY - bottomLeft.y;
			cameraTransform.localPosition = new Vector3(cameraTransform.position.x, cameraTransform.position.y + offset, cameraTransform.position.z);
		}
	}

	private void OnDestroy()
	{
		StationInjector.the.RemoveObject<Touch_Map>(false);
	}
}
