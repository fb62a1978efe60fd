using UnityEngine;
using UnityEngine.UI;

public class UIWindowResetXP : MonoBehaviour
{
    public Button buttonReset;
    public Text textPrice;

    int priceForReset;

    private UIGeneralTechnology uiGeneralTechnology;
    private UILayersController uiLayersController;

    void Awake() 
    {
        this.uiGeneralTechnology = StationInjector.the.InjectInstance<UIGeneralTechnology>();
        this.uiLayersController = StationInjector.the.InjectInstance<UILayersController>();

        int playerLevel = Mathf.Clamp(PlayerPrefs.GetInt("playerLevel"), 0, 10);
        this.priceForReset = (int)(playerLevel * ConfigPrefsController.generalResetCostPerLevel);
        this.textPrice.text = priceForReset.ToString("###,###,##0");
        this.buttonReset.interactable = true;
    }

    public void ButtonPressCancel()
    {
        this.CloseWindow();
    }

    public void ButtonPressReset()
    {
        this.CloseWindow();

        if (PlayerPrefsController.playerGems >= priceForReset)
            PlayerPrefsController.ResetXP(priceForReset);
        else
            NotificationManager.RaiseItemLack(Items.Gem, priceForReset);

        this.uiGeneralTechnology.UpdateWindow();
    }

    void CloseWindow()
    {
        UIManager.Instance.CloseCanvas(CanvasName.CanvasResetXP, true, true);
    }

    void Update()
    {
        #if UNITY_ANDROID
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonPressCancel();
        }
        #endif
    }
}
