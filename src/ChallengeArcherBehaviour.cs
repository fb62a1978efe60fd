/*
 * Drives the challenge-mode archer from the first touch each frame. The touch's screen height sets
 * the bow angle, holding it charges arrowPower, and lifting it fires an arrow whose velocity is
 * the aimed direction scaled by that power. Update runs its steps in a fixed order, and only while
 * the game runs and the wave is unfinished, so aim, power and velocity are fresh before
 * CheckArrowFiring uses them. A hand-scrubbed reload animation blocks firing until it ends, and a
 * shot attempted during it is queued. The same state feeds the power bar, its shake, the
 * trajectory preview and the two signals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeArcherBehaviour : MonoBehaviour
{
	[Header("Firing angle")]
	private float _archerAngle;

	/// <summary>
	/// Bow rotation limits in degrees. archerAngle is clamped to this range, and its midpoint is
	/// the aim for a touch at mid-screen.
	/// </summary>
	public float minRotationZ = -40;
	public float maxRotationZ = 15;
	/// <summary>
	/// Added after negating archerAngle to get the launch direction, measured from straight up
	/// toward +x.
	/// </summary>
	public float angleOffset = 70;

	[Header("Arrow")]
	public float arrowFireSpeed = 10;
	public float arrowGravity = 9.81f;
	public float arrowPowerMultiplier = 1;
	/// <summary>
	/// Floor that power jumps to on the first charging frame; the preview line also needs power
	/// above it.
	/// </summary>
	public float arrowMinPower = 0.1f;
	public float arrowMinDamage = 0.3f;
	public float arrowZOffset;
	private Vector2 arrowVelocity;
	
	public Transform arrowSpawnPosition;
	public GameObject arrowPrefab;
	public GameObject arrowHolder;
	public GameObject torsoObject;

	private float arrowPower;

	[Header("Arrow Trayectory")]
	public LineRenderer trayectoryLineRenderer;
	public int trayectoryPoints = 10;
	public float trayectoryTimeDelta = 0.1f;

	public Transform arrowTrayectoryCutoff;
	public Material lineMaterial;

	[Header("UI")]
	public Image arrowPowerImage;
	public RectTransform powerBarTransform;
	public float powerBarShakeItensityMultiplier = 3;

	[Header("Animations")]
	public Animator archerTorsoAnimator;
	public AnimationClip archerReloadAnimation;
	public float bowLoadMultiplier = 1;
	public float arrowReloadMultiplier = 1;

	/// <summary>
	/// Set when a release happens while the arrow cannot fire. CheckArrowFiring retries it each
	/// frame, and a new touch clears it.
	/// </summary>
	private bool arrowShotQueued;

	private float normalizedAnimationTime;

	/// <summary>
	/// Starts true, so the first arrow waits for one full reload.
	/// </summary>
	private bool reloading = true;
	/// <summary>
	/// Seconds spent at full power. It scales the aim and bar shake and triggers auto-fire.
	/// </summary>
	private float arrowHoldCounter;
	private float arrowHoldNoiseOffset;

	[Header("SFX")]
	public SoundPool sfxBowReload;
	public SoundPool sfxBowFireStart;
	private bool arrowLoadSFXFlag;

	private AudioSource audioSource;

    [Header("Input")]
    public float startingAngle = 15;
    public float inputSensibility = 1;
    public float arrowHoldMaxTime = 5;
    public float arrowHoldShakeIntensity = 4;

    [HideInInspector]
	public bool tutorialAutofireOff;
	private bool arrowFiredLastInputDown;
	[HideInInspector]
	public bool tutorialPowerOff;
	public bool arrowFullPower
	{
		get
		{
			return arrowPower >= 1;
		}
	}

	private bool arrowNotched
	{
		get
		{
			return !reloading;
		}
	}

	/// <summary>
	/// The setter clamps every assignment, including the noise added after the touch-based angle.
	/// </summary>
	private float archerAngle
	{
		get
		{
			return _archerAngle;
		}
		set
		{
			_archerAngle = Mathf.Clamp(value, minRotationZ, maxRotationZ);
		}
	}

	private float rotationMagnitude
	{
		get
		{
			return maxRotationZ - minRotationZ;
		}
	}

	private TimeController timeController;
	private ChallengeGameManager challengeGameManager;

    private void Start()
	{
		audioSource = GetComponent<AudioSource>();
		timeController = StationInjector.the.InjectInstance<TimeController>();
		challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
	}

    private void Update()
	{
		if (timeController.gameRunning == true && challengeGameManager.waveFinished == false)
		{
			CancelArrowQueue();

			RotateArcher();

			TryShakePowerBar();

			// Power is only charged once the reload animation has finished.
			if (reloading == false)
			{
				SetArrowPower();
			}

			SetArcherTorsoFrame();

			RefreshArcherUI();

			CalculateArrowVelocity();

			CalculatePointsTrayectory();
			SetLineMaterialColor();

			CheckArrowFiring();
		}
	}

	/// <summary>
	/// A new touch starts a fresh input: it drops any queued shot and lifts the charging block left
	/// by the last fired arrow.
	/// </summary>
	private void CancelArrowQueue()
	{
		if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began )
		{
			arrowShotQueued = false;
			arrowFiredLastInputDown = false;
		}
	}

	/// <summary>
	/// Perlin noise is shifted to about ±0.5 per axis and scaled by hold time. With intensity 4,
	/// multiplier 3 and 1 s held, the bar moves up to about ±6 units. At zero hold time it rests at
	/// the origin.
	/// </summary>
	private void TryShakePowerBar()
	{
		powerBarTransform.anchoredPosition =
			new Vector2(
				Mathf.PerlinNoise(arrowHoldCounter * 10f, arrowHoldNoiseOffset) - 0.5f,
				Mathf.PerlinNoise(arrowHoldNoiseOffset, arrowHoldCounter * 10f) - 0.5f) *
				arrowHoldShakeIntensity * arrowHoldCounter * powerBarShakeItensityMultiplier;
	}

	private void RotateArcher()
	{
		InputRotateScreenRelative();

		torsoObject.transform.rotation = Quaternion.Euler(0, 0, archerAngle);
	}

	private void InputRotateScreenRelative()
	{
		if( Input.touchCount > 0 )
		{
			RotateArcherScreenRelative( Input.touches[0].position );
		}
	}

	/// <summary>
	/// Screen height maps to −1..1 from bottom to top, flipped when invertInput is set, and then to
	/// an angle around the range's midpoint. With −40..15 and sensibility 1, half is 27.5 and the
	/// midpoint −12.5, so the top gives 15, mid-screen −12.5 and the bottom −40. Sensibility above
	/// 1 hits the clamped limits before the screen edges.
	/// </summary>
	private void RotateArcherScreenRelative( Vector3 inputPosition )
	{
		float inputMagnitude = ( ! ChallengeGameManager.invertInput ? inputPosition.y : Camera.main.pixelHeight - inputPosition.y )
			/ Camera.main.pixelHeight * 2 - 1;

		float half = rotationMagnitude * 0.5f;

		archerAngle = inputMagnitude * inputSensibility * half + ( maxRotationZ - half );
		archerAngle += (Mathf.PerlinNoise(arrowHoldCounter * 10f, arrowHoldNoiseOffset) - 0.5f) * arrowHoldShakeIntensity * arrowHoldCounter;
	}

	/// <summary>
	/// The start sound and onBowStart happen once per arrow, guarded by arrowLoadSFXFlag until
	/// FireArrow clears it.
	/// </summary>
	private void SetArrowPower()
	{
		SetArrowPowerLoadStrength();

		if (arrowPower > 0 && !arrowLoadSFXFlag)
		{
			onBowStart.Dispatch();
			if(PlayerPrefsController.isSfx)
			{
				sfxBowFireStart.PlayRandomSound
				(
					sound: audioSource,
					baseVolume: AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster
				);
			}
			arrowLoadSFXFlag = true;
		}

		// Capping at 0.01 keeps power below the default arrowMinPower of 0.1. The preview stays
		// hidden, and full power with its hold and auto-fire is never reached.
		if (tutorialPowerOff)
		{
			arrowPower = Mathf.Min(arrowPower, 0.01f);
		}

		if (!arrowFullPower)
		{
			return;
		}

		//Max hold power 
		if (arrowHoldCounter == 0)
		{
			//start to play audio at first time;
			if(PlayerPrefsController.isSfx)
			{
				sfxBowReload.PlayRandomSound
				(
					sound: audioSource,
					baseVolume: AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster
				);
			}
			
			// A new noise offset for each hold makes every shake pattern differ.
			arrowHoldNoiseOffset = Random.Range(0f, 100f);
		}

		arrowHoldCounter += Time.deltaTime;

		// The threshold is rerolled each frame between 75% and 100% of arrowHoldMaxTime. With 5 s,
		// auto-fire can happen from 3.75 s, unless the tutorial has turned it off.
		if (!tutorialAutofireOff && arrowHoldCounter >= arrowHoldMaxTime - Random.Range(0f, arrowHoldMaxTime * 0.25f))
		{
			FireArrow(true);
		}
	}

	/// <summary>
	/// With multiplier 1, power climbs from the 0.1 floor to 1 in about 0.9 s of holding.
	/// </summary>
	private void SetArrowPowerLoadStrength()
	{
		if (Input.touchCount > 0)
		{
			if( Input.touches[0].phase == TouchPhase.Began )
			{
				arrowFiredLastInputDown = false;
				arrowPower = 0;
			}
			// A touch that has already fired (held past an auto-fire) draws no second arrow.
			if (arrowFiredLastInputDown)
			{
				return;
			}
			arrowPower =
				Mathf.Clamp(
					arrowPower + Time.deltaTime * arrowPowerMultiplier,
					arrowMinPower,
					1
				);
		}
	}

	/// <summary>
	/// The clip is scrubbed by hand: normalized time grows by deltaTime × arrowReloadMultiplier, so
	/// with 1 the reload takes one second whatever the clip's length. Reaching 1 notches the arrow.
	/// </summary>
	private void SetArcherTorsoFrame()
	{
		if (reloading)
		{
			normalizedAnimationTime = GetAnimationTime(archerReloadAnimation, arrowReloadMultiplier);

			archerTorsoAnimator.Play(archerReloadAnimation.name, 0, normalizedAnimationTime);

			if (normalizedAnimationTime >= 1)
			{
				reloading = false;
				normalizedAnimationTime = 0;
			}
		}
	}

	private float GetAnimationTime( AnimationClip clip, float multiplier)
	{
		return Mathf.Min(normalizedAnimationTime + Time.deltaTime * multiplier, 1);
	}

	private void RefreshArcherUI()
	{
		arrowPowerImage.fillAmount = arrowPower / 1;
	}

	/// <summary>
	/// With angleOffset 70 and archerAngle 0 the angle is 70°, giving the direction ≈ (0.94, 0.34).
	/// archerAngle 15 gives 55°, ≈ (0.82, 0.57), a steeper shot. The vector's length is
	/// arrowFireSpeed, and power scales it at firing.
	/// </summary>
	private void CalculateArrowVelocity()
	{
		float angle = Mathf.Deg2Rad * (-archerAngle + angleOffset);

		arrowVelocity = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * arrowFireSpeed;

		Debug.DrawLine(arrowSpawnPosition.position, arrowSpawnPosition.position + new Vector3(arrowVelocity.x, arrowVelocity.y, 0));

	}

	/// <summary>
	/// Points are the arrow's offsets from the spawn point at trayectoryTimeDelta steps, so 10
	/// points cover 0.9 s by default. A point below arrowTrayectoryCutoff repeats the previous
	/// point, so the line ends there.
	/// </summary>
	private void CalculatePointsTrayectory()
	{
		bool trayectoryActive = arrowNotched && arrowPower > arrowMinPower;

		if (trayectoryLineRenderer.gameObject.activeSelf != trayectoryActive )
		{
			trayectoryLineRenderer.gameObject.SetActive(trayectoryActive);
		}

		trayectoryLineRenderer.transform.position = arrowSpawnPosition.transform.position;

		Vector3[] positions = new Vector3[trayectoryPoints];

		float power = arrowPower;

		positions[0] = new Vector3(0, 0, 0);

		for (int i = 1; i < positions.Length; ++i)
		{
			Vector2 pos = CalculateArrowPosition(arrowVelocity * power, arrowGravity, trayectoryTimeDelta * i);

			if (arrowSpawnPosition.position.y + pos.y > arrowTrayectoryCutoff.position.y)
			{
				positions[i] = new Vector3(pos.x, pos.y, 0);
			}
			else
			{
				positions[i] = positions[i - 1];
			}
		}

		trayectoryLineRenderer.positionCount = trayectoryPoints;
		trayectoryLineRenderer.SetPositions(positions);
	}

	/// <summary>
	/// Red at zero power blends to yellow at full, with alpha fixed at 0.62.
	/// </summary>
	private void SetLineMaterialColor()
	{
		lineMaterial.color = Color.Lerp(new Color(1, 0, 0, 0.62f), new Color(1, 1, 0, 0.62f), arrowPower);
	}

	private void CheckArrowFiring()
	{
		if (
			(Input.touchCount > 0 &&
			Input.touches[0].phase == TouchPhase.Ended)||
			arrowShotQueued == true)
		{
			TryOrQueueFireArrow();
		}
	}

	private bool CanFireArrow()
	{
		return arrowPower > 0 && arrowNotched;
	}

	private void TryOrQueueFireArrow()
	{
		if (CanFireArrow())
		{
			FireArrow();
		}
		else
		{
			arrowShotQueued = true;
		}
	}

	/// <summary>
	/// accidentalArrow is true only for the hold auto-fire and is passed on through onBowFired.
	/// Damage has a floor of arrowMinDamage, so a 0.1-power shot still deals 0.3 by default.
	/// </summary>
	private void FireArrow(bool accidentalArrow = false)
	{
		GameObject arrow = Instantiate<GameObject>(arrowPrefab);

		arrow.transform.SetParent(arrowHolder.transform);

		var arrowBehaviour = arrow.GetComponent<ChallengeArrowBehaviour>();

        arrowBehaviour.initialPosition = arrowSpawnPosition.position;
        arrowBehaviour.velocity = arrowVelocity * arrowPower;
        arrowBehaviour.gravity = arrowGravity;
        arrowBehaviour.damage = Mathf.Max( arrowPower , arrowMinDamage );
        arrowBehaviour.maxOffsetZ = Random.Range(-arrowZOffset, arrowZOffset);


        onBowFired.Dispatch(accidentalArrow);

		// The resets start the next reload. Through arrowFiredLastInputDown, they keep the current
		// touch from charging again until a new touch begins.
		arrowPower = 0;
		arrowHoldCounter = 0;
		normalizedAnimationTime = 0;
		arrowShotQueued = false;
		arrowLoadSFXFlag = false;
		reloading = true;
		arrowFiredLastInputDown = true;
		audioSource.Stop();
	}

	/// <summary>
	/// Position time seconds after launch: x = vx·t and y = vy·t − g·t²/2. With vy 5, g 9.81 and t
	/// 0.5, y = 2.5 − 1.23 ≈ 1.27.
	/// </summary>
	public static Vector2 CalculateArrowPosition( Vector2 velocity, float gravity, float time )
	{
		float arrowX = velocity.x;//Projectile speed X
		float arrowY = velocity.y;//Projectile speed Y

		float distX = Mathf.Max(time, 0) * arrowX;
        float distY = arrowY * time - gravity * time * time / 2;

        return new Vector2( distX ,distY );
	}

	/// <summary>
	/// onBowStart is raised when charging first yields power; onBowFired is raised with the
	/// accidental flag for every arrow.
	/// </summary>
	public StationSignal onBowStart = new StationSignal();
	public StationTypedSignal<bool> onBowFired = new StationTypedSignal<bool>();
}
