// Stand-in for com.games.gp.sdks.pay.Payment, the Java payment side of the publisher SDK (Google Play
// billing). Billing answers unpaid: every Buy and upgradeMonthCharge fails, subscriptions are never valid and
// there are no store prices. It answers the named callback object with UnitySendMessage: "OnSuccess"(goodsId)
// or "OnFail"("goodsId|message"). Only a test's own call may set Payment.testPays to make charges succeed.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace AndroidJava
{
    [JavaClass("com.games.gp.sdks.pay.Payment")]
    public static class Payment
    {
        /// <summary>Test switch: true makes Buy and upgradeMonthCharge succeed. Nothing in the game sets it.</summary>
        public static bool testPays = false;

        /// <summary>The product ids that setProducts was given.</summary>
        public static readonly List<string> products = new List<string>();
        public static readonly List<string> monthProducts = new List<string>();

        public static void setProducts(object[] charges, object[] monthCharges)
        {
            products.Clear();
            products.AddRange(charges.Select(c => c.ToString()));
            monthProducts.Clear();
            monthProducts.AddRange(monthCharges.Select(c => c.ToString()));
        }

        public static void Buy(string chargeData, bool isMonth, string callbackName)
        {
            Answer(callbackName, ProductId(chargeData));
        }

        public static void upgradeMonthCharge(string chargeOld, string chargeNew, string callbackName)
        {
            Answer(callbackName, ProductId(chargeNew));
        }

        /// <summary>No subscription is valid: an empty list of valid ids.</summary>
        public static void CheckMulMonthValidate(string chargesJson, string callbackName)
        {
            UnityPlayer.UnitySendMessage(callbackName, "OnSuccess", "");
        }

        /// <summary>No store connection: no details.</summary>
        public static void GetChargesDetail(string chargesJson, string callbackName)
        {
            UnityPlayer.UnitySendMessage(callbackName, "OnFail", "|billing service unavailable");
        }

        public static string getChargeDetailImmediate(string cid) { return ""; }

        static void Answer(string callbackName, string goodsId)
        {
            if (testPays)
                UnityPlayer.UnitySendMessage(callbackName, "OnSuccess", goodsId);
            else
                UnityPlayer.UnitySendMessage(callbackName, "OnFail", goodsId + "|billing service unavailable");
        }

        static string ProductId(string chargeData)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(chargeData))
                {
                    JsonElement id;
                    if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("productId", out id))
                        return id.ToString();
                }
            }
            catch (JsonException) { }
            return chargeData ?? "";
        }
    }
}
