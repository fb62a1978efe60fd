/*
 * Implements the IPayment contract on Android by forwarding purchases, subscription upgrades,
 * month-charge checks and product-detail queries to a static Java payment class. doInit must run
 * first: it creates that class handle and registers two charge lists, converted to Java string
 * arrays. Each asynchronous request creates a fresh GameObject carrying a U3DPayCallback, sets its
 * success and fail delegates, and passes the object's name to Java with the request. Successful
 * purchases and upgrades add to TodayPay and TotalPay before the caller's callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UCommonModule;

namespace FENRETEC
{
    public class Payment_GP : IPayment
    {
        /// <summary>
        /// Handle to the Java payment class. It stays null until doInit runs;
        /// GetChargeDetailImmediate checks for that, while the other calls assume it is set.
        /// </summary>
        AndroidJavaClass mJava;

        public override void doInit()
        {
            Debug.LogError("Try init Payment");
            mJava = new AndroidJavaClass("com.games.gp.sdks.pay.Payment");
            Debug.LogError("Try init Payment 1");
            // The false and true lists are passed to setProducts in that order, each as a native
            // Java String[] rather than a managed array.
            string[] chargesGoogle = U3DPayConfig.getAllCharges(false);
            Debug.LogError("Try init Payment 2");
            string[] monthChargesGoogle = U3DPayConfig.getAllCharges(true);
            Debug.LogError("Try init Payment 3");
            mJava.CallStatic("setProducts", new object[] { javaArrayFromCS(chargesGoogle), javaArrayFromCS(monthChargesGoogle) });
            Debug.LogError("Try init Payment 4");
        }

        /// <summary>
        /// Builds a java.lang.String[] of the same length with reflection's Array.newInstance and
        /// fills each slot with Array.set. An empty input gives a zero-length Java array, and the
        /// caller owns the returned object.
        /// </summary>
        AndroidJavaObject javaArrayFromCS(string[] values)
        {
            // The class and string wrappers are released once the array holds the values.
            using AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");
            using AndroidJavaClass stringClass = new AndroidJavaClass("java.lang.String");
            AndroidJavaObject arrayObject = arrayClass.CallStatic<AndroidJavaObject>("newInstance", stringClass, values.Length);
            for (int i = 0; i < values.Length; ++i)
            {
                using AndroidJavaObject value = new AndroidJavaObject("java.lang.String", values[i]);
                arrayClass.CallStatic("set", arrayObject, i, value);
            }
            return arrayObject;
        }


        private U3DPayCallback createPayCallback(string tag)
        {
            // Adding the tick count to the tag keeps names distinct. For example, two DoCharge_3
            // requests made at different moments get two separate receivers.
            return new GameObject("U3DPayCallback_" + System.DateTime.Now.Ticks + tag).AddComponent<U3DPayCallback>();
        }

        public override void DoCharge(GP_ChargeItem item, bool isBuyItem, int itemIdFor, int consumePath, Action<bool> _callback)
        {
            U3DPayCallback mCallback = createPayCallback("DoCharge_" + item.chargeIndex);
            // The totals grow by chargeAmount before the caller is told, and the payment log is
            // sent only after the caller's callback returns.
            mCallback.OnSuccessEvt = (goodsId) =>
            {
                TodayPay += item.chargeAmount;
                TotalPay += item.chargeAmount;
                if (_callback != null)
                    _callback(true);
                JALDELIX.log.SendPaymentLog(isBuyItem, item.chargeIndex, itemIdFor, consumePath);
            };

            mCallback.OnFailEvt = (goodsId, message) =>
            {
                if (_callback != null)
                    _callback(false);
            };

            string chargeData = getPayData(item);
            Debug.LogError("s=" + chargeData);
            // isMonth travels with the payload so Java can tell a monthly product from a one-off
            // charge.
            mJava.CallStatic("Buy", new object[] { chargeData, item.isMonth, mCallback.name });
        }

        public override void CheckMulMonthValidate(List<int> chargeIds, Action<List<int>> _callback)
        {
            U3DPayCallback mCallback = createPayCallback("CheckMulMonthValidate_" + chargeIds.GetHashCode());
            mCallback.OnSuccessEvt = (goodsId) =>
            {
                // Java reports the valid ids as one '|'-separated string, so "12|15" becomes [12,
                // 15]. An empty string yields null rather than an empty list, and a non-numeric
                // part makes int.Parse throw.
                if (string.IsNullOrEmpty(goodsId))
                {
                    if (_callback != null) _callback(null);
                    return;
                }
                List<int> validateIds = new List<int>();
                string[] goodsIds = goodsId.Split('|');
                for (int i = 0; i < goodsIds.Length; ++i)
                {
                    validateIds.Add(int.Parse(goodsIds[i]));
                }
                if (_callback != null) _callback(validateIds);
            };

            mCallback.OnFailEvt = (goodsId, message) =>
           {
               if (_callback != null)
                   _callback(null);
           };
            // Each id is looked up in U3DPayConfig and turned into a dictionary by getPayDic. The
            // whole list then goes to Java as a single JSON array.
            List<Dictionary<string, object>> chargeList = new List<Dictionary<string, object>>();
            for (int i = 0; i < chargeIds.Count; ++i)
            {
                GP_ChargeItem config = U3DPayConfig.GetPayItem(chargeIds[i]);
                chargeList.Add(getPayDic(config));
            }
            mJava.CallStatic("CheckMulMonthValidate", new object[] {
                 Json.Serialize(chargeList),
                 mCallback.name});
        }

        public override string GetChargeDetailImmediate(string cid)
        {
            // This synchronous query returns an empty string both before doInit and when the Java
            // call throws, so callers cannot tell either case from an empty detail.
            if (mJava == null)
            {
                return "";
            }
            try
            {
                return mJava.CallStatic<string>("getChargeDetailImmediate", new object[] { cid });
            }
            catch (Exception)
            {
            }
            return "";
        }


        public override void GetChargesDetail(List<int> chargeIds, Action<Dictionary<int, SkuDetails>> _callback)
        {
            U3DPayCallback mCallback = createPayCallback("GetChargesDetail_" + chargeIds.GetHashCode());
            mCallback.OnSuccessEvt = (data) =>
            {
                // With no callback, the response is ignored entirely.
                if (_callback == null)
                    return;

                if (string.IsNullOrEmpty(data))
                {
                    if (_callback != null) _callback(null);
                    return;
                }

                // The payload must be a JSON object whose values are per-SKU objects. The outer
                // keys are discarded, and each entry is re-keyed by the mChargeIndex that
                // SkuDetails reads from it. A non-object payload means the callback is never
                // invoked, and a repeated charge index makes Dictionary.Add throw.
                Dictionary<string, object> dictObj = Json.Deserialize(data) as Dictionary<string, object>;
                if (dictObj == null)
                    return;
                IEnumerator<string> keys = dictObj.Keys.GetEnumerator();
                Dictionary<int, SkuDetails> details = new Dictionary<int, SkuDetails>();
                if (keys == null)
                    return;
                while (keys.MoveNext())
                {
                    string key = keys.Current;
                    Dictionary<string, object> oneSku = dictObj[key] as Dictionary<string, object>;
                    SkuDetails sku = new SkuDetails(oneSku);
                    details.Add(sku.mChargeIndex, sku);
                }
                _callback(details);
            };

            mCallback.OnFailEvt = (goodsId, message) =>
           {
               if (_callback != null)
                   _callback(null);
           };
            List<Dictionary<string, object>> chargeList = new List<Dictionary<string, object>>();
            for (int i = 0; i < chargeIds.Count; ++i)
            {
                GP_ChargeItem config = U3DPayConfig.GetPayItem(chargeIds[i]);
                chargeList.Add(getPayDic(config));
            }
            mJava.CallStatic("GetChargesDetail", new object[] {
                 Json.Serialize(chargeList),
                 mCallback.name});
        }

        public override void upgardeChargeTo(int chargeIdNew, int chargeIdOld, int itemIdFor, int consumePath, Action<bool> _callback)
        {
            GP_ChargeItem itemNew = U3DPayConfig.GetPayItem(chargeIdNew);
            GP_ChargeItem itemOld = U3DPayConfig.GetPayItem(chargeIdOld);

            U3DPayCallback mCallback = createPayCallback("upgardeChargeTo_" + chargeIdNew + "_" + chargeIdOld);
            mCallback.OnSuccessEvt = (goodsId) =>
            {
                // The totals grow only by the price difference, so upgrading from 5 to 12 adds 7.
                // The log records the new charge id as a purchase.
                TodayPay += (itemNew.chargeAmount - itemOld.chargeAmount);
                TotalPay += (itemNew.chargeAmount - itemOld.chargeAmount);
                if (_callback != null)
                    _callback(true);
                JALDELIX.log.SendPaymentLog(true, chargeIdNew, itemIdFor, consumePath);
            };

            mCallback.OnFailEvt = (goodsId, message) =>
           {
               if (_callback != null)
                   _callback(false);
           };

            string chargeNew = getPayData(itemNew);
            string chargeOld = getPayData(itemOld);
            Debug.LogError("chargeNew=" + chargeNew);
            Debug.LogError("chargeOld=" + chargeOld);
            // Java receives the old charge before the new one, which is the reverse of this
            // method's parameter order.
            mJava.CallStatic("upgradeMonthCharge", new object[] {
                 chargeOld,
                 chargeNew,
                 mCallback.name});
        }
    }
}
