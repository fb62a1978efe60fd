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
        Button(UIController.instance.transform, "ButtonGiftCode", () => UIManager.Instance.OpenCanvas(CanvasName.Canvasgivemegift));
    }
}
