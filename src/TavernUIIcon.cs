/*
 * Runs the tavern's icon in the base scene. It picks the icon's sprite, progress fill and glow
 * from the tavern controller's state and from whether server time has been retrieved, places the
 * bartender by wall level and opens the tavern window prefab. Start wires the dependencies and
 * subscribes to time-retrieved, challenge-completed and timer-finish events, each leading back to
 * UpdateTavernIcon or TryMoveToIcon; OnDestroy removes those subscriptions. Awake registers the
 * icon with the injector early, which is why UpdateTavernIcon looks dependencies up again when
 * they are still null.
 */
using UnityEngine;
using UnityEngine.UI;

public class TavernUIIcon : MonoBehaviour
{
    #region UI
    public Canvas iconCanvas;
    public Image icon, iconProgressFillBackground, iconProgressFill, glowImage;
    public Sprite timerProgressFill, missionProgressFill, timerIconSprite, noConnectionIconSprite;
    public Sprite chestIconSprite, archerIconSprite, missionIconSprite;
    public GameObject bartender, tavernIcon;
    public Animator iconAnimator;
    public bool isInitialized;
    #endregion
    #region Cache
    public const string TAVERN_WINDOW_PATH = "UIWindows/CanvasTavern";
    private GameObject tavernWindow;
    private TavernController tavernController;
    private StationEngineTimeRetriever timeRetriever;
    private SfxUIController sfxController;
    private UIController uiController;
    private MainController mainController;
    #endregion
    void Awake()
    {
        StationInjector.the.SetObject(this);
    }
    private void OnEnable()
    {
        // On first enable this runs before Start, while tavernController is still null, so the
        // camera move waits for Start; later re-enables retry it here.
        if(tavernController != null)
        {
            TryMoveToIcon();
        }
    }
    void Start()
    {
        // Requires an object tagged CameraDefence with a Camera, which the world-space canvas then
        // renders through.
        var cameraDefence = GameObject.FindGameObjectWithTag("CameraDefence");
        iconCanvas.worldCamera = cameraDefence.GetComponent<Camera>();
        tavernController = StationInjector.the.InjectInstance<TavernController>();
        timeRetriever = StationInjector.the.InjectInstance<StationEngineTimeRetriever>();
        sfxController = StationInjector.the.InjectInstance<SfxUIController>();
        uiController = StationInjector.the.InjectInstance<UIController>();
        mainController = StationInjector.the.InjectInstance<MainController>();
        timeRetriever.onTimeRetrieved.AddCallback(OnTimeRetrieved);
        isInitialized = true;
        SetBartender();
        UpdateTavernIcon();
        TryMoveToIcon();
        tavernController.challengeCompleted.AddCallback(OnChallengeCompleted);
        tavernController.tavernTimer.onFinish.AddCallback(TryMoveToIcon);
    }
    void Update()
    {
        if(tavernController.CheckChallengeSelected() && tavernController.CheckChallengeRunning())
        {
            // Clamped so a running challenge never shows an empty fill. Mathf.Clamp passes NaN
            // through, because comparisons with NaN fail, so the check below keeps NaN out of
            // fillAmount.
            var progress = Mathf.Clamp(tavernController.challengeSelected.GetProgress(), 0.01f, 1f);
            if (!( (float.IsNaN(progress)) || (float.IsInfinity(progress))))
            {
                iconProgressFill.fillAmount = progress;
            }
        }
    }
    #region UI Methods
    void SetNoConnection()
    {
        icon.sprite = noConnectionIconSprite;
        // The spin loops until UpdateTavernIcon cancels tweens on the icon, and the 10-unit insets
        // replace the usual 20.
        LeanTween.rotateAround(icon.gameObject, Vector3.forward, 360, 1.5f).setLoopClamp().setIgnoreTimeScale(true);
        icon.rectTransform.offsetMax = new Vector2(-10, -10);
        icon.rectTransform.offsetMin = new Vector2(10, 10);
        iconProgressFillBackground.gameObject.SetActive(false);
    }
    void SetMissionIcon()
    {
        icon.sprite = missionIconSprite;
        iconProgressFillBackground.gameObject.SetActive(true);
    }
    void SetArcherIcon()
    {
        icon.sprite = archerIconSprite;
        iconProgressFillBackground.gameObject.SetActive(true);
    }
    void SetTimerNotReady()
    {
        icon.sprite = timerIconSprite;
        iconProgressFill.sprite = timerProgressFill;
        // The timer fill uses its own offsets; UpdateTavernIcon puts back the default ones before
        // choosing a state.
        iconProgressFill.rectTransform.offsetMax = new Vector2(15, 2);
        iconProgressFill.rectTransform.offsetMin = new Vector2(-13, -3);
        iconProgressFillBackground.gameObject.SetActive(true);
    }
    void SetClaimReward()
    {
        icon.sprite = chestIconSprite;
        iconProgressFillBackground.gameObject.SetActive(false);
        // The animator runs only in the claim state; every UpdateTavernIcon call switches it off
        // first.
        iconAnimator.enabled = true;
    }
    void SetBartender()
    {
        // The checks are cumulative and later ones overwrite earlier ones, so the highest
        // threshold met decides the position; each is compared one level early, and below the
        // first threshold nothing moves.
        if (PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[0] - 1)
        {
            bartender.transform.localPosition = new Vector3(-1.5f, 0.6f, 3f);
            iconCanvas.transform.localPosition = new Vector3(-0.6f, 1f, 4f);
        }
        if (PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[1] - 1)
        {
            bartender.transform.localPosition = new Vector3(-1f, 0.6f, 2.8f);
            iconCanvas.transform.localPosition = new Vector3(-0.5f, 1f, 4.7f);
        }
        if (PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[2] - 1)
        {
            bartender.transform.localPosition = new Vector3(-2.6f, 0.6f, 3.6f);
            iconCanvas.transform.localPosition = new Vector3(-1.35f, 1.2f, 4.7f);
        }
    }
    #endregion
    #region UI Title button
    private void OnTimeRetrieved()
    {
        UpdateTavernIcon();
    }
    private void OnChallengeCompleted()
    {
        TryMoveToIcon();
        UpdateTavernIcon();
    }
    public void OpenMissionUI()
    {
        // Kept so TryIconGlow can hold back the glow while the window exists.
        tavernWindow = Instantiate(Resources.Load<GameObject>(TAVERN_WINDOW_PATH), UIManager.Instance.uiRoot);
    }
    #endregion
    #region Methods
    public void UpdateTavernIcon()
    {
        // Every refresh resets the icon to a neutral look first, because each Set method changes
        // only some of these properties.
        iconAnimator.enabled = false;
        LeanTween.cancel(icon.gameObject);
        icon.rectTransform.offsetMax = new Vector2(-20, -20);
        icon.rectTransform.offsetMin = new Vector2(20, 20);
        icon.rectTransform.eulerAngles = Vector3.zero;
        iconProgressFill.sprite = missionProgressFill;
        iconProgressFill.rectTransform.offsetMax = new Vector2(-3, -3);
        iconProgressFill.rectTransform.offsetMin = new Vector2(3, 3);
        
        if(timeRetriever == null)
        {
            timeRetriever = StationInjector.the.InjectInstance<StationEngineTimeRetriever>();
        }
        if(tavernController == null)
        {
            tavernController = StationInjector.the.InjectInstance<TavernController>();
        }
        // Without retrieved server time the icon shows the spinning no-connection state, whatever
        // the tavern's state.
        if (timeRetriever.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED)
        {
            // A selected, unclaimed challenge shows a full fill and the mission icon while
            // running, the chest once the daily is done, and the archer otherwise.
            if (tavernController.CheckChallengeSelected() && !tavernController.CheckClaimedReward())
            {
                iconProgressFill.fillAmount = 1;
                if (tavernController.CheckChallengeRunning())
                {
                    SetMissionIcon();
                }
                else if (tavernController.CheckDailyCompleted() && !tavernController.CheckClaimedReward())
                {
                    SetClaimReward();
                }
                else
                {
                    SetArcherIcon();
                }
            }
            else
            {
                SetTimerNotReady();
                // The fill is the timer's current value over its configured time; for example,
                // 1800 of 3600 gives 0.5.
                iconProgressFill.fillAmount = tavernController.tavernTimer.currentValue / tavernController.tavernTimer.configuration.time;
            }
        }
        else
        {
            SetNoConnection();
        }
        TryIconGlow();
        SetBartender();
    }
    public bool CheckTavernGlow()
    {
        // Glows on first use, for an unclaimed finished daily, for a finished challenge whose
        // daily is not yet done, or when a new mission is flagged.
        if (tavernController.CheckFirstTime() ||
           (tavernController.CheckDailyCompleted() && !tavernController.CheckClaimedReward()) ||
           (tavernController.CheckChallengeCompleted() && !tavernController.CheckDailyCompleted()) ||
           tavernController.newMissionAvailable)
        {
            return true;
        }
        return false;
    }
    public void TryIconGlow()
    {
		// No glow while the tavern window is open or outside the base the player defends.
		if (timeRetriever.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED && CheckTavernGlow() && tavernWindow == null && MainController.worldScreen == WorldScreen.Home)
        {
            glowImage.enabled = true;
            // The glow's earlier pulse is cancelled, so one pulse runs however often this is called.
            LeanTween.cancel(glowImage.gameObject);
            float time = 0.4f;
            LeanTweenType easeType = LeanTweenType.easeInOutSine;
            // The glow eases its alpha to 0.25 and back every 0.4 seconds, looping on unscaled
            // time.
            LeanTween.color(glowImage.GetComponent<RectTransform>(), new Color(1, 1, 1, 0.25f), time).setEase(easeType).setLoopPingPong().setIgnoreTimeScale(true);
        }
        else
        {
            glowImage.enabled = false;
        }
    }
    public void TryMoveToIcon()
    {
        // Moves the camera only on the home screen and only while the controller's moveToIcon flag
        // is set; the tavern window's Awake clears that flag.
        if(MainController.worldScreen == WorldScreen.Home && tavernController.moveToIcon)
        {
            StationInjector.the.InjectInstance<Touch_Battle>().MoveCameraToEdge();
        }
    }
    #endregion
    private void OnDestroy()
    {
        if(timeRetriever != null)
        {
            timeRetriever.onTimeRetrieved.RemoveCallback(OnTimeRetrieved);
        }
        if(tavernController != null)
        {
            tavernController.challengeCompleted.RemoveCallback(OnChallengeCompleted);
            tavernController.tavernTimer.onFinish.RemoveCallback(TryMoveToIcon);
        }
        // Removes the registration made in Awake, after the event callbacks are dropped.
        StationInjector.the.RemoveObject<TavernUIIcon>();
    }
}
