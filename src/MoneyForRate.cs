/*
 * Shows a coin reward that grows with the player's wave and pays it out through IAPManager when
 * the player taps rate, then closes the window. SetData must run before ButtonRate, or the payout
 * is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rate prompt after a won wave: rating the game gives money, once.
/// </summary>
public class MoneyForRate : MonoBehaviour
{
    public int moneyPerWave = 100;
    public Text textMoney;

    private int money;

    public void SetData()
    {
        // For example, moneyPerWave 100 at wave 7 gives 700 coins.
        money = moneyPerWave * PlayerPrefsController.playerWave;
        textMoney.text = StationFormatter.FormatNumber(money);
    }

    public void ButtonRate()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        Debug.Log("Rate the game: market://details?id=" + Application.identifier);
        // This pays the amount from the last SetData call, whether or not the store was opened.
        IAPManager.Instance.GetRewards(new List<RewardData> { new RewardData { item = Items.Coin, number = money } });
        UIManager.Instance.CloseCanvas(CanvasName.CanvasMoneyForRate, false, true);
    }

    public void ButtonClose()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickClose);
        UIManager.Instance.CloseCanvas(CanvasName.CanvasMoneyForRate, false, true);
    }
}
