/*
 * Holds per-payment prices set in the inspector and formats one for display. Awake publishes the
 * component as the static Instance, and GetPrice finds the entry by payId and picks its CN or EN
 * price from the current I2 language code.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PayConfigLocalize : MonoBehaviour
{
    #region
    public static PayConfigLocalize Instance;
    private void Awake()
    {
        Instance = this;
    }
    #endregion
    public List<PayLocalizeEntity> lstPay = new List<PayLocalizeEntity>();

    #region 
    public string GetPrice(int payId)
    {
        string price = string.Empty;
        var data = lstPay.Find(v => v.payId == payId);
        if (data != null)
        {
            var language = PlayerPrefs.GetString("selectedLanguage", string.Empty);
            // Only the exact code "zh" gets the yuan sign; any other language formats priceEN 0.99
            // as "$ 0.99". An unknown payId gives an empty string.
            if (LocalizationManager.CurrentLanguageCode == "zh")
                price = string.Format("￥{0}", data.priceCN);
            else
                price = string.Format("$ {0}", data.priceEN);
        }
        return price;
    }
    #endregion
}

[Serializable]
public class PayLocalizeEntity
{
    public int payId; //支付的id
    public string name; //支付的描述
    public float priceEN; //英文的价格
    public float priceCN;//中文的价格
}
