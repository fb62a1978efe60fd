/*
 * Pulses this UI element's color toward colorTilt and back, looping forever, timeTilt seconds each
 * way.
 */
using UnityEngine;

public class ColorTiltSimpleAnimation : MonoBehaviour
{
	public float timeTilt = 1f;
	public Color colorTilt = new Color(1, 1, 1, 0);

	private RectTransform myTransform;

	private void Start()
	{
		myTransform = gameObject.GetComponent<RectTransform>();
		// Ignoring time scale keeps the pulse running even when Time.timeScale is zero.
		LeanTween.color(myTransform, colorTilt, timeTilt).setLoopPingPong().setIgnoreTimeScale(true);
	}

	private void Update() { }
}
