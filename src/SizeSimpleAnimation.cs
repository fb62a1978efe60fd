/*
 * Pulses the object's scale to 0.85 and back, 0.4 seconds each way, forever.
 */
using UnityEngine;

public class SizeSimpleAnimation : MonoBehaviour
{
	private void Awake()
	{
		LeanTween.scale(base.gameObject, new Vector3(0.85f, 0.85f, 0.85f), 0.4f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
	}

	private void Update()
	{
	}
}
