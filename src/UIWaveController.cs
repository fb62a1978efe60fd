using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar of the base: the wave the player is on.
/// </summary>
public class UIWaveController : MonoBehaviour
{
    public Text textWave;

    void Awake()
    {
        StationInjector.the.SetObject<UIWaveController>(this);
    }

    void Start()
    {
        UpdateTopBar();
    }

    public void UpdateTopBar()
    {
        textWave.text = PlayerPrefsController.playerWave.ToString();
    }
}
