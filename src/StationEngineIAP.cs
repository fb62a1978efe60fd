using System.Collections.Generic;
using UnityEngine;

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
    /// Gives the gems of the bought gem pack, with the extra the store shows on its first purchase
    /// (UIStoreIAPs.UPdateText: pack 0 half its count, pack 1 three times, the others the same again).
    /// </summary>
    public void CollectIAPGems(int storeGemIndex)
    {
        StoreGem storeGem = IAPManager.Instance.GetStoreGemById(storeGemIndex);
        int gems = storeGem.count;
        if (PlayerPrefs.GetInt("StoreFirst" + storeGem.id, 0) != 1)
        {
            gems += storeGemIndex == 0 ? storeGem.count / 2 : storeGemIndex == 1 ? storeGem.count * 3 : storeGem.count;
            PlayerPrefs.SetInt("StoreFirst" + storeGem.id, 1);
        }
        IAPManager.Instance.GetRewards(new List<RewardData> { new RewardData { item = Items.Gem, number = gems } });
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
