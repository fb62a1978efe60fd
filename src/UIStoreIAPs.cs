/*
 * A gem store panel for real-money purchases, including a first-purchase bonus display and an
 * hourly countdown. Initialize must run before any buy click, because it sets the IAP engine and
 * sound controller and fills the labels. ButtonBuyIAP remembers the chosen pack and starts a
 * PaymentSDK charge, and the payment callback credits that pack and refreshes the labels. OnEnable
 * loads or creates a saved "OldTime" timestamp and works out the seconds left in the current hour.
 * Update then counts this down while IsColdTime is true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStoreIAPs : MonoBehaviour
{
    // Compras de diamantes con IAP
    public Text[] textPriceIAP;
    public Text[] textRewardIAP;
    public Text[] textExtraIAP;
    public GameObject[] FirstBUY;

    // SFX controller
    private SfxUIController sfxUIController;
    // Pasarela de pagos
    private StationEngineIAP stationEngineIAP;
    // Whether the player has clicked on Buy IAP and buy it
    private int curBuyIAPIndex;

    private System.DateTime nowtime;

    private System.DateTime oldtime;


    /// <summary>
    /// Seconds left in the current one-hour window. TimeCalculation sets it, and Update decreases
    /// it.
    /// </summary>
    private float timeRemaining;

    public Text RemainingText;
    public GameObject FistBuyText;
    public GameObject[] BGIMG;

    //! 初期化 当前时间存储
    private void OnEnable()
    {
        FindOldTime();
        nowtime = System.DateTime.Now;
        TimeCalculation();
    }

    public void FindOldTime()
    {
        if (PlayerPrefs.HasKey("OldTime"))
        {
            // The timestamp is stored as DateTime's default string form and parsed back the same
            // way.
            oldtime = DateTime.Parse(PlayerPrefs.GetString("OldTime", DateTime.MinValue.ToString()));
        }
        else
        {
            // On first use the current time is saved, so the countdown starts a fresh hour.
            PlayerPrefs.SetString("OldTime", System.DateTime.Now.ToString());
            oldtime = DateTime.Parse(PlayerPrefs.GetString("OldTime"));
        }
    }

    /// <summary>
    /// Starts true. UPdateText sets it to false once pack 1 is no longer in its first-purchase
    /// state, which stops the countdown in Update.
    /// </summary>
    private bool IsColdTime = true;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="sfxUIController"></param>
    public void Initialize(SfxUIController sfxUIController)
    {
        stationEngineIAP = StationInjector.the.InjectInstance<StationEngineIAP>();
        this.sfxUIController = sfxUIController;
        UPdateText();
    }

    /// <summary>
    /// 购买礼包
    /// </summary>
    /// <param name="iapIndex"></param>
    public void ButtonBuyIAP(int iapIndex)
    {
        curBuyIAPIndex = iapIndex;
        sfxUIController.PlaySound(SfxUI.ClickDefault);

        // The final argument 1 is passed to DoCharge unchanged. Gems are credited only in the
        // callback.
        PaymentSDK.Instance.DoCharge(IAPManager.Instance.GetStoreGemById(iapIndex).payId, OnPaymentCallback, 1);
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    private void OnPaymentCallback()
    {
        stationEngineIAP.CollectIAPGems(curBuyIAPIndex);
        UPdateText();
    }

    #region 购买记录有关
    public void TimeCalculation()
    {
        // When an hour or more has passed, the saved timestamp is reset to now and a full 3600 s
        // window starts. Otherwise, for example 20 minutes after the saved time, 3600 − 1200 =
        // 2400 s remain, shown as "40:00".
        TimeSpan span = nowtime - oldtime;
        if (span.TotalHours >= 1)
        {
            PlayerPrefs.DeleteKey("OldTime");
            FindOldTime();
            timeRemaining = (float)3600;
        }
        else
        {
            timeRemaining = (float)3600 - (float)span.TotalSeconds;
        }
    }

    private void Update()
    {
        if (IsColdTime)
        {
            timeRemaining -= Time.deltaTime;
            // At zero the window wraps back to a full hour. The saved timestamp is not touched
            // here.
            if (timeRemaining <= 0)
            {
                timeRemaining = 3600;
            }
            RemainingText.text = TimeCold((int)timeRemaining);
        }
    }

    /// <summary>
    /// mm:ss
    /// </summary>
    public static string TimeCold(int times)
    {
        string formatted = "";
        int timeUnit = 60;
        if (times >= timeUnit)
        {
            int minutes = times / timeUnit;
            if (minutes <= 9)
            {
                formatted += "0" + String.Format("{0}:", minutes);
            }
            else
            {
                formatted += String.Format("{0}:", minutes);
            }
            times -= (minutes * timeUnit);
        }
        else
        {
            formatted += "00:";
        }
        if (times > 0)
        {
            if (times <= 9)
            {
                formatted += "0" + String.Format("{0}", times);
            }
            else
            {
                formatted += String.Format("{0}", times);
            }
        }
        else
        {
            formatted += "00";
        }
        return formatted;
    }
    #endregion

    /// <summary>
    /// Update de texto de precio, gemas por comprar y precio extra
    /// </summary>
    public void UPdateText()
    {
        for (int i = 0; i < textPriceIAP.Length; i++)
        {
            StoreGem storeGem = IAPManager.Instance.GetStoreGemById(i);
            if (storeGem != null)
            {
                // A pack is in first-purchase state until its "StoreFirst" key plus its id holds
                // 1. This class only reads that key.
                if (PlayerPrefs.GetInt("StoreFirst" + IAPManager.Instance.GetStoreGemById(i).id, 0) != 1)
                {
                    FirstBUY[i].SetActive(true);
                    BGIMG[i].SetActive(true);
                    if (i == 0)
                    {
                        textRewardIAP[i].text = storeGem.count.ToString();
                        // Uses integer division, so a pack of 101 gems shows "+50".
                        textExtraIAP[i].text = "+" + (storeGem.count / 2);
                    }
                    else if (i == 1)
                    {
                        textRewardIAP[i].text = storeGem.count.ToString();
                        // Pack 1 shows three times its count as a bonus, for example 100 gives
                        // "+300", and also shows the first-buy text.
                        textExtraIAP[i].text = "+" + (storeGem.count * 3);
                        FistBuyText.SetActive(true);
                    }
                    else 
                    {
                        textRewardIAP[i].text = storeGem.count.ToString();
                        textExtraIAP[i].text = "+ " + storeGem.count;
                    }
                }
                else
                {
                    FirstBUY[i].SetActive(false);
                    BGIMG[i].SetActive(false);
                    textRewardIAP[i].text = storeGem.count.ToString();
                    textExtraIAP[i].text = "";
                    // Once pack 1 has been bought, its countdown is stopped and cleared.
                    if (i == 1)
                    {
                        IsColdTime = false;
                        FistBuyText.SetActive(false);
                        RemainingText.text = "";
                    }
                }
                // The price always comes from PaymentSDK using the pack's payId, whether or not
                // the pack is in first-purchase state.
                textPriceIAP[i].text = PaymentSDK.Instance.GetPrice(storeGem.payId);
            }
        }
    }
}
