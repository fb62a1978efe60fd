/*
 * Shows one active card in the battle HUD as an effect icon with a percentage. Tapping it opens
 * card activation, but only during an Attack or Defend screen. It destroys itself on the
 * controller's win-or-lose event and unsubscribes in OnDestroy. Each frame it shows or hides a
 * tutorial arrow.
 */
using UnityEngine;
using UnityEngine.UI;

//卡牌小型UI
public class CardMiniUI : MonoBehaviour
{
    public Image imageEffect;
    public Text textEffectAmount;
    public Sprite[] spriteEffect;
    public Button myButton;
    private UIController uiController;
    public GameObject fingerAlert;//键头提示


    void Awake()
    {
        // The controller used for button presses comes from the injector, while the win-or-lose
        // event is hooked on UIController.instance.
        uiController = StationInjector.the.InjectInstance<UIController>();
    }
    void Start()
    {
        if (UIController.instance!=null)
        {
            UIController.instance.winOrLose += DestoryThis;
        }
    }
    void Update()
    {
        updateFingerAlert();//键头提示是否展出
    }
    public void OnDestroy()
    {
        if (UIController.instance != null)
        {
            UIController.instance.winOrLose -= DestoryThis;
        }
    }
    /// <summary>
    /// 按下我的卡片
    /// </summary>
    public void ButtonPressMiniCard()
    {
        if (MainController.worldScreen == WorldScreen.Attack || MainController.worldScreen == WorldScreen.Defend)
        {
            uiController.ButtonPressCardsActivation();
        }
    }
    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="cardEffect"></param>
    /// <param name="cardEffectAmount"></param>
    public void SetInfo(CardEffect cardEffect, float cardEffectAmount)
    {
        textEffectAmount.text = cardEffectAmount.ToString("###,##0") + "%";
        // Sprites are indexed from effect value 1, so an effect with value 1 uses spriteEffect[0].
        // The amount is rounded to a whole number: 12.6 shows as "13%".
        imageEffect.sprite = spriteEffect[(int)cardEffect - 1];
    }

    /// <summary>
    /// 更新当前箭头在卡包界面状态
    /// </summary>
    public void updateFingerAlert() {
        if (fingerAlert == null)
        {
            return;
        }
        //如果卡牌教程没有完成，且没有打开卡片面板，则 箭头显示;否则 箭头关闭
        if (!PlayerPrefsController.CardTutorialCompleted && UIInventoryMenu.instance == null)
        {
            fingerAlert.SetActive(true);
        }
        else
        {
            fingerAlert.SetActive(false);
        }
    }
    /// <summary>
    /// 销毁当前UI
    /// </summary>
    public void DestoryThis()
    {
        Destroy(gameObject);
    }
}
