/*
 * Plays the chest reward sequence. Initialize freezes the game, drops the chest from above into
 * place, triggers its Open animation, and after a delay opens the reward canvas and hands this
 * controller to ChestUI. Every delayed call and tween ignores time scale, so the sequence runs
 * during the freeze. DestroyController closes the canvas named in Initialize and unfreezes the
 * game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChestController : MonoBehaviour
{
    public RectTransform transformChest;
    public Animator animatorChest;

    private float offsetY = -50.0f;

    public ChestGrade chestGrade;

    private GameObject canvasObjectChest;

    private TimeController timeController;
    private UILayersController uiLayersController;

    private AudioSource audioSource;

    private int cardCount;

    private CanvasName canvasName;

    public GameObject particle;


    public void Initialize(CanvasName name, int cardCount = 2)
    {
        if (particle.activeSelf)
            particle.SetActive(false);
        this.cardCount = cardCount;
        audioSource = gameObject.GetComponent<AudioSource>();
        timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();

        timeController.FreezeGame();

        // The chest starts at y 450 and AnimationShowChest moves it to offsetY (−50) over 0.4 s.
        transformChest.anchoredPosition = new Vector2(0.0f, 450f);

        AnimationShowChest();
        if(PlayerPrefsController.isMusic)
            LeanTween.delayedCall(0.808f, PlaySound).setIgnoreTimeScale(true);

        canvasName = name;
        // Particles appear at 1.6 s, and the reward canvas opens at 0.4 + 1.35 = 1.75 s after
        // Initialize.
        LeanTween.delayedCall(1.6f, () => { particle.SetActive(true); }).setIgnoreTimeScale(true);
    }

    private void AnimationShowChest()
    {
        LeanTween.move(transformChest, new Vector2(0, offsetY), 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.linear).setOnComplete(AnimationOpenChest);
    }

    private void AnimationOpenChest()
    {
        animatorChest.SetTrigger("Open");
        LeanTween.delayedCall(1.35f, SpawnReward).setIgnoreTimeScale(true);
    }

    private void SpawnReward()
    {
        // The third argument is false in the base scene and true in any other scene.
        canvasObjectChest = UIManager.Instance.OpenCanvas(CanvasName.CanvasChestReward, true, SceneManager.GetActiveScene().name == "BaseScene" ? false : true);
        canvasObjectChest.GetComponent<ChestUI>().Initialize(this, chestGrade, cardCount);
    }

    private void PlaySound()
    {
        audioSource.Play();
    }

    public void DestroyController()
    {
        // This closes the canvas name passed to Initialize, not the reward canvas opened in
        // SpawnReward.
        UIManager.Instance.CloseCanvas(canvasName, true);
        timeController.UnfreezeGame();
    }
}
