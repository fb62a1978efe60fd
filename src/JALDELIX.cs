using UnityEngine;

/// <summary>
/// The SDK's shared state: the game's callback (set by GMGSDK.Init) and the payment log.
/// </summary>
public static class JALDELIX
{
    public static SDKCallback mInf;
    public static PaymentLog log = new PaymentLog();

    public class PaymentLog
    {
        /// <summary>
        /// Logs a successful charge.
        /// </summary>
        public void SendPaymentLog(bool isBuyItem, int chargeIndex, int itemIdFor, int consumePath)
        {
            Debug.Log("PaymentLog: charge " + chargeIndex + ", isBuyItem " + isBuyItem + ", itemIdFor " + itemIdFor + ", consumePath " + consumePath);
        }
    }
}
