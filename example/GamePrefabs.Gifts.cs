using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GamePrefabs
{
    /// <summary>The gift, reward, offer and post-battle windows.</summary>
    public static void RegisterGifts()
    {
        Window<UIMonthGift>("CanvasMonthGift");
        Window<UIGeneralGift>("CanvasGeneralGift");
        Window<UINewGift>("CanvasNewGift");
        Window<UIGemGift>("CanvasGemGift");
        Window<UIAdvanceGift>("CanvasAdvanceGift");
        Window<UIActivation>("Canvasgivemegift");
        Window<MessageWin>("CanvasWin");
        Window<MessageLose>("CanvasLose");
        Window<MoneyForRate>("CanvasMoneyForRate");
        Window<UIVideoGift>("CanvasVideoGift", w => { w.spritesRewardBig = Sprites(2); w.spritesRewardSmall = Sprites(2); });
        Window<UIShowOfferController>("CanvasShowOffer", w => w.offerTypeSprites = Sprites(2));
        Window<UIOfferMenuController>("CanvasOfferMenu", w => w.offerIcons = Sprites(2));
        Window<UIStoreGifts>("PanelGifts", w => w.textGiftsPrice = Enumerable.Range(0, 5).Select(i => Child<Text>(w, "TextGiftPrice" + i)).ToArray());
        Window<MoneyForVideo>("CanvasGemForVideo", w => { w.item = Items.Gem; w.canvasName = CanvasName.CanvasGemForVideo; });
        GameObject moneyForVideo = Window<MoneyForVideo>("CanvasMoneyForVideo");
        EngineHost.RegisterPrefab("Canvas/CanvasMoneyForVideo", moneyForVideo);
        Window<RewardAnimation>("CanvasCrystalReward", w =>
        {
            w.itemIcons = Sprites(System.Enum.GetValues(typeof(Items)).Length);
            GameObject template = new GameObject("ItemInfo", typeof(RectTransform));
            template.transform.SetParent(w.transform, false);
            w.itemTemplate = Blanks(template.AddComponent<ItemInfo>());
            template.SetActive(false);
        });
        Window<ChestController>("BronzeChest", w => { w.chestGrade = ChestGrade.Bronze; w.gameObject.AddComponent<AudioSource>(); });
    }

    static GameObject Window<T>(string name, System.Action<T> set = null) where T : Component
    {
        GameObject prefab = EngineHost.CreatePrefab(name, go => { T window = go.AddComponent<T>(); set?.Invoke(window); Blanks(window); });
        EngineHost.RegisterPrefab("UIWindows/" + name, prefab);
        return prefab;
    }

    static Sprite[] Sprites(int count) { return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray(); }

    static T Child<T>(Component parent, string name) where T : Component
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }
}
