using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The general's technology panel: the points left to spend and the reset of the spent points.
/// </summary>
public class UIGeneralTechnology : MonoBehaviour
{
    public Text textPoints;
    public Text textTowerDamage;
    public Text textCatapultDamage;

    void Awake()
    {
        StationInjector.the.SetObject<UIGeneralTechnology>(this);
    }

    void Start()
    {
        UpdateWindow();
    }

    public void UpdateWindow()
    {
        textPoints.text = PlayerPrefsController.playerExpPoints.ToString();
        textTowerDamage.text = PlayerPrefsController.GeneralTechBase_TowerDamage.ToString();
        textCatapultDamage.text = PlayerPrefsController.GeneralTechBase_CatapultDamage.ToString();
    }

    /// <summary>
    /// Opens the window that resets the technologies for gems.
    /// </summary>
    public void ButtonPressResetXP()
    {
        UIManager.Instance.OpenCanvas(CanvasName.CanvasResetXP);
    }
}
