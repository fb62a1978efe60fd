/*
 * Builds the store, payment and cards service objects, plus BaseScene's cards UI.
 * BuildStoreServices stands alone because the map scene calls it too. BuildStoreCards calls it
 * first, then puts the mini card panel and the inventory window under UIManager.Instance.uiRoot,
 * so the UI manager must already exist. It stores the inventory on UIController.instance and adds
 * the main UI's store and cards buttons. BuildInventory sizes its grade tabs from the CardGrade
 * enum and its slots from the card-slot count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BaseScene's store, payment and cards objects (areas D and E), with their inspector values.
/// </summary>
public static partial class GameScenes
{
    public const string ConfigHeroesDataPath = "Config/ConfigHeroesData";

    /// <summary>The store's payment and cards services, which the map's store uses too.</summary>
    public static void BuildStoreServices()
    {
        GameObject store = Inactive("IAPManager");
        IAPManager iap = store.AddComponent<IAPManager>();
        iap.Asset_StoreGems = Resources.Load<TextAsset>("Xml/StoreGems");
        iap.Asset_GiftDatas = Resources.Load<TextAsset>("Xml/GiftDatas");
        store.AddComponent<RewardManager>();
        store.SetActive(true);

        // The payment wrapper, its price table (as the pay table's products) and the iOS product ids.
        GameObject payment = Inactive("PaymentUnityManager");
        payment.AddComponent<PaymentUnityManager>();
        // Both tables have 14 prices and are read index by index. The Select at the next statement
        // runs over priceEN.Length, so a shorter priceCN would throw IndexOutOfRangeException.
        float[] priceEN = { 0.99f, 1.99f, 2.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f, 4.99f, 9.99f, 4.99f, 1.99f, 2.99f, 19.99f };
        float[] priceCN = { 6, 12, 18, 30, 68, 128, 328, 648, 30, 68, 30, 12, 18, 128 };
        // Pay ids are 1-based: index 0 becomes payId 1, named charge1, priced 0.99 and 6.
        payment.AddComponent<PayConfigLocalize>().lstPay = Enumerable.Range(0, priceEN.Length)
            .Select(i => new PayLocalizeEntity { payId = i + 1, name = "charge" + (i + 1), priceEN = priceEN[i], priceCN = priceCN[i] }).ToList();
        payment.AddComponent<IOSPayConfig>().productIds = FENRETEC.U3DPayConfig.getAllCharges(false);
        payment.SetActive(true);

        // The cards: the effects chests draw from, and the wave-win drop table (cumulative % per grade).
        GameObject cards = Inactive("CardsController");
        // This takes every CardEffect except None, in the order Enum.GetValues returns them, which
        // is by underlying value.
        cards.AddComponent<CardsController>().list = System.Enum.GetValues(typeof(CardEffect)).Cast<CardEffect>().Where(e => e != CardEffect.None).ToList();
        CardData cardData = cards.AddComponent<CardData>();
        // Each tier's minlevel and maxLevel run on from the one before, from 8 through 9999, and
        // the first tier starts one level above FirstLevel.
        cardData.FirstLevel = 7;
        // Read as cumulative limits, tier 1 gives 60% bronze, 30% silver and 10% gold, with no
        // platinum or diamond. Tier 3 gives 10%, 30%, 40%, 17% and 3%.
        cardData.CardProbability = new List<CardData.Carddata>
        {
            new CardData.Carddata { Id = 1, minlevel = 8, maxLevel = 20, bronzeCard = 60, sliverCard = 90, GoldCard = 100, platinumCard = 100, diamondCard = 100 },
            new CardData.Carddata { Id = 2, minlevel = 21, maxLevel = 50, bronzeCard = 30, sliverCard = 70, GoldCard = 95, platinumCard = 100, diamondCard = 100 },
            new CardData.Carddata { Id = 3, minlevel = 51, maxLevel = 9999, bronzeCard = 10, sliverCard = 40, GoldCard = 80, platinumCard = 97, diamondCard = 100 }
        };
        cards.SetActive(true);
    }

    public static void BuildStoreCards()
    {
        BuildStoreServices();
        // UIManager.Instance must already be built, because its uiRoot is read here.
        Transform uiRoot = UIManager.Instance.uiRoot;
        GameObject miniCards = Inactive("PanelCardUI");
        miniCards.transform.SetParent(uiRoot, false);
        PanelCardUI panelCardUI = miniCards.AddComponent<PanelCardUI>();
        panelCardUI.rectSelect = GamePrefabs.Child(panelCardUI, "rectSelect").GetComponent<RectTransform>();
        panelCardUI.rectContent = GamePrefabs.Child(panelCardUI, "rectContent").GetComponent<RectTransform>();
        miniCards.SetActive(true);

        // The inventory is stored on UIController before the buttons are added, because those
        // buttons call into UIController.
        UIController.instance.inventoryMenu = BuildInventory(uiRoot);
        // The main UI's buttons that open the store (on its first tab) and the cards.
        Button(UIController.instance.transform, "ButtonStore", () => UIController.instance.ButtonPressStore(0));
        Button(UIController.instance.transform, "ButtonCards", UIController.instance.ButtonPressCardsActivation);
    }

    /// <summary>The cards window (slots, grade tabs, the list) with its compose panel; hidden until opened.</summary>
    static UIInventoryMenu BuildInventory(Transform uiRoot)
    {
        GameObject window = Inactive("CanvasInventory");
        window.transform.SetParent(uiRoot, false);
        UIInventoryMenu inventory = window.AddComponent<UIInventoryMenu>();
        inventory.colorSelect = Color.white;
        inventory.colorUnSelect = new Color(0.5f, 0.5f, 0.5f, 1f);
        // There is one tab, text and compose button per CardGrade member except one, so an enum of
        // 6 members gives 5.
        int grades = System.Enum.GetValues(typeof(CardGrade)).Length - 1;
        inventory.texts = GamePrefabs.Children<Text>(inventory, "texts", grades);
        inventory.gradeButtons = GamePrefabs.Children<Button>(inventory, "gradeButtons", grades);
        // The slot Images are made only for their RectTransforms, and the array keeps just those.
        inventory.transformSlot = GamePrefabs.Children<Image>(inventory, "transformSlot", PlayerPrefsController.CARD_SLOTS).Select(i => i.rectTransform).ToArray();
        inventory.objectSelector = GamePrefabs.Objects(inventory, "objectSelector", PlayerPrefsController.CARD_SLOTS);
        inventory.lengthView = GamePrefabs.Child(inventory, "lengthView").GetComponent<RectTransform>();
        inventory.lengthView.sizeDelta = new Vector2(800, 300);
        inventory.windowPanel = GamePrefabs.Child(inventory, "windowPanel");

        GameObject composePanel = GamePrefabs.Child(inventory, "CardComposePanel");
        // The panel is hidden before CardCompose is added, so Unity holds back that component's
        // Awake and OnEnable until the panel is shown.
        composePanel.SetActive(false);
        CardCompose compose = composePanel.AddComponent<CardCompose>();
        compose.uIInventoryMenu = inventory;
        compose.buttonGrade = GamePrefabs.Children<Button>(compose, "buttonGrade", grades);
        // An Image is added to each grade button. btnimg and gradeRect line up index for index
        // with buttonGrade.
        compose.btnimg = compose.buttonGrade.Select(b => b.gameObject.AddComponent<Image>()).ToArray();
        compose.gradeRect = compose.buttonGrade.Select(b => b.GetComponent<RectTransform>()).ToArray();
        // Composing uses three slots, so the sprites, grades, effects, ownership flags and CardUI
        // entries are all parallel arrays of length 3.
        compose.composeSprite = GamePrefabs.Children<Image>(compose, "composeSprite", 3);
        compose.composeCardGrade = new CardGrade[3];
        compose.composeCardEffect = new CardEffect[3];
        compose.AddIsHaveCard = new bool[3];
        compose.composeCardUi = new CardUI[3];
        GamePrefabs.Blanks(compose);
        inventory.CardComposePanel = composePanel;
        inventory.compose = compose;

        // The inventory's Blanks runs last, after the compose panel and every explicit field are
        // set.
        GamePrefabs.Blanks(inventory);
        return inventory;
    }
}
