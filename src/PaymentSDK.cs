/*
 * A lazily created singleton that starts purchases through GMGSDK and formats prices. DoCharge
 * stores the success callback in PaymentUnityManager's static field, then doChargeForGoogle opens
 * the waiting dialog, records curPayId and calls GMGSDK.DoCharge. The result lambda closes the
 * dialog, runs and clears the success or fail callback, and resets curPayId. GetPrice takes the
 * SDK's display price and swaps in the PayConfigLocalize price when that text contains USD.
 */
using I2.Loc;
using System;
using UnityEngine;
public class PaymentSDK
{
    private static PaymentSDK instance;
    public static PaymentSDK Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PaymentSDK();
            }
            return instance;
        }
    }

    /// <summary>
    /// A value of -1 means no purchase is in progress; an id of 0 or more blocks new charges until
    /// the SDK reports a result.
    /// </summary>
    public int curPayId = -1;
    public int curPayPos = -1;

    public PaymentSDK ()
    {

    }
    public void InitPaymentSDK ()
	{
	}

	/// <summary>
	/// Dos the charge.
	/// </summary>
	/// <param name="chargeIndex">Charge index.</param>
	/// <param name="successCallback">Success callback.</param>
	/// <param name="chargePos">Charge position.</param>
	public void DoCharge (int chargeIndex, Action successCallback = null, int chargePos = 1)
	{
        // Any earlier success callback is overwritten here, while FailCallback keeps whatever was
        // set elsewhere.
        PaymentUnityManager.SuccessCallback = null;
        PaymentUnityManager.SuccessCallback = successCallback;
        if (GoogleSymble.isGoogle)
        {
            doChargeForGoogle(chargeIndex, chargePos);
        }
    }
    /// <summary>
    /// doCharge For google
    /// </summary>
    /// <param name="chargeIndex"></param>
    /// <param name="chargePos"></param>
    /// <param name="targetId"></param>
    private void doChargeForGoogle(int chargeIndex, int chargePos, int targetId = -1)
    {
        if (!GoogleSymble.isGoogle)
            return;

        if (curPayId >= 0)
            return;

        UIManager.Instance.OpenWaittingDialog();
        curPayId = chargeIndex;
        GMGSDK.DoCharge(chargeIndex, true, targetId, chargePos, result =>
        {
            if (result)
            {
                // Any successful charge sets IsRemoveADs to 1, whichever chargeIndex was bought.
                PlayerPrefs.SetInt("IsRemoveADs", 1);
                UIManager.Instance.CloseWaittingDialog();
                if (PaymentUnityManager.SuccessCallback != null)
                {
                    PaymentUnityManager.SuccessCallback();
                    PaymentUnityManager.SuccessCallback = null;
                }
            }
            else
            {
                UIManager.Instance.CloseWaittingDialog();
                if (PaymentUnityManager.FailCallback != null)
                {
                    PaymentUnityManager.FailCallback();
                    PaymentUnityManager.FailCallback = null;
                }
            }
            // The reset runs after either outcome, so the next DoCharge can proceed.
            curPayId = -1;
        });
    }

	/// <summary>
	/// Gets the price.
	/// </summary>
	/// <returns>The price.</returns>
	/// <param name="payID">Pay I.</param>
	public string GetPrice(int payID)
	{
        string price = "";
        price = GMGSDK.getChargeDetailImmediate(payID).getDisplayPrice();
        if (GoogleSymble.isGoogle)
        {
            // When the text contains USD, the price comes from PayConfigLocalize.Instance, which
            // returns an empty string if it has no entry for payID.
            if (price.Contains("USD"))//国外读配置价格
            {
                price = PayConfigLocalize.Instance.GetPrice(payID);
            }
        }
        return price;
    }
}
