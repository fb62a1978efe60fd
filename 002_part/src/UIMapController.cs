using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world map's main UI.
/// </summary>
public class UIMapController : MonoBehaviour
{
    public Text textGems;

    void Awake()
    {
        StationInjector.the.SetObject<UIMapController>(this);
    }

    public void UpdateUIGems(bool animate)
    {
        textGems.text = StationFormatter.FormatNumber(PlayerPrefsController.playerGems);
    }
}
