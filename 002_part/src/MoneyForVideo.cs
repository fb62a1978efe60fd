using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The window that offers money for watching a video; while it is open the layer below counts as the base.
/// </summary>
public class MoneyForVideo : MonoBehaviour
{
    public static MoneyForVideo instance;

    public Text textMoney;
    public float moneyPerWave = 100;
    public float money;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The money offered grows with the player's wave.
    /// </summary>
    public void SetData()
    {
        money = moneyPerWave * (PlayerPrefsController.playerWave + 1);
        textMoney.text = StationFormatter.FormatNumber(money);
    }
}
