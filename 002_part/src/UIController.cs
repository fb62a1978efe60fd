using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base scene's main UI: the counters and buttons that windows hide while they are open.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController instance;

    public CanvasGroup canvasGroup;
    public Text textGems;

    void Awake()
    {
        instance = this;
        StationInjector.the.SetObject<UIController>(this);
    }

    void Start()
    {
        // The main UI is the base layer that windows open over.
        StationInjector.the.InjectInstance<UILayersController>().SetBaseLayer(gameObject);
    }

    public void SetCanvasGroupVisable(bool visible)
    {
        canvasGroup.alpha = visible ? 1 : 0;
        canvasGroup.interactable = visible;
        canvasGroup.blocksRaycasts = visible;
    }

    public void UpdateUIGems(bool animate)
    {
        textGems.text = StationFormatter.FormatNumber(PlayerPrefsController.playerGems);
    }
}
