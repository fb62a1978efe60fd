using System;
using System.Collections.Generic;
using UCommonModule;

namespace FENRETEC
{
    /// <summary>
    /// Base of the platform payment classes (Payment_GP for Google Play). GMGSDK holds one and sends the
    /// game's charges through it.
    /// </summary>
    public abstract class IPayment
    {
        /// <summary>
        /// Amounts paid in this run, in the charge items' currency (US dollars).
        /// </summary>
        public static float TodayPay = 0;
        public static float TotalPay = 0;

        public abstract void doInit();

        public abstract void DoCharge(GP_ChargeItem item, bool isBuyItem, int itemIdFor, int consumePath, Action<bool> _callback);

        /// <summary>
        /// Calls back with the ids of the month charges that are still valid (null when none or on failure).
        /// </summary>
        public abstract void CheckMulMonthValidate(List<int> chargeIds, Action<List<int>> _callback);

        /// <summary>
        /// The store's detail of one product as JSON, or "" when the store has none.
        /// </summary>
        public abstract string GetChargeDetailImmediate(string cid);

        public abstract void GetChargesDetail(List<int> chargeIds, Action<Dictionary<int, SkuDetails>> _callback);

        public abstract void upgardeChargeTo(int chargeIdNew, int chargeIdOld, int itemIdFor, int consumePath, Action<bool> _callback);

        /// <summary>
        /// The charge as the Java side reads it: the JSON of getPayDic.
        /// </summary>
        protected string getPayData(GP_ChargeItem item)
        {
            return Json.Serialize(getPayDic(item));
        }

        protected Dictionary<string, object> getPayDic(GP_ChargeItem item)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["chargeIndex"] = item.chargeIndex;
            dic["productId"] = item.productId;
            dic["chargeAmount"] = item.chargeAmount;
            dic["isMonth"] = item.isMonth;
            return dic;
        }
    }
}
