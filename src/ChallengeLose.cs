/*
 * Shows the defeat screen by fading its background, skull, bow and text from transparent to opaque
 * white. It then offers two buttons, one to return to the base scene and one to restart the
 * challenge. Both buttons close the top UI layer before handing off to the game manager's LoadMain
 * or ResetScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeLose : MonoBehaviour
{
	public Image imageBackground;
	public Image imageSkull;
	public Image imageBow;
	public Text textDefeat;

	public LeanTweenType leantweenAppearAnimation = LeanTweenType.easeInOutSine;
	public float animationAppearTime = 0.5f;
	public float animationDelayTime = 0.5f;

	public LeanTweenType leantweenDessappearAnimation = LeanTweenType.easeInOutSine;
	public float animationDessappearTime = 0.5f;

	private ChallengeGameManager challengeGameManager;
	private UILayersController uiLayersController;

	Color colorOff = new Color(0, 0, 0, 0);
	Color colorOn = new Color(1, 1, 1, 1);

	private void Awake()
	{
		// Set Color off
		imageBackground.color = colorOff;
		imageSkull.color = colorOff;
		imageBow.color = colorOff;
		textDefeat.color = colorOff;

		// Animation
		AnimationStepA();
	}

	private void Start()
	{
		challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
	}

	private void AnimationStepA()
	{
		// The fade ignores time scale, so it still plays while the game is frozen.
		LeanTween.value(gameObject, colorOff, colorOn, animationAppearTime).setOnUpdate((val) =>
		{
			imageBackground.color = val;
			imageSkull.color = val;
			imageBow.color = val;
			textDefeat.color = val;
		}).setEase(leantweenAppearAnimation)
		.setIgnoreTimeScale(true);
	}

	///////////// Operations
	public void LoadMain()
	{
		// The layer is closed first so the lose screen is gone before the scene change starts.
		uiLayersController.CloseLastLayer(false, CanvasName.None, true);
		challengeGameManager.LoadMain();
	}

	public void ResetChallenge()
	{
		uiLayersController.CloseLastLayer(false, CanvasName.None, true);
		challengeGameManager.ResetScene();
	}
}
