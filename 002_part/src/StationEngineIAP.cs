using System.Collections.Generic;

/// <summary>
/// In-app purchases of gems and offers. The offer is sold as the gem pack (StoreGem id) it stands on.
/// </summary>
public class StationEngineIAP : AbstractStationEngineComponent
{
    void Awake()
    {
        StationInjector.the.SetObject<StationEngineIAP>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    /// <summary>
    /// Gives the gems of the bought gem pack.
    /// </summary>
    public void CollectIAPGems(int storeGemIndex)
    {
        IAPManager.Instance.GetRewards(new List<RewardData> { new RewardData { item = Items.Gem, number = IAPManager.Instance.GetStoreGemById(storeGemIndex).count } });
    }

    /// <summary>
    /// The pack's price: the store's display price (fromStore), or the configured dollar price.
    /// </summary>
    public string GetPrice(int storeGemIndex, bool fromStore)
    {
        StoreGem storeGem = IAPManager.Instance.GetStoreGemById(storeGemIndex);
        if (storeGem == null)
            return "";
        return fromStore ? PaymentSDK.Instance.GetPrice(storeGem.payId) : "$ " + storeGem.price.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Charges the offer's pack; once paid the offer's contents are given.
    /// </summary>
    public void PurchaseOffer(int storeGemIndex)
    {
        StoreGem storeGem = IAPManager.Instance.GetStoreGemById(storeGemIndex);
        if (storeGem == null)
            return;
        PaymentSDK.Instance.DoCharge(storeGem.payId, () => StationInjector.the.InjectInstance<OfferController>().CollectOffer());
    }
}
