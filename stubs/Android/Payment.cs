// Stand-in for com.games.gp.sdks.pay.Payment, the Java payment side of the publisher SDK (Google Play
// billing). Billing answers unpaid: every Buy and upgradeMonthCharge fails and subscriptions are never valid.
// The store lists each product given to setProducts at the price in the game's charge data; details of a
// product queried with GetChargesDetail are then kept for getChargeDetailImmediate. It answers the named callback object with UnitySendMessage: "OnSuccess"(goodsId)
// or "OnFail"("goodsId|message"). Only a test's own call may set Payment.testPays to make charges succeed.
using System.Collections.Generic;
using System.Globalization;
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

        /// <summary>Details already queried, by product id.</summary>
        static readonly Dictionary<string, string> details = new Dictionary<string, string>();

        /// <summary>
        /// Answers {"productId": {"chargeIndex","productId","price"}} for each charge asked whose product the
        /// store lists.
        /// </summary>
        public static void GetChargesDetail(string chargesJson, string callbackName)
        {
            var answer = new Dictionary<string, object>();
            using (JsonDocument doc = JsonDocument.Parse(chargesJson))
            {
                foreach (JsonElement charge in doc.RootElement.EnumerateArray())
                {
                    string id = charge.GetProperty("productId").GetString();
                    if (!products.Contains(id) && !monthProducts.Contains(id)) continue;
                    var detail = new Dictionary<string, object>
                    {
                        { "chargeIndex", charge.GetProperty("chargeIndex").GetInt32() },
                        { "productId", id },
                        { "price", "$ " + charge.GetProperty("chargeAmount").GetDouble().ToString("0.00", CultureInfo.InvariantCulture) }
                    };
                    details[id] = JsonSerializer.Serialize(detail);
                    answer[id] = detail;
                }
            }
            UnityPlayer.UnitySendMessage(callbackName, "OnSuccess", JsonSerializer.Serialize(answer));
        }

        /// <summary>The detail of a product queried before, or "" when there is none yet.</summary>
        public static string getChargeDetailImmediate(string cid)
        {
            string detail;
            return details.TryGetValue(cid, out detail) ? detail : "";
        }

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
