using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The window that offers money (or, on CanvasGemForVideo, gems) for watching a video; while it is
/// open the layer below counts as the base.
/// </summary>
public class MoneyForVideo : MonoBehaviour
{
    public static MoneyForVideo instance;

    public Items item = Items.Coin;
    public int amountPerWave = 200;
    public CanvasName canvasName = CanvasName.CanvasMoneyForVideo;
    public Text textAmount;

    private int amount;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SetData();
    }

    /// <summary>
    /// The reward grows with the player's wave (gems stay at the video gift's amount).
    /// </summary>
    public void SetData()
    {
        amount = item == Items.Gem ? GameCenter.Instance.Video_Gift_Gem : amountPerWave * Mathf.Max(1, PlayerPrefsController.playerWave);
        textAmount.text = StationFormatter.FormatNumber(amount);
    }

    public void ButtonVideo()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        ADMgr.ShowAdAndVideo(ADPos.Video_MainHomeGem, () =>
        {
            IAPManager.Instance.GetRewards(new List<RewardData> { new RewardData { item = item, number = amount } });
            Close();
        });
    }

    public void ButtonClose()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickClose);
        Close();
    }

    void Close()
    {
        // Opened by UIManager or straight from Resources: both ways it goes.
        UIManager.Instance.CloseCanvas(canvasName, false, true);
        Destroy(gameObject);
    }
}
