using UnityEngine;

public class AdCamera : MonoBehaviour {

	public SimpleTouchPad touchPad;

	public float rotationSpeed	=	10f;

	public float speed	=	10f;

	private float currentTranslation;

	public GameObject target;

	private Vector3 point;

	void Start () {
	
		point = target.transform.position;

		transform.LookAt (point);

	}

	void FixedUpdate () 
	{
		Vector2 direction	=	touchPad.GetDirection();

		float axisY	=	direction.y * speed;

		// Rotation happens only when the input changes, so holding steady input stops the orbit;
		// each change turns a fixed 5 degrees the way the input points, and none when it is released.
		if (currentTranslation != axisY)
		{
			currentTranslation = axisY;

			transform.RotateAround(point, new Vector3(0.0f, 1.0f, 0.0f), 5f * (direction.y > 0 ? 1 : direction.y < 0 ? -1 : 0));
		}
	}
}
