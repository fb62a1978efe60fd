/*
 * Registers the gift, reward, offer and battle-result windows through GiftWindow. GiftWindow
 * builds each one with Window and files it under "UIWindows/" plus its name. Optional setters fill
 * sprite arrays, price texts or fixed values before Blanks fills the remaining references.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GamePrefabs
{
    /// <summary>The gift, reward, offer and post-battle windows.</summary>
    public static void RegisterGifts()
    {
        GiftWindow<UIMonthGift>("CanvasMonthGift");
        GiftWindow<UIGeneralGift>("CanvasGeneralGift");
        GiftWindow<UINewGift>("CanvasNewGift");
        GiftWindow<UIGemGift>("CanvasGemGift");
        GiftWindow<UIAdvanceGift>("CanvasAdvanceGift");
        GiftWindow<UIActivation>("Canvasgivemegift");
        GiftWindow<MessageWin>("CanvasWin");
        GiftWindow<MessageLose>("CanvasLose");
        GiftWindow<MoneyForRate>("CanvasMoneyForRate");
        GiftWindow<UIVideoGift>("CanvasVideoGift", w => { w.spritesRewardBig = Sprites(2); w.spritesRewardSmall = Sprites(2); });
        GiftWindow<UIShowOfferController>("CanvasShowOffer", w => w.offerTypeSprites = Sprites(2));
        GiftWindow<UIOfferMenuController>("CanvasOfferMenu", w => w.offerIcons = Sprites(2));
        // Five price texts, children TextGiftPrice0 to TextGiftPrice4. ToArray runs the query
        // once, so each child gets exactly one Text.
        GiftWindow<UIStoreGifts>("PanelGifts", w => w.textGiftsPrice = Enumerable.Range(0, 5).Select(i => Child(w, "TextGiftPrice" + i).AddComponent<Text>()).ToArray());
        GiftWindow<MoneyForVideo>("CanvasGemForVideo", w => { w.item = Items.Gem; w.canvasName = CanvasName.CanvasGemForVideo; });
        // The money window keeps MoneyForVideo's own item and canvas values. It is registered as
        // one prefab under both the UIWindows path and the Canvas path.
        GameObject moneyForVideo = GiftWindow<MoneyForVideo>("CanvasMoneyForVideo");
        EngineHost.RegisterPrefab("Canvas/CanvasMoneyForVideo", moneyForVideo);
    }

    static GameObject GiftWindow<T>(string name, System.Action<T> set = null) where T : Component
    {
        GameObject prefab = Window(name, set);
        EngineHost.RegisterPrefab("UIWindows/" + name, prefab);
        return prefab;
    }
}
