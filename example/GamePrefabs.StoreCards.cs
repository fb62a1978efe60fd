/*
 * Builds and registers the store, chest and card prefabs under the UIWindows and UiEffects paths.
 * Window and Panel create a root carrying the given component and let a setter assign arrays,
 * lists and values. They then call Blanks, which fills only the references the setter left null.
 * Child, Children and Objects create RectTransform children named by a prefix plus an index. The
 * arrays they return are wired into the component's fields, sometimes after adding more components
 * or click listeners per slot. Counts come from game constants such as HERO_COUNT and
 * StoreGemSlots, or from fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's, chests' and cards' prefabs (areas D and E): the windows and panels the store and the
/// cards open from Resources, each the component with its references, as the saved prefab hands them in.
/// </summary>
public static partial class GamePrefabs
{
    /// <summary>
    /// The number of gem purchase slots; each of the five IAP arrays below gets this many children,
    /// indexed 0 to 5.
    /// </summary>
    public const int StoreGemSlots = 6;

    public static void RegisterStoreCards()
    {
        // The store window and its five tab panels.
        EngineHost.RegisterPrefab("UIWindows/CanvasStore", Window<UIStoreMenu>("CanvasStore", store =>
        {
            // Five tab buttons, buttonPanel0 to buttonPanel4. Blanks would not load the heroes
            // config asset, so it is loaded from Resources here.
            store.buttonPanel = Children<Button>(store, "buttonPanel", 5);
            store.configHeroesData = Resources.Load<ConfigHeroesData>(GameScenes.ConfigHeroesDataPath);
        }));
        EngineHost.RegisterPrefab("UIWindows/PanelIAPs", Panel<UIStoreIAPs>("PanelIAPs", iaps =>
        {
            iaps.textPriceIAP = Children<Text>(iaps, "textPriceIAP", StoreGemSlots);
            iaps.textRewardIAP = Children<Text>(iaps, "textRewardIAP", StoreGemSlots);
            iaps.textExtraIAP = Children<Text>(iaps, "textExtraIAP", StoreGemSlots);
            iaps.FirstBUY = Objects(iaps, "FirstBUY", StoreGemSlots);
            iaps.BGIMG = Objects(iaps, "BGIMG", StoreGemSlots);
        }));
        EngineHost.RegisterPrefab("UIWindows/PanelChests", Panel<UIStoreChests>("PanelChests", chests =>
        {
            // One price text per entry of storePriceChest, so a longer price table gives more text
            // slots; the three video slots are a fixed count.
            chests.textPriceChest = Children<Text>(chests, "textPriceChest", ConfigPrefsController.storePriceChest.Length);
            chests.textVideoDesc = Children<Text>(chests, "textVideoDesc", 3);
            chests.textVideoTime = Children<Text>(chests, "textVideoTime", 3);
            chests.VideoIMG = Children<Image>(chests, "VideoIMG", 3);
        }));
        EngineHost.RegisterPrefab("UIWindows/PanelHeroes", Panel<UIStoreHeroes>("PanelHeroes", heroes =>
        {
            // All five hero arrays share HERO_COUNT, so index i of each one belongs to the same
            // hero slot.
            int n = PlayerPrefsController.HERO_COUNT;
            heroes.configHeroesData = Resources.Load<ConfigHeroesData>(GameScenes.ConfigHeroesDataPath);
            heroes.textPriceHero = Children<Text>(heroes, "textPriceHero", n);
            heroes.buyButtons = Children<Button>(heroes, "buyButtons", n);
            heroes.heroTitle = Objects(heroes, "heroTitle", n);
            heroes.heroUnlockedShow = Objects(heroes, "heroUnlockedShow", n);
            heroes.heroUnlockedHide = Objects(heroes, "heroUnlockedHide", n);
        }));
        EngineHost.RegisterPrefab("UIWindows/PanelMercenaries", Panel<UIStoreMercenaries>("PanelMercenaries", mercenaries =>
        {
            int n = PlayerPrefsController.MERCENARY_COUNT;
            mercenaries.textPriceMercenary = Children<Text>(mercenaries, "textPriceMercenary", n);
            mercenaries.textRequirementMercenary = Children<Text>(mercenaries, "textRequirementMercenary", n);
            // The buy buttons are kept as Button components so listeners can be wired below, while
            // the field stores only their GameObjects.
            Button[] buy = Children<Button>(mercenaries, "buttonMercenarys", n);
            mercenaries.buttonMercenarys = buy.Select(b => b.gameObject).ToArray();
            mercenaries.mercenaryTitle = Objects(mercenaries, "mercenaryTitle", n);
            mercenaries.mercenaryUnlockedShow = Objects(mercenaries, "mercenaryUnlockedShow", n);
            mercenaries.mercenaryUnlockedHide = Objects(mercenaries, "mercenaryUnlockedHide", n);
            mercenaries.mercenaryADS = Objects(mercenaries, "mercenaryADS", n);
            mercenaries.CallBackText = Objects(mercenaries, "CallBackText", n);
            mercenaries.UnLockedHideText = Children<Text>(mercenaries, "UnLockedHideText", n);
            Button[] adventure = Children<Button>(mercenaries, "mercenaryAdventure", n);
            // Each adventure button also gets an Image. ToArray forces the lazy Select once, so
            // every button gets exactly one.
            mercenaries.mercenaryAdventure = adventure.Select(b => { b.gameObject.AddComponent<Image>(); return b.gameObject; }).ToArray();
            Button[] back = Children<Button>(mercenaries, "mercenaryBack", n);
            mercenaries.mercenaryBack = back.Select(b => b.gameObject).ToArray();
            // Slot i's buy, adventure and back buttons each register their handler with i as the
            // stored argument, so every slot's buttons pass their own index.
            for (int i = 0; i < n; i++)
            {
                buy[i].onClick.AddPersistentListener(mercenaries.ButtonBuyMercenary, i);
                adventure[i].onClick.AddPersistentListener(mercenaries.AdventureOver, i);
                back[i].onClick.AddPersistentListener(mercenaries.DoubleAwardOrPromptlyRecall, i);
            }
            // The recall's price and the adventure's award box, each with its buttons.
            mercenaries.CostPanel = Child(mercenaries, "CostPanel");
            // The cost panel's two buttons are parented to CostPanel, not to the panel root. Their
            // clicks call the gem recall handler and the close handler.
            Child(mercenaries.CostPanel.transform, "ButtonCostGems").AddComponent<Button>().onClick.AddPersistentListener(mercenaries.CostGemsToCallBack);
            Child(mercenaries.CostPanel.transform, "ButtonCloseCost").AddComponent<Button>().onClick.AddPersistentListener(mercenaries.CloseCostPanel);
            mercenaries.GetAwardPanel = Child(mercenaries, "GetAwardPanel");
            // The gold box is an Image under the award panel, and a Button on the same object
            // opens the box.
            mercenaries.GoldBox = Child(mercenaries.GetAwardPanel.transform, "GoldBox").AddComponent<Image>();
            mercenaries.GoldBox.gameObject.AddComponent<Button>().onClick.AddPersistentListener(mercenaries.OpenBox);
            mercenaries.AdventureTimeText = Children<Text>(mercenaries, "AdventureTimeText", n);
            mercenaries.AdventBtnText = Children<Text>(mercenaries, "AdventBtnText", n);
            mercenaries.BackText = Children<Text>(mercenaries, "BackText", n);
        }));
        // The reward window that RewardManager shows: one line per reward.
        EngineHost.RegisterPrefab("UIWindows/CanvasCrystalReward", Window<RewardAnimation>("CanvasCrystalReward", reward =>
        {
            // Child always creates the container with a RectTransform, so this GetComponent finds
            // one.
            reward.itemsContainer = Child(reward, "itemsContainer").GetComponent<RectTransform>();
            GameObject template = Child(reward, "itemTemplate");
            // The template starts inactive. Its ItemInfo gets blank references as children of the
            // template itself, before Window's Blanks runs on RewardAnimation.
            template.SetActive(false);
            reward.itemTemplate = Blanks(template.AddComponent<ItemInfo>());
            // One blank icon per value of Items, so the array's length equals the number of Items
            // values.
            reward.itemIcons = Enum.GetValues(typeof(Items)).Cast<Items>().Select(i => new Sprite()).ToArray();
        }));

        // The chests the store, the wave win and the video gift open, and the window their cards show in.
        EngineHost.RegisterPrefab("UIWindows/BronzeChest", Chest("BronzeChest", ChestGrade.Tin));
        EngineHost.RegisterPrefab("UIWindows/SilverChest", Chest("SilverChest", ChestGrade.Silver));
        EngineHost.RegisterPrefab("UIWindows/GoldChest", Chest("GoldChest", ChestGrade.Gold));
        EngineHost.RegisterPrefab("UIWindows/CanvasChestReward", Window<ChestUI>("CanvasChestReward", chest =>
        {
            // Each glow image gets an Animator on the same child. The background is black at 80
            // percent alpha.
            chest.gameObject.AddComponent<AudioSource>();
            chest.imageGlowCardLeft = Child(chest, "imageGlowCardLeft").AddComponent<Image>();
            chest.imageGlowCardLeft.gameObject.AddComponent<Animator>();
            chest.imageGlowCardRight = Child(chest, "imageGlowCardRight").AddComponent<Image>();
            chest.imageGlowCardRight.gameObject.AddComponent<Animator>();
            chest.imageBackground = Child(chest, "imageBackground").AddComponent<Image>();
            chest.imageBackground.color = new Color(0, 0, 0, 0.8f);
            // Ten card slots, CardReward0 to CardReward9, each bundling its RectTransform with
            // glow and background images created as children of that card.
            chest.listCardRewards = Enumerable.Range(0, 10).Select(i =>
            {
                GameObject card = Child(chest, "CardReward" + i);
                return new CardReward
                {
                    transformCard = card.GetComponent<RectTransform>(),
                    imageGlowCard = Child(card.transform, "imageGlowCard").AddComponent<Image>(),
                    imageBackgroundCard = Child(card.transform, "imageBackgroundCard").AddComponent<Image>()
                };
            }).ToList();
        }));

        // A card (every card has this prefab; CardUI shows its effect and grade) and the battle's mini cards.
        EngineHost.RegisterPrefab("UIWindows/Card_Default", Panel<CardUI>("Card_Default", card =>
        {
            // Ten effect sprites per CardGrade value; with three grades this would be 30.
            card.spriteCardEffect = Sprites(10 * Enum.GetValues(typeof(CardGrade)).Length);
            card.spriteCardType = Sprites(2);
            card.colorNormal = Color.white;
            card.colorDisabled = new Color(0.5f, 0.5f, 0.5f, 1f);
        }));
        // The filled and empty mini cards share CardMiniUI and ten effect sprites; only their
        // names and paths differ.
        EngineHost.RegisterPrefab("UIWindows/MiniCard_Filled", Panel<CardMiniUI>("MiniCard_Filled", mini => mini.spriteEffect = Sprites(10)));
        EngineHost.RegisterPrefab("UIWindows/MiniCard_Empty", Panel<CardMiniUI>("MiniCard_Empty", mini => mini.spriteEffect = Sprites(10)));
        EngineHost.RegisterPrefab("UIWindows/CardsMix", Window<CardsMixAnimation>("CardsMix", mix =>
        {
            mix.gameObject.AddComponent<AudioSource>();
            // Three card images, handed on as their RectTransforms, which Child always creates.
            mix.transformCards = Children<Image>(mix, "transformCards", 3).Select(i => i.rectTransform).ToArray();
        }));
        // The six particle effects share one shape: a disabled Image root with ParticleBoundary,
        // and a Particles child carrying the ParticleSystem.
        foreach (string effect in new[] { "UI_02_01", "UI_02_02_01", "UI_02_02_02", "UI_02_02_03", "UI_03_01", "UI_03_02" })
        {
            EngineHost.RegisterPrefab("UiEffects/" + effect, EngineHost.CreatePrefab(effect, go =>
            {
                go.AddComponent<Image>().enabled = false;
                go.AddComponent<ParticleBoundary>();
                new GameObject("Particles").AddComponent<ParticleSystem>().transform.SetParent(go.transform);
            }));
        }
    }

    /// <summary>A window: a Canvas root carrying the component; set fills what Blanks does not (arrays, lists, values).</summary>
    static GameObject Window<T>(string name, Action<T> set = null) where T : Component
    {
        // The setter runs before Blanks, and Blanks skips any field that is not null, so whatever
        // the setter assigns survives. Blanks never fills arrays or lists, so the setter has to
        // supply them.
        return EngineHost.CreatePrefab(name, go =>
        {
            go.AddComponent<Canvas>();
            T component = go.AddComponent<T>();
            set?.Invoke(component);
            Blanks(component);
        });
    }

    /// <summary>A panel or widget: a UI root (an Image) carrying the component.</summary>
    static GameObject Panel<T>(string name, Action<T> set = null) where T : Component
    {
        // Same order as Window, but the root gets an Image instead of a Canvas.
        return EngineHost.CreatePrefab(name, go =>
        {
            go.AddComponent<Image>();
            T component = go.AddComponent<T>();
            set?.Invoke(component);
            Blanks(component);
        });
    }

    /// <summary>
    /// A chest window with an AudioSource and the given grade; the three chest prefabs differ only
    /// in name and grade.
    /// </summary>
    static GameObject Chest(string name, ChestGrade grade)
    {
        return Window<ChestController>(name, chest =>
        {
            chest.gameObject.AddComponent<AudioSource>();
            chest.chestGrade = grade;
        });
    }

    public static GameObject Child(Component parent, string name) { return Child(parent.transform, name); }

    public static GameObject Child(Transform parent, string name)
    {
        // Passing false to SetParent keeps the child's local position, rotation and scale instead
        // of preserving its world placement.
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent, false);
        return child;
    }

    /// <summary>count children of parent, each carrying a C.</summary>
    public static C[] Children<C>(Component parent, string name, int count) where C : Component
    {
        // Children are named prefix plus index, so a count of 6 gives textPriceIAP0 to
        // textPriceIAP5. A count of 0 yields an empty array, and a negative count throws from
        // Enumerable.Range.
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i).AddComponent<C>()).ToArray();
    }

    public static GameObject[] Objects(Component parent, string name, int count)
    {
        // Like Children, but returns the bare GameObjects with no component added.
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i)).ToArray();
    }

    public static Sprite[] Sprites(int count)
    {
        // Returns count blank sprites; for example, Sprites(2) fills the two-entry art arrays
        // above.
        return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();
    }
}
