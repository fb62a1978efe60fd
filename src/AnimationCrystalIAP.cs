/*
 * Drops a crystal image from above into a random resting spot, bouncing and spinning, then
 * destroys its game object.
 */
using UnityEngine;

public class AnimationCrystalIAP : MonoBehaviour 
{
    public RectTransform transformCrystal;
    public Vector2 maxDistanceCenter = new Vector2(250,200);

    private Vector2 targetPosition;
    private float targetRotation;
    private float maxDelay = 0.5f;
    private LeanTweenType tweenEaseSelected = LeanTweenType.easeOutBounce;
    private float maxRotation = 70f;
    private UnityEngine.UI.Image imageCrystal;

    private void Awake()
    {
        imageCrystal = transformCrystal.GetComponent<UnityEngine.UI.Image>();
        // With the default maxDistanceCenter of (250,200), x lands between -250 and 250 and y
        // between -200 and -180, so the crystals settle in a narrow lower band.
        targetPosition = new Vector2(Random.Range(-maxDistanceCenter.x, maxDistanceCenter.x), Random.Range(-maxDistanceCenter.y, 20 - maxDistanceCenter.y));
        targetRotation = Random.Range(-maxRotation, maxRotation);

        // Starts at the target x but at y 400, so the fall is purely vertical.
        transformCrystal.anchoredPosition = new Vector2(targetPosition.x, 400);
    }

	private void Start () 
    {
        AnimationStepFallDown();
	}

    private void AnimationStepFallDown()
    {
        // A random delay of up to 0.5 seconds staggers the crystals. Both tweens share that delay
        // and duration, so the spin ends with the fall, and only the move tween triggers the
        // destroy.
        float t_delay = Random.Range(0, maxDelay);
        float t_duration = 1.5f;
        LeanTween.move(transformCrystal, targetPosition, t_duration).setDelay(t_delay).setEase(tweenEaseSelected).setOnComplete(AnimationStepDissapear);
        LeanTween.rotateAroundLocal(transformCrystal, Vector3.forward, targetRotation, t_duration).setDelay(t_delay).setEase(tweenEaseSelected);
    }

    private void AnimationStepDissapear()
    {
        Destroy(gameObject);
    }

    private void AnimationStepDestroy()
    {

    }
}
