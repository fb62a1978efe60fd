/*
 * Drives the touch-and-hold tutorial overlay through three states. TOUCH turns off the archer's
 * power and autofire and loops a hand-and-circle animation. The archer's onBowStart moves the
 * tutorial to HOLD, which re-enables power, shows a bobbing power arrow and starts an unscaled
 * timer. After holdTextTime seconds in HOLD, the state becomes COMPLETED, which starts the dummy
 * tutorial and destroys this object, and OnDestroy then clears both archer flags and unsubscribes.
 * Every state change first pauses tweens on the hand, circle and arrow, so loops from the previous
 * state stop.
 */
using UnityEngine;
using UnityEngine.UI;

/// @ingroup ArcherMod
/// @class ChallengeTutorialTouch
/// @brief Tutorial Specific intructions for touching during gameplay
public class ChallengeTutorialTouch : MonoBehaviour
{
    public enum TutorialState
    {
        TOUCH,
        HOLD,
        COMPLETED
    }

    /// <summary>
    /// The inspector value is the starting state that Awake applies.
    /// </summary>
    public TutorialState state;

	public ChallengeArcherBehaviour challengeArcherBehaviour; // Assigned in Editor
	public ChallengeTutorialController challengeTutorialController; //Assigne in editor
	public float holdTextTime = 5f;

    private RectTransform transformHand;
    private RectTransform transformCircle;
    private RectTransform transformPowerArrow;

	Color colorOff = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	Color colorHandOn = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	Color colorCircleOn = new Color(1.0f, 1.0f, 0.0f, 1.0f);

    public Image imageHand;
    public Image imageCircle;
    public GameObject powerArrowHolder;
    public Image imagePowerArrow;

    private Vector3 handInitialPosition;
    private Vector3 handInitialScale;
    private Vector3 circleInitialScale;
    private Vector3 powerArrowInitialPosition;

	private float lastPositionY;

	private float holdCounter = 0;

    void Awake()
    {
        transformHand = imageHand.GetComponent<RectTransform>();
        transformCircle = imageCircle.GetComponent<RectTransform>();
        transformPowerArrow = imagePowerArrow.GetComponent<RectTransform>();

        // These are captured once so that each TOUCH cycle and HOLD can restore the original
        // layout.
        handInitialPosition = transformHand.anchoredPosition3D;
        handInitialScale = transformHand.localScale;
        circleInitialScale = transformCircle.localScale;
        powerArrowInitialPosition = transformPowerArrow.anchoredPosition3D;

        powerArrowHolder.gameObject.SetActive(false);
        SetTutorialState(state);

        // Any bow start, in any state, switches to HOLD; holdCounter keeps accumulating across
        // repeated switches.
        challengeArcherBehaviour.onBowStart.AddCallback(SetTutorialHold);;
    }

    private void ClearTweens()
    {
        LeanTween.pause(transformHand.gameObject);
        LeanTween.pause(transformCircle.gameObject);
        LeanTween.pause(transformPowerArrow.gameObject);
    }

    private void SetTutorialHold()
    {
        SetTutorialState(TutorialState.HOLD);
    }

    private void SetTutorialState(TutorialState tutorialState)
    {
        ClearTweens();
        state = tutorialState;

        switch (state)
        {
            //Touch tuto
            case TutorialState.TOUCH:
                challengeArcherBehaviour.tutorialPowerOff = true;
                // Autofire stays off through HOLD as well and is turned back on only in OnDestroy.
                challengeArcherBehaviour.tutorialAutofireOff = true;
                TouchStepFirst();
                break;

            //Hold tuto
            case TutorialState.HOLD:
                challengeArcherBehaviour.tutorialPowerOff = false;
                HoldFirstStep();
                break;

            //Tuto end
            case TutorialState.COMPLETED:
                CompleteTouchTutorial();
                break;
        }
    }

    private void CompleteTouchTutorial()
    {
        challengeTutorialController.StartDummyTutorial();
        Destroy(gameObject);
    }

    private void Update()
    {
        if (state == TutorialState.HOLD)
        {
            // Unscaled time keeps the hold timer running while the game is frozen or slowed.
            holdCounter += Time.unscaledDeltaTime;
            if (holdCounter > holdTextTime)
            {
                SetTutorialState(TutorialState.COMPLETED);
            }
        }


    }

    /////////////// Animation TOUCH

    //* Hand tween, restart animations
    private void TouchStepFirst()
    {
        imageHand.color = colorOff;
        imageCircle.color = colorOff;
        transformHand.anchoredPosition3D = handInitialPosition;
        // The hand starts 20% larger and TouchStepThird shrinks it back to its initial scale,
        // which gives a press motion.
        transformHand.localScale = handInitialScale * 1.2f;
        transformCircle.localScale = circleInitialScale;

        powerArrowHolder.gameObject.SetActive(false);

        // One cycle fades the hand in (0.4 s), shrinks it (0.5 s), then expands the circle (0.75
        // s), whose completion calls TouchStepFirst again; this repeats until the state changes.
        TouchStepSecond();
    }

    //* Hand tween in
    private void TouchStepSecond()
    {
        LeanTween.color(transformHand, colorHandOn, 0.4f).setOnComplete(TouchStepThird).setIgnoreTimeScale(true);
    }

    //* Hand tween down
    private void TouchStepThird()
    {
        LeanTween.scale(transformHand,handInitialScale,0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(TouchStepFourth).setIgnoreTimeScale(true);
    }

    //* Circle expands as Hand disappears
    private void TouchStepFourth()
    {
        float circleSpeed = 0.75f;

        // The circle scales to an absolute 1 regardless of circleInitialScale, and its color
        // ping-pongs once over half that time, so it flashes yellow and fades out within the 0.75
        // s.
        LeanTween.scale(transformCircle, new Vector3(1.0f, 1.0f, 1.0f), circleSpeed).setEase(LeanTweenType.easeInOutSine).setOnComplete(TouchStepFirst).setIgnoreTimeScale(true);
        LeanTween.color(transformCircle, colorCircleOn, circleSpeed * 0.5f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(1).setIgnoreTimeScale(true);
    }

    /////////// Animation HOLD

    private void HoldFirstStep()
    {
        transformPowerArrow.anchoredPosition3D = powerArrowInitialPosition;
        powerArrowHolder.gameObject.SetActive(true);
        imageHand.color = colorOff;
        imageCircle.color = colorOff;
        transformHand.localScale = handInitialScale;

        // The arrow moves 10 units down and back repeatedly until its tweens are paused.
        LeanTween.move(transformPowerArrow, transformPowerArrow.anchoredPosition + new Vector2(0, -10), 0.4f).setLoopPingPong().setIgnoreTimeScale(true);
    }


	private void OnDestroy()
	{
		// Restores archer power and autofire however the object is destroyed.
		challengeArcherBehaviour.tutorialPowerOff = false;
		challengeArcherBehaviour.tutorialAutofireOff = false;

        challengeArcherBehaviour.onBowStart.RemoveCallback(SetTutorialHold);
    }

}
