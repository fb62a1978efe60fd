using UnityEngine;
using UnityEngine.UI;

public class UIWindowStoreMercenary : MonoBehaviour
{
    // inspector
    public Image imageMercenary;
    public Text textMercenaryTitle;
    public Text textMercenaryPrice;
    public Sprite[] spriteMercenary;

    private UIStoreMenu uiStoreMenu;
    private SfxUIController sfxUIController;
    private UILayersController uiLayersController;
    private int mercenaryIndex;


    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController, int mercenaryIndex)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;
        this.uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        this.mercenaryIndex = mercenaryIndex;

        this.textMercenaryPrice.text = ConfigPrefsController.storePriceMercenary[mercenaryIndex].ToString();
        this.imageMercenary.sprite = spriteMercenary[mercenaryIndex];
        this.textMercenaryTitle.text = ConfigPrefsController.GetMercenaryName(mercenaryIndex);
    }

    void Update()
    {
        #if UNITY_ANDROID
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonCancel();
        }
        #endif
    }

    public void ButtonCancel()
    {
        this.sfxUIController.PlaySound(SfxUI.ClickClose);
        CloseWindow();
    }

    public void ButtonOk()
    {
        StationEngine engine = StationInjector.the.InjectInstance<StationEngine>();
        CloseWindow();
        this.sfxUIController.PlaySound(SfxUI.ClickBuy);
        this.uiStoreMenu.BuyMercenary(mercenaryIndex);
        engine.AutoSave();
    }

    void CloseWindow()
    {
        this.uiLayersController.CloseLastLayer(true, CanvasName.None, true);
    }
}
