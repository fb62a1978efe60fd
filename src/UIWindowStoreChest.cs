using UnityEngine;
using UnityEngine.UI;

public class UIWindowStoreChest : MonoBehaviour
{
    // inspector
    public Image imageChest;
    public Text textChestTitle;
    public Text textChestPrice;
    public Sprite[] spriteChest;

    private UIStoreMenu uiStoreMenu;
    private SfxUIController sfxUIController;
    private UILayersController uiLayersController;
    private int chestIndex;


    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController, int chestIndex)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;
        this.uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        this.chestIndex = chestIndex;

        switch(chestIndex)
        {
            case 0: textChestTitle.text = I2.Loc.ScriptLocalization.Get("STORE/chest_bronze_title"); break;
            case 1: textChestTitle.text = I2.Loc.ScriptLocalization.Get("STORE/chest_silver_title"); break;
            case 2: textChestTitle.text = I2.Loc.ScriptLocalization.Get("STORE/chest_gold_title"); break;
        }
        textChestPrice.text = ConfigPrefsController.storePriceChest[chestIndex].ToString();
        imageChest.sprite = spriteChest[chestIndex];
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
        this.uiLayersController.CloseLastLayer(false, CanvasName.None, true);
        GameObject.Destroy(gameObject);
    }

    public void ButtonOk()
    {
        this.sfxUIController.PlaySound(SfxUI.ClickDefault);
        this.uiLayersController.CloseLastLayer(false, CanvasName.None, true);
        this.uiStoreMenu.BuyChest(chestIndex);
        GameObject.Destroy(gameObject);
    }
}
