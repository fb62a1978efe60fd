/*
 * Plays a three-step pulse of the defeat background scale, then closes the lose canvas and
 * restarts the gate. Awake starts the chain; each step's completion callback starts the next, and
 * every step shrinks the shared firstChangeTime by everyTimeChange, so the pulses speed up.
 * Because the tweens ignore time scale, the animation still runs while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class MessageLose : MonoBehaviour
{
    //Leantween ANIMATION
    public LeanTweenType leantweenAppearAnimation = LeanTweenType.easeInOutSine;
    public float animationAppearTime = 0.5f;
    public float animationDelayTime = 0.5f;
    public LeanTweenType leantweenDessappearAnimation = LeanTweenType.easeInOutSine;
    public float animationDessappearTime = 0.5f;
    //-------------
    //Lose ANIMATION
    public float firstChangeTime = 0.6f;
    public float everyTimeChange = 0.2f;
    public float animationStepAScale = 0.3f;
    public float animationStepBScale = 1.2f;
    public float animationStepCScale = 0.8f;
    //--------------
    public static MessageLose Instance;
    public Image imageBackground,imageSkull;
    public Text textDefeat;
    void Awake()
    {
        // A static handle to the instance most recently woken.
        MessageLose.Instance = this;
        // Starts from step A's scale so that the first tween does not jump.
        imageBackground.GetComponent<RectTransform>().localScale = Vector3.one * animationStepAScale;

        AnimationStepA();
    }

    void AnimationStepA()
    {
        // With the defaults this grows from 0.3 to 1.2 over 0.6 seconds.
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
        // With the defaults this gives 0.6 - 0.2 = 0.4 seconds for shrinking from 1.2 to 0.8.
        firstChangeTime -= everyTimeChange;
        LeanTween.value(imageBackground.gameObject, Vector3.one * animationStepBScale, Vector3.one * animationStepCScale, firstChangeTime).setOnUpdate(delegate (Vector3 scale)
        {
            imageBackground.GetComponent<RectTransform>().localScale = scale;
        }).setOnComplete(AnimationStepC).setIgnoreTimeScale(true);
    }
    void AnimationStepC()
    {
        // This gives 0.2 seconds for settling from 0.8 to the normal scale of 1, after a 0.5
        // second delay.
        firstChangeTime -= everyTimeChange;
        LeanTween.value(imageBackground.gameObject, Vector3.one * animationStepCScale, Vector3.one, firstChangeTime).setOnUpdate(delegate (Vector3 scale)
        {
            imageBackground.GetComponent<RectTransform>().localScale = scale;
        }).setOnComplete(FinishedAnimation).setDelay(animationDelayTime).setIgnoreTimeScale(true);


    }
    void FinishedAnimation()
    {
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLose, true, true);

        if (GateController.instance != null)
            GateController.instance.RestartGate();


        // The gem-for-video offer only appears from wave 6 on, in the base scene, and only when it
        // is not already open.
        if (PlayerPrefsController.playerWave >= 6)
        {
            if (SceneManager.GetActiveScene().name == "BaseScene")
                if (!UIManager.Instance.IsCanvasOpen(CanvasName.CanvasGemForVideo))
                    UIManager.Instance.OpenCanvas(CanvasName.CanvasGemForVideo, false, false);
        }
    }
    

}
