/*
 * Plays the same three-step background pulse as the defeat message, then handles what follows a
 * win. The order of checks matters: first a one-time rating prompt, then the video offers and the
 * bronze chest, then the new-player gift on wave 5. Flags saved in PlayerPrefs keep the rating
 * prompt from showing more than once. The same flags stop the gift from showing again until the
 * flag is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class MessageWin : MonoBehaviour
{
    //Leantween ANIMATION
    public LeanTweenType leantweenAppearAnimation = LeanTweenType.easeInOutSine;
    public float animationAppearTime = 0.5f;
    public float animationDelayTime = 0.05f;
    public LeanTweenType leantweenDessappearAnimation = LeanTweenType.easeInOutSine;
    public float animationDessappearTime = 0.5f;
    //*******Win ANIMATION
    public float firstChangeTime = 1.2f;
    public float everyTimeChange = 0.2f;

    public float animationStepAScale = 0.3f;
    public float animationStepBScale = 1.2f;
    public float animationStepCScale = 0.8f;
    //--------------
    public static MessageWin Instance;
    public Image imageBackgroundWindow,imageBackground;

    public GameObject WinBox;
    public Text textWin;
    /// <summary>
    /// This is cleared on every Awake and set only when the bronze chest opens after a win at wave
    /// 7 or later.
    /// </summary>
    public static bool IsAttackWin;
    void Awake()
    {
        IsAttackWin = false;
        MessageWin.Instance = this;
        
        imageBackground.GetComponent<RectTransform>().localScale = Vector3.one * animationStepAScale;

        AnimationStepA();
    }

    void AnimationStepA()
    {
        LeanTween.value(imageBackground.gameObject, Vector3.one * animationStepAScale, Vector3.one * animationStepBScale, firstChangeTime).setOnUpdate(delegate (Vector3 scale)
        {
            imageBackground.GetComponent<RectTransform>().localScale = scale;
        }).setOnComplete(AnimationStepB).setIgnoreTimeScale(true);
    }
     void StartBackgroundAnimation()
    {
    }

    void AnimationStepB()
    {
        // With the defaults the timing runs 1.2 seconds, then 1.0, then 0.8 for the last step.
        firstChangeTime -= everyTimeChange;
        LeanTween.value(imageBackground.gameObject, Vector3.one * animationStepBScale, Vector3.one * animationStepCScale, firstChangeTime).setOnUpdate(delegate (Vector3 scale)
        {
            imageBackground.GetComponent<RectTransform>().localScale = scale;
        }).setOnComplete(AnimationStepC).setIgnoreTimeScale(true);
    }
    void AnimationStepC()
    {
        firstChangeTime -= everyTimeChange;
        LeanTween.value(imageBackground.gameObject, Vector3.one * animationStepCScale, Vector3.one, firstChangeTime).setOnUpdate(delegate (Vector3 scale)
        {
            imageBackground.GetComponent<RectTransform>().localScale = scale;
        }).setOnComplete(FinishedAnimation).setDelay(animationDelayTime).setIgnoreTimeScale(true);


    }
    void FinishedAnimation()
    {
        UIManager.Instance.CloseCanvas(CanvasName.CanvasWin, true, true);
        if (PlayerPrefsController.playerWave >= 6)
        {
            // IsShowRate is set to 1 just before the prompt opens, so the rating offer appears at
            // most once. It also needs the home or upgrade-started screen and a wave of at least
            // rateMinWave.
            if (PlayerPrefs.GetInt("IsShowRate", 0) == 0)
            {
                if (MainController.worldScreen == WorldScreen.Home || MainController.worldScreen == WorldScreen.UpgradeStarted)
                {
                    if (PlayerPrefsController.playerWave >= ConfigPrefsController.rateMinWave)
                    {
                    PlayerPrefs.SetInt("IsShowRate", 1);
                    UIManager.Instance.OpenCanvas(CanvasName.CanvasMoneyForRate, false, false).GetComponent<MoneyForRate>().SetData();

                    }
                }
            }
        }
        if (PlayerPrefsController.playerWave >= 6)
        {
            if (SceneManager.GetActiveScene().name == "BaseScene")
                if (!UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemForVideo)&&PlayerPrefsController.playerWave!=36)
                {
                    UIManager.Instance.OpenCanvas(CanvasName.CanvasGemForVideo, false, false);
                    UIManager.Instance.OpenCanvas(CanvasName.CanvasMoneyForVideo, false, false);

                if (PlayerPrefsController.playerWave >= 7)
                {
                    IsAttackWin = true;
                    UIController.ISwinBox = true;
                    // Within this branch the scene is always BaseScene, so the ternary passes
                    // false here.
                    UIManager.Instance.OpenCanvas( CanvasName.BronzeChest, true, SceneManager.GetActiveScene().name == "BaseScene" ? false : true).GetComponent<ChestController>().Initialize(CanvasName.BronzeChest, 2);
                }
                }

                

        }
        if (PlayerPrefsController.playerWave == 5)
        {
            // The gift needs the next-day flag at 0 and a tutorial index of at least 28. Setting
            // the flag back to 1 stops it from opening again on later wave-5 wins.
            if (PlayerPrefs.GetInt("NewPlayerPackageNextDay", 1) == 0 && TutorialController.Instance.GetActualIndex() >= 28)
            {
                IAPManager.Instance.OpenGift(GiftType.New,false);
                PlayerPrefs.SetInt("NewPlayerPackageNextDay", 1);
           }


        }

    }
    

}
