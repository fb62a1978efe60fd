using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    /// <summary>BaseScene's gifts, rewards and offers: the store's payment side, the offer and gate controllers, the gift-code button.</summary>
    public static void BuildGifts()
    {
        GameObject iap = Inactive("IAPManager");
        IAPManager iapManager = iap.AddComponent<IAPManager>();
        iapManager.Asset_StoreGems = Resources.Load<TextAsset>("Xml/StoreGems");
        iapManager.Asset_GiftDatas = Resources.Load<TextAsset>("Xml/GiftDatas");
        iap.AddComponent<RewardManager>();
        iap.AddComponent<PaymentUnityManager>();
        iap.AddComponent<PayConfigLocalize>();
        iap.SetActive(true);

        GameObject cards = Inactive("CardsController");
        cards.AddComponent<CardsController>().list = Enum.GetValues(typeof(CardEffect)).Cast<CardEffect>().Where(e => e != CardEffect.None).ToList();
        cards.SetActive(true);

        new GameObject("OfferController").AddComponent<OfferController>();
        new GameObject("Gate").AddComponent<GateController>();

        // The main UI's button that opens the gift-code window.
        GameObject mainUI = GameObject.Find("UIController");
        GameObject giftCode = new GameObject("ButtonGiftCode", typeof(RectTransform));
        giftCode.transform.SetParent(mainUI.transform, false);
        giftCode.AddComponent<Button>().onClick.AddListener(() => UIManager.Instance.OpenCanvas(CanvasName.Canvasgivemegift));
    }
}
