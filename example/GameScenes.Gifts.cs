using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScenes
{
    /// <summary>BaseScene's offers (the store's payment side is in BuildStoreCards): the offer and gate controllers, the gift-code button.</summary>
    public static void BuildGifts()
    {
        new GameObject("OfferController").AddComponent<OfferController>();
        new GameObject("Gate").AddComponent<GateController>();

        // The main UI's button that opens the gift-code window.
        GameObject mainUI = GameObject.Find("UIController");
        GameObject giftCode = new GameObject("ButtonGiftCode", typeof(RectTransform));
        giftCode.transform.SetParent(mainUI.transform, false);
        giftCode.AddComponent<Button>().onClick.AddListener(() => UIManager.Instance.OpenCanvas(CanvasName.Canvasgivemegift));
    }
}
