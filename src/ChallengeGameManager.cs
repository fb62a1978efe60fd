/*
 * Tracks one challenge wave by counting expired units and remaining lives, and decides victory or
 * defeat whenever either count changes. Setting unitsExpired dispatches onUnitExpired and then
 * runs the end check. Setting playerLives refreshes the life slots, if the UI controller is
 * present, and then runs the same check. StartWave must set the wave's unit total before counting
 * begins, because victory means unitsExpired reaching waveTotalUnits. Once SetVictory or SetDefeat
 * sets waveFinished, later checks return early, so onGameEnd is dispatched at most once while the
 * flag stays set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// @ingroup ChallengeMod
/// @class ChallengeGameManager
/// @brief Manages the state of the challenge game.
public class ChallengeGameManager : MonoBehaviour
{
	///////////////////	    Events		/////////////////////////////////////

	public StationSignal onUnitExpired = new StationSignal();
	public StationSignal onGameEnd = new StationSignal();

	// Internals // States
	[HideInInspector]
	public bool waveFinished;

	// Internals // To check Victory
	[HideInInspector]
	public int waveTotalUnits;

	// Audio & SFX objects
	private AudioSource audioSource;
	public SoundPool victorySound;
	public SoundPool lossSound;

	// Units & Players expiration
	private int _unitsExpired;
	private int _playerLives;

    public static bool invertInput
    {
        // The default of 1 means input counts as inverted until the player stores a choice, and
        // each access reads PlayerPrefs again.
        get => PlayerPrefs.GetInt(INVERT_INPUT_KEY, 1) == 1;
        set => PlayerPrefs.SetInt(INVERT_INPUT_KEY, value ? 1 : 0);
    }

    public int unitsExpired
	{
		get { return _unitsExpired; }
		set
		{
			_unitsExpired = value;

			// Listeners run before the end check, so a handler that reads unitsExpired sees the
			// new count even on the update that ends the wave.
			onUnitExpired.Dispatch();
			CheckGameCondition();
		}

	}

	public int playerLives
	{
		get { return _playerLives; }
		set
		{

			// Clamping at zero means damage taken after the last life still leaves 0, which the
			// defeat branch (lives <= 0) catches.
			_playerLives = Mathf.Max(value, 0);
			// The UI controller is injected only in Start, so a change made before then skips the
			// slot refresh.
			if (challengeUIController != null)
			{
				challengeUIController.UpdateLifeSlots();
			}
			CheckGameCondition();
		}
	}

	private TavernController tavernController;
	private ChallengeUIController challengeUIController;
	private MusicController musicController;
	private StationEngine stationEngine;
	private StationEngineAds stationEngineAds;
	private StationEngineFirebase stationEngineFirebase;

	public const string INVERT_INPUT_KEY = "ChallengeInvertInput";

	///////////////////		Getters		/////////////////////////////////////
	private bool haveAllUnitsExpired
	{
        get
        {
			// With >= an overshoot still counts, and if StartWave never set a total,
			// waveTotalUnits is 0 and this is true for any non-negative count.
			return unitsExpired >= waveTotalUnits;
        }
    }


    /////////// Lifecycle
    void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		tavernController = StationInjector.the.InjectInstance<TavernController>();
		musicController = StationInjector.the.InjectInstance<MusicController>();
		stationEngine = StationInjector.the.InjectInstance<StationEngine>();
		stationEngineAds = StationInjector.the.InjectInstance<StationEngineAds>();
		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();

		_unitsExpired = 0;
		// Lives restart from the configured challenge value each time this object wakes.
		_playerLives = ConfigPrefsController.challengeLives;
		// Registered in Awake so that other components can inject it in their Start.
		StationInjector.the.SetObject(this);
	}

	void Start()
	{
		challengeUIController = StationInjector.the.InjectInstance<ChallengeUIController>();
		// The wave index is zero-based and the +1 makes the reported level one-based, so index 0
		// sends "firstPlayArcherLevel1".
		stationEngineFirebase.SendUniqueAnalitic("firstPlayArcherLevel" + (tavernController.challengeWaveIndex + 1), Mathf.NegativeInfinity);
		// Stores the current level under the rage-quit key; SetVictory and LoadMain set it back to
		// 0, so it stays nonzero if the scene is left without going through them.
		PlayerPrefs.SetInt("minigameRagequitKey", tavernController.challengeWaveIndex + 1);
    }

    /////////// Operations
    public void StartWave(int waveUnitCount)
	{
		// Writes the backing field directly, so no onUnitExpired or end check fires on the reset.
		_unitsExpired = 0;
		waveTotalUnits = waveUnitCount;
	}

	public void SetVictory()
	{
		stationEngineFirebase.SendCustomAnalitic("miniGameCompleted", new string[2] { "questNumber", "currentWave" }, new string[2] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
		UIManager.Instance.OpenCanvas(CanvasName.CanvasWin);
		// TryShowInterstitial ends by calling LoadMain, so the win screen shows for two seconds
		// before the game heads back to the base scene.
		LeanTween.delayedCall(2.0f, TryShowInterstitial);
		tavernController.hasWonDaily = 1;
		tavernController.challengesCompleted++;
		if (PlayerPrefsController.isSfx) audioSource.PlayOneShot(victorySound.GetRandomSound(), AudioPrefsController.volumeUI * AudioPrefsController.volumeMaster * victorySound.volumeModifier);
		PlayerPrefs.SetInt("minigameRagequitKey", 0);
		waveFinished = true;
		// Saving comes after hasWonDaily and challengesCompleted are updated, so the checkpoint
		// includes them.
		PlayerPrefsController.CheckpointSave();
	}

	/// <summary>
	/// Opens the lose screen and sets waveFinished without dispatching onGameEnd itself.
	/// </summary>
	public void SetDefeat()
	{
		UIManager.Instance.OpenCanvas(CanvasName.CanvasChallengeLose);
		stationEngineFirebase.SendCustomAnalitic("miniGameFail", new string[2] { "questNumber", "currentWave" }, new string[2] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });

		if (PlayerPrefsController.isSfx) audioSource.PlayOneShot(lossSound.GetRandomSound(), AudioPrefsController.volumeUI * AudioPrefsController.volumeMaster * lossSound.volumeModifier);
		waveFinished = true;
	}

	private void TryShowInterstitial()
	{
		// Interstitials are only considered for the Android ad model and non-VIP users; in every
		// case LoadMain runs afterwards.
		if (PlayerPrefsController.gameAdModel == AdModel.Android)
		{
			stationEngine.PostDebugInfo("SHOULD SHOW INTERSTITIAL");
			if (PlayerPrefs.GetInt("vipUser") == 0)
			{
				stationEngineAds.ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition.Map);
			}
			else
			{
				stationEngine.PostDebugInfo("NO INTERSTITIAL - USER IS VIP");
			}
		}
		LoadMain();
	}

	public void LoadMain()
	{
		PlayerPrefs.SetInt("minigameRagequitKey", 0);
		musicController.ChangeTrack(0, -1.0f);
		// If no StationEngine is registered, the challenge scene is reloaded through ResetScene
		// instead of loading the base scene.
		if (!StationInjector.the.HasInstance<StationEngine>())
		{
			ResetScene();
			return;
		}
		ParticleEffectManager.Instance.ClearEffectPool();
		SceneManager.LoadScene("BaseScene");
	}

	public void ResetScene()
	{
		// Sends both a restart event and a started event with the same one-based quest number
		// before reloading the challenge scene.
		stationEngineFirebase.SendCustomAnalitic("minigameRestart", new string[2] { "questNumber", "currentWave" }, new string[2] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
		stationEngineFirebase.SendCustomAnalitic("miniGameStarted", new string[2] { "questNumber", "currentWave" }, new string[2] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
		SceneManager.LoadScene("DailyMissionScene");
	}
	/////////////

	private void CheckGameCondition()
	{
		if (waveFinished)
		{
			return;
		}

		// This branch tests lives > 0 and the next one tests lives <= 0, so at most one of them
		// runs per check.
		if (_playerLives > 0 && haveAllUnitsExpired)
		{
			SetVictory();
		}

		if (_playerLives <= 0)
		{
			SetDefeat();
		}

		// Checked again because SetVictory or SetDefeat above may have just set the flag.
		if (waveFinished)
		{
			onGameEnd.Dispatch();
		}
	}

	private void OnDestroy()
	{
		// Pairs with the SetObject call in Awake.
		StationInjector.the.RemoveObject<ChallengeGameManager>();
	}
}
