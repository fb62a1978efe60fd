/*
 * Drives the challenge HUD each frame by positioning the power-fill effect, draining the wave
 * timer bar and opening pause on Escape. It registers itself in Awake so the game manager can
 * reach it for life-slot updates. In Start it subscribes to onGameEnd to hide the pause button and
 * draws the initial life slots.
 */
using UnityEngine;
using UnityEngine.UI;

/// @ingroup ArcherMod
/// @class ChallengeUIController
/// @brief Manages UI Elements for the challenge mode
public class ChallengeUIController : MonoBehaviour
{
	// UI Elements
	public Image archerPowerFill;
    public Image waveTimerFill;

	/// <summary>
	/// This function defines the offset difference between the fill and the ui actual effect
	/// </summary>
    public float fillEffectOffset = 122f;
	public RectTransform archerPowerFillEffect;
	public GameObject pauseButton;

	public GameObject[] lifeSlot;

	// Manager Reference
	private ChallengeConfigurableSpawner challengeConfigurableSpawner;
	private TimeController timeController;
    private UILayersController uiLayersController;
    private ChallengeGameManager gameManager;

	/////////// Lifecycle
	void Awake()
	{
		StationInjector.the.SetObject(this);
	}

	// Use this for initialization
	void Start()
	{
		// The spawner may register later; the delegate stores it when it becomes available, and
		// until then the wave timer bar is left as is.
		StationInjector.the.TryOrDelegateInjection<ChallengeConfigurableSpawner>(SetConfigurableSpawner);
		timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		gameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
		gameManager.onGameEnd.AddCallback(DisablePauseButton);
		UpdateLifeSlots();

		uiLayersController.SetBaseLayer(gameObject);
	}

	private void SetConfigurableSpawner(object instance)
	{
		challengeConfigurableSpawner = (ChallengeConfigurableSpawner)instance;
	}

	// Update is called once per frame
	void Update()
	{
		UpdateBarFill();
		TryUpdateWaveDurationFill();
		TryPauseGame();

	}

	public void UpdateLifeSlots()
	{
		for (int i = 0 ; i < lifeSlot.Length; i++)
		{
			// Slot i shows when lives >= i + 1, so with 2 lives slots 0 and 1 are shown and the
			// rest hidden.
			lifeSlot[i].SetActive(gameManager.playerLives >= i + 1);
		}
	}

	private void UpdateBarFill()
	{
        // The effect's x is fill × width − offset, so a 0.5 fill on a 400-wide bar gives 0.5 × 400
        // − 122 = 78.
        archerPowerFillEffect.anchoredPosition = new Vector3(archerPowerFill.fillAmount * archerPowerFill.rectTransform.rect.width - fillEffectOffset, archerPowerFillEffect.localPosition.y);
    }

    private void TryUpdateWaveDurationFill()
	{
		if (challengeConfigurableSpawner != null && challengeConfigurableSpawner.waveConfiguration != null)
		{
			// The bar drains from 1 at wave start to 0 when the counter reaches duration, so 15 s
			// into a 60 s wave gives 0.75.
			waveTimerFill.fillAmount = 1 - (challengeConfigurableSpawner.waveSpawnCounter / challengeConfigurableSpawner.waveConfiguration.duration);
		}
	}

	private void TryPauseGame()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OpenPauseMenu();
		}
	}

	public void OpenPauseMenu()
	{
		// The game freezes only when no other layer is open, so Escape over a dialog does nothing
		// here.
		if (uiLayersController.onBaseLayer)
		{
			timeController.FreezeGame();
		}
	}

	private void DisablePauseButton()
	{
		pauseButton.SetActive(false);
	}

	private void OnDestroy()
	{
		if (gameManager != null)
		{
			gameManager.onGameEnd.RemoveCallback(DisablePauseButton);
		}
		StationInjector.the.RemoveObject<ChallengeUIController>();
	}
}
