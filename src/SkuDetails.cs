using System;
using System.Collections.Generic;

/// <summary>
/// A store product's detail, read from the Java side's JSON ({"chargeIndex":..,"price":..}).
/// </summary>
public class SkuDetails
{
    public int mChargeIndex = -1;
    string mPrice = "";

    public SkuDetails(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        if (data.ContainsKey("chargeIndex") && data["chargeIndex"] != null)
            mChargeIndex = Convert.ToInt32(data["chargeIndex"]);
        if (data.ContainsKey("price") && data["price"] != null)
            mPrice = data["price"].ToString();
    }

    /// <summary>
    /// The price as the store shows it, e.g. "$ 0.99".
    /// </summary>
    public string getDisplayPrice()
    {
        return mPrice;
    }
}
