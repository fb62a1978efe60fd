using System.Collections.Generic;

/// <summary>
/// In-app purchases of gems and offers.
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
}
