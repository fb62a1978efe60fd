/*
 * Shows the player's owned cards as a horizontal scrolling list, with up to three active-card
 * slots. The list is either filtered to one grade by the grade buttons or, when there are no grade
 * buttons, covers all grades. UpdatePanel rebuilds the list in three steps: CardsClear destroys
 * the old widgets and empties the deck lists, LoadCards groups one grade's cards by effect with a
 * count, and ResetCards sizes the scroll content and creates one CardUI per entry. Picking a card
 * with SelectCard and then tapping a slot with ButtonSlot asks CardsController to activate it,
 * after which UpdateActiveCards redraws the slots and the list. Stored cards live in
 * PlayerPrefsController's parallel effect and grade arrays, which UpgradeCard and GetCard change
 * and save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using GameAnalyticsSDK;
using System;
using System.Collections;
using SA.Android.Manifest;

public class UIInventoryMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it refers to the most recently started menu.
    /// </summary>
    public static UIInventoryMenu instance;

    /// <summary>
    /// Canvas that ButtonClose and ButtonChest ask UIManager to close.
    /// </summary>
    public CanvasName name;

    /// <summary>
    /// True for the full inventory screen. There, cards are drawn larger, slots are not drawn in
    /// Initialize, LoadCards skips the card-type filter, no duplicate reminder is shown, and
    /// PanelCardUI's mini cards are not refreshed on close.
    /// </summary>
    public bool isMainInventory = false;

    public Color colorSelect;

    public Color colorUnSelect;

    /// <summary>
    /// Labels of the grade buttons, indexed like gradeButtons; the highlighted one is
    /// texts[selectCardsType].
    /// </summary>
    public Text[] texts;

    /// <summary>
    /// Visible width of the scroll view; ResetCards never makes the content narrower than this.
    /// </summary>
    public RectTransform lengthView;

    public RectTransform scrollContentTransform;

    /// <summary>
    /// Button i selects the CardGrade whose value is i. When the array is empty, grade filtering is
    /// off and the panel lists every grade.
    /// </summary>
    public Button[] gradeButtons;

    public RectTransform textNoCardsTransform;

    public RectTransform selectCardBg;

    /// <summary>
    /// Parent transform for each active-card slot, indexed by slot.
    /// </summary>
    public RectTransform[] transformSlot;

    /// <summary>
    /// Highlight over each slot, indexed by slot, switched by SelectCard to show where the selected
    /// card can go.
    /// </summary>
    public GameObject[] objectSelector;

    /// <summary>
    /// transformMin and transformMax are handed to each CardUI on Initialize and when a list card
    /// is selected.
    /// </summary>
    public Transform transformMin;

    public Transform transformMax;

    private MainController mainController;

    private UpgradesController upgradesController;

    private UIController uiController;

    private SfxUIController sfxUIController;

    private CardsController cardsController;

    private PanelCardUI panelCardUI;

    private UILayersController uiLayersController;
    private StationEngineFirebase stationEngineFirebase;

    /// <summary>
    /// Layer that was on top when Initialize ran; Update reacts to Escape only while this layer is
    /// still on top.
    /// </summary>
    private UILayer layer;

    /// <summary>
    /// cardsArray and cardsScriptArray hold the list's card objects and their CardUI at the same
    /// index.
    /// </summary>
    private List<GameObject> cardsArray = new List<GameObject>();

    private List<CardUI> cardsScriptArray = new List<CardUI>();

    /// <summary>
    /// cardsDeckEffect, cardsDeckCardGrade and cardsDeckAmount are parallel: entry i is one effect
    /// at one grade and how many of it are owned. The same i is given to the CardUI built for that
    /// entry and is the position UpgradeCard looks up.
    /// </summary>
    private List<CardEffect> cardsDeckEffect = new List<CardEffect>();

    private List<CardGrade> cardsDeckCardGrade = new List<CardGrade>();

    private List<int> cardsDeckAmount = new List<int>();

    /// <summary>
    /// Card object shown in each of the three slots, or null for an empty slot.
    /// </summary>
    private GameObject[] objectCardActive = new GameObject[3];

    /// <summary>
    /// Grade the list is filtered to when grade buttons exist; it also picks the button that is
    /// made non-interactable.
    /// </summary>
    private CardGrade cardGradeFilter;

    private CardEffect cardEffectSelected;

    private CardGrade cardGradeSelected;

    /// <summary>
    /// Index of the highlighted grade button and label; Start sets it to 3.
    /// </summary>
    private int selectCardsType;

    public GameObject fingerAlert_Top;
    public GameObject fingerAlert_Bottom;

    public GameObject RemindText;

    /// <summary>
    /// Called with the shared controllers before the panel is used. The list is built first, then
    /// the filter is set to button 3, and outside the main inventory the slots are drawn before the
    /// selection is cleared. When no cards are owned and the tutorial is finished, a new-gift
    /// canvas opens; closing it rebuilds the list and the slots so the gifted card appears.
    /// </summary>
    public void Initialize(MainController mainController, UIController uiController, SfxUIController sfxUIController, CardsController cardsController)
    {
        this.mainController = mainController;
        upgradesController = mainController.GetComponent<UpgradesController>();
        this.uiController = uiController;
        this.sfxUIController = sfxUIController;
        this.cardsController = cardsController;
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        this.sfxUIController.PlaySound(SfxUI.ClickDefault);
        UpdatePanel();
        ButtonCardsGradeFilter(3);
        if (!isMainInventory)
        {
            UpdateActiveCards();
            SelectCard(CardEffect.None, CardGrade.Bronze);
        }
        layer = uiLayersController.currentLayer;

        if (cardsController.CardsArray.Count <= 0 && PlayerPrefsController.CardTutorialCompleted)
        {
            // The last argument to OpenCanvas is true in any scene other than BaseScene.
            UINewGift Gift = UIManager.Instance.OpenCanvas(CanvasName.CanvasNewGift, true, SceneManager.GetActiveScene().name != "BaseScene").GetComponent<UINewGift>();
            Gift.SetUp(GiftType.New);
            if (Gift != null)
                Gift.ActionClose += () =>
                {
                    UpdatePanel();
                    UpdateActiveCards();
                };
        }
    }

    /// <summary>
    /// Shows the bottom finger hint while the card tutorial is unfinished; once it is finished,
    /// Update hides both hints every frame.
    /// </summary>
    public void Start()
    {
        instance = this;
        panelCardUI = StationInjector.the.InjectInstance<PanelCardUI>();
        selectCardsType = 3;
        if (!PlayerPrefsController.CardTutorialCompleted)
        {
            SetFingersVisable(true, false);
        }
    }


    /*==============================================================
	 * ButtonClose
    ================================================================*/
    public void ButtonClose()
    {
        // Applies the chosen slots before closing: it recomputes activated powers, wall life and
        // troop values, then pops this panel's layer and closes its canvas. Outside the store it
        // also rebuilds the fight card and hides CardFight.
        sfxUIController.PlaySound(SfxUI.ClickClose);
        cardsController.SetActivatedPowers();
        mainController.SetWallLife();
        upgradesController.UpdateTroopsValues();
        mainController.ShowOffer();
        uiLayersController.CloseLastLayer(false);
        if (!isMainInventory)
        {
            panelCardUI.UpdateMiniCards();
        }
        if(!UIStoreMercenaries.IsStore)
        {
            uiController.MakeCard();
            uiController.CardFight.SetActive(false);
            uiController.MakeTimeOK();
        }
        UIManager.Instance.CloseCanvas(name, true, true);
    }

    /// <summary>
    /// Takes the button index, which is also the CardGrade value. Example: pressing button 1 while
    /// 3 is highlighted sets label 3 to colorUnSelect, slides selectCardBg to button 1 over 0.3
    /// seconds and highlights label 1. Even when the same button is pressed again, the selection is
    /// still cleared and the list rebuilt. With no grade buttons nothing happens.
    /// </summary>
    public void ButtonCardsGradeFilter(int cardGradeFilter)
    {
        if (gradeButtons.Length > 0)
        {
            if (selectCardsType != cardGradeFilter)
            {
                if(selectCardBg)
                {
                    texts[selectCardsType].color = colorUnSelect;
                    RectTransform buttonCardsGradeFilterTransform =  gradeButtons[cardGradeFilter].GetComponent<RectTransform>();
                    int movementCount = cardGradeFilter - selectCardsType;
                    if (movementCount < 0)
                    {
                        movementCount *= -1;
                    }
                    selectCardBg.MoveTo(selectCardBg.anchoredPosition, buttonCardsGradeFilterTransform.anchoredPosition,0.3f);
                    selectCardsType = cardGradeFilter;
                    texts[selectCardsType].color = colorSelect;
                }
            }
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            SelectCard(CardEffect.None, CardGrade.Bronze);
            this.cardGradeFilter = (CardGrade)cardGradeFilter;
            UpdatePanel();
        }
    }

    /*==============================================================
	 * ButtonChest
    ================================================================*/
    public void ButtonChest()
    {
        // Applies the slot choices like ButtonClose, then closes this canvas and hands over to the
        // store through ButtonPressStore instead of popping the layer.
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        cardsController.SetActivatedPowers();
        mainController.SetWallLife();
        upgradesController.UpdateTroopsValues();
        if (!isMainInventory)
        {
            panelCardUI.UpdateMiniCards();
        }
        UIManager.Instance.CloseCanvas(name, true, true);
        uiController.ButtonPressStore(1);
    }

    /*==============================================================
	 * ButtonSlot
    ================================================================*/
    public void ButtonSlot(int slotIndex)
    {
        // Tapping a slot whose stored effect is 0 while the list is empty opens the chest when
        // inside the store, and otherwise ignores the tap.
        if (PlayerPrefsController.cardEffectActivated[slotIndex] == 0 && cardsArray.Count == 0)
        {
            if(!UIStoreMercenaries.IsStore)
            {
                return;
            }
            ButtonChest();
            return;
        }

        // A selected effect may occupy only one slot. It goes into any slot if no slot holds it
        // yet; otherwise it only goes into the slot already holding it, which swaps the grade.
        // Example: with Bronze X in slot 1, Silver X goes into slot 1, but tapping slot 0 changes
        // nothing and, outside the main inventory, shows RemindText.
        bool applyToSlot = false;

        bool selectedEffectActivated = false;

        #region check
        // selectedEffectActivated is true when the selected effect sits in any slot, whatever its
        // grade.
        if(cardEffectSelected != CardEffect.None)
        {
            for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
            {
                if (PlayerPrefsController.cardEffectActivated[i] == cardEffectSelected)
                {
                    selectedEffectActivated = true;
                    break;
                }
            }
            
            if(!isMainInventory)
            {
                if (selectedEffectActivated)
                {
                    RemindText.SetActive(true);
                    StartCoroutine("WaitClose");
                }
            }
        }
        #endregion

        // With nothing selected the slot is emptied. Its shown card is destroyed, NorMalCard is
        // called on the first list card matching the slot's effect and grade, and ActivateCard
        // receives CardEffect.None.
        if (cardEffectSelected == CardEffect.None)
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            if (objectCardActive[slotIndex] != null)
            {
                Destroy(objectCardActive[slotIndex]);
                objectCardActive[slotIndex] = null;
            }
            for (int i = 0; i < cardsArray.Count; i++)
            {
                if (cardsScriptArray[i].CardEffect == PlayerPrefsController.cardEffectActivated[slotIndex] &&
                    cardsScriptArray[i].CardGrade == PlayerPrefsController.cardGradeActivated[slotIndex])
                {
                    cardsScriptArray[i].NorMalCard();
                    break;
                }
            }
            applyToSlot = true;
        }
        else
        {
            if (!selectedEffectActivated)
            {
                applyToSlot = true;
            }
            else if (selectedEffectActivated)
            {
                if (cardEffectSelected == PlayerPrefsController.cardEffectActivated[slotIndex])
                {
                    applyToSlot = true;
                }
            }
        }
        // Applying redraws the slots and the list through UpdateActiveCards and marks the tutorial
        // completed, after which Update hides the finger hints.
        if (applyToSlot)
        {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            cardsController.ActivateCard(cardEffectSelected, cardGradeSelected, slotIndex);
            UpdateActiveCards();
            PlayerPrefsController.CardTutorialCompleted = true;
        }
    }

    /// <summary>
    /// Started by name from ButtonSlot, so renaming it breaks that call. It waits in real time, so
    /// the reminder hides after 2 seconds even when Time.timeScale is 0.
    /// </summary>
    private IEnumerator WaitClose()
    {
        yield return new WaitForSecondsRealtime(2f);
        RemindText.SetActive(false);
    }

    /// <summary>
    /// upgradeIndex is a list position looked up in cardsDeckEffect, and with grade buttons the
    /// current filter overrides the cardGradeFilter argument. The mix animation canvas opens first,
    /// then ReplaceCardsFused changes the stored cards at once; the list is not rebuilt here,
    /// FusedCard does that.
    /// </summary>
    public void UpgradeCard(int upgradeIndex, CardGrade cardGradeFilter = CardGrade.None)
    {
        if (gradeButtons.Length > 0)
        {
            cardGradeFilter = this.cardGradeFilter;
        }

        sfxUIController.PlaySound(SfxUI.ClickDefault);
        UIManager.Instance.OpenCanvas(CanvasName.CardsMix, true, false).GetComponent<CardsMixAnimation>().Initialize(this, cardsDeckEffect[upgradeIndex], cardGradeFilter);
        ReplaceCardsFused(cardsDeckEffect[upgradeIndex], cardGradeFilter);
    }

    /*==============================================================
	 * FusedCard
    ================================================================*/
    public void FusedCard()
    {
        // Only rebuilds the list; the stored cards are not touched.
        UpdatePanel();
    }

    /// <summary>
    /// Selecting the card already selected, or passing CardEffect.None, clears the selection, which
    /// is how other methods reset it. After clearing, cardGradeSelected keeps its old value; only
    /// cardEffectSelected tells whether something is selected. While the tutorial is unfinished,
    /// selecting shows the top finger hint and clearing shows the bottom one.
    /// </summary>
    public void SelectCard(CardEffect cardEffectSelected, CardGrade cardGradeSelected)
    {
        for (int i = 0; i < cardsScriptArray.Count; i++)
        {
            cardsScriptArray[i].UnselectCard();

        }
        if (this.cardEffectSelected != cardEffectSelected || this.cardGradeSelected != cardGradeSelected)
        {
            if (cardEffectSelected != CardEffect.None)
            {
                sfxUIController.PlaySound(SfxUI.ClickDefault);
                this.cardEffectSelected = cardEffectSelected;
                this.cardGradeSelected = cardGradeSelected;
                for (int i = 0; i < cardsScriptArray.Count; i++)
                {
                    if (cardsScriptArray[i].CardEffect == this.cardEffectSelected && cardsScriptArray[i].CardGrade == this.cardGradeSelected)
                    {
                        cardsScriptArray[i].SelectCard(transformMin, transformMax);
                        break;
                    }
                }
                if (!PlayerPrefsController.CardTutorialCompleted)
                {
                    SetFingersVisable(false, true);
                }

            }
            else
            {
                this.cardEffectSelected = CardEffect.None;

                SetFingersVisable(true, false);
            }
        }
        else
        {
            this.cardEffectSelected = CardEffect.None;

            SetFingersVisable(true, false);
        }

        // First slot holding the selected effect at a different grade, or -1 if none.
        int cardIndexActivated = -1;

        #region check
        if (this.cardEffectSelected != CardEffect.None)
        {
            for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
            {
                if (this.cardEffectSelected == PlayerPrefsController.cardEffectActivated[i] && this.cardGradeSelected != PlayerPrefsController.cardGradeActivated[i])
                {
                    cardIndexActivated = i;
                    break;
                }
            }
        }
        #endregion

        #region selectionActivated
        // With nothing selected, every slot highlight is off. If no slot holds the selected effect
        // at another grade, all highlights light; otherwise only that slot's does. Example: with
        // slots X-Bronze, empty, Y-Gold, selecting X-Silver lights only slot 0, and selecting Z
        // lights all three.
        for (int i = 0; i < objectSelector.Length; i++)
        {
            if (this.cardEffectSelected == CardEffect.None)
            {
                objectSelector[i].SetActive(false);
            }
            else
            {
                if (cardIndexActivated == -1)
                {
                    objectSelector[i].SetActive(true);
                }
                else
                {
                    if (i == cardIndexActivated)
                    {
                        objectSelector[i].SetActive(true);
                    }
                    else
                    {
                        objectSelector[i].SetActive(false);
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Hidden by OpenComposePanel while the compose panel is shown.
    /// </summary>
    public GameObject windowPanel;
    private void Update()
    {
        // UILayer equality compares index, instance and disableLastLayer, so this fires only while
        // the stored layer is still the top entry.
        if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer)
        {
            ButtonClose();
        }
      
        if (PlayerPrefsController.CardTutorialCompleted)
        {
            SetFingersVisable(false, false);
        }
    }

    /// <summary>
    /// Taps the first slot that has no card object shown, as if the player pressed it; with every
    /// slot filled nothing happens.
    /// </summary>
    public void Add()
    {
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            if (objectCardActive[i] == null)
            {
                ButtonSlot(i);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the slot cards from the activated effect and grade arrays, destroying each old one
    /// first. Each new card is loaded from Resources by CardsController's path, centred in its
    /// slot, given an amount of 1, made not a button, and its effect image ignores raycasts. The
    /// list is rebuilt afterwards because ResetCards disables list cards that now sit in a slot.
    /// </summary>
    private void UpdateActiveCards()
    {
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            if (objectCardActive[i] != null)
            {
                Destroy(objectCardActive[i]);
                objectCardActive[i] = null;
            }
            if (PlayerPrefsController.cardEffectActivated[i] != CardEffect.None)
            {
                #region createCard
                string cardPath = cardsController.GetCardPath(PlayerPrefsController.cardEffectActivated[i], PlayerPrefsController.cardGradeActivated[i]);
                objectCardActive[i] = GameObject.Instantiate(Resources.Load(cardPath)) as GameObject;
                RectTransform card = objectCardActive[i].GetComponent<RectTransform>();
                card.SetParent(transformSlot[i]);
                card.anchoredPosition = Vector2.zero;
                // Slot cards use 0.85 in the main inventory and 0.6 elsewhere, unlike the list's
                // 0.8 and 0.6.
                float cardScale = 0.85f;
                if (!isMainInventory)
                {
                    cardScale = 0.6f; 
                }
                CardUI cardUI = objectCardActive[i].GetComponent<CardUI>();
                cardUI.Initialize(this, i, PlayerPrefsController.cardEffectActivated[i], PlayerPrefsController.cardGradeActivated[i], 1, false, scrollContentTransform, cardScale, transformMin, transformMax);
                cardUI.imageEffect.raycastTarget = false;
                #endregion
            }
        }
        SelectCard(CardEffect.None, CardGrade.Bronze);
        UpdatePanel();
    }

    /*==============================================================
	 * UpdatePanel
    ================================================================*/
    private void UpdatePanel()
    {
        #region cards
        // With grade buttons, only the filtered grade is listed and its button is made
        // non-interactable. Without them every grade is listed, and since each LoadCards call
        // appends, the order of the calls is the list order.
        if (gradeButtons.Length > 0)
        {
            for (int i = 0; i < gradeButtons.Length; i++)
            {
                gradeButtons[i].interactable = true;
            }
            gradeButtons[(int)cardGradeFilter].interactable = false;
            CardsClear();
            LoadCards(cardGradeFilter);
        }
        else
        {
            CardsClear();
            LoadCards(CardGrade.Gold);
            LoadCards(CardGrade.Silver);
            LoadCards(CardGrade.Bronze);
            LoadCards(CardGrade.Tin);
            LoadCards(CardGrade.Iron);
        }
        ResetCards();
        #endregion
    }

    /*==============================================================
	 * ReplaceCardsFused
    ================================================================*/
    private void ReplaceCardsFused(CardEffect cardEffect, CardGrade cardGrade)
    {
        // Fuses three cards of one effect and grade into one of the next CardGrade value. Each of
        // three passes removes the first match from both stored arrays together, keeping them
        // aligned. If fewer than three match, only those are removed and the upgraded card is
        // still added. The analytics event carries the wave and the new grade joined to the effect
        // name.
        CardGrade cardUpgrade = cardGrade + 1;
        int indexMax = 3;
        for (int i = 0; i < indexMax; i++)
        {
            for (int j = 0; j < PlayerPrefsController.cardEffectArray.Count; j++)
            {
                if (PlayerPrefsController.cardEffectArray[j] == cardEffect && PlayerPrefsController.cardGradeArray[j] == cardGrade)
                {
                    PlayerPrefsController.cardEffectArray.RemoveAt(j);
                    PlayerPrefsController.cardGradeArray.RemoveAt(j);
                    break;
                }
            }
        }

        stationEngineFirebase.SendCustomAnalitic(name:"upgradeCard", 
            eventFields: new string[] {"currentWave", "cardName"}, 
            fieldValues: new string[] {PlayerPrefsController.playerWave.ToString(), cardUpgrade.ToString()+cardEffect.ToString()});
        PlayerPrefsController.cardEffectArray.Add(cardEffect);
        PlayerPrefsController.cardGradeArray.Add(cardUpgrade);
        PlayerPrefsController.SaveCards();
    }

    /*==============================================================
	 * CardsClear
    ================================================================*/
    private void CardsClear()
    {
        // CardsController.UpdateCards runs before LoadCards reads CardsController.CardsArray; the
        // list's card objects are then destroyed and all five list-side lists emptied.
        cardsController.UpdateCards();
        if (cardsArray.Count > 0)
        {
            for (int i = 0; i < cardsArray.Count; i++)
            {
                Destroy(cardsArray[i]);
            }
            cardsArray.Clear();
            cardsScriptArray.Clear();
        }
        cardsDeckEffect.Clear();
        cardsDeckAmount.Clear();
        cardsDeckCardGrade.Clear();
    }

    /*==============================================================
	 * LoadCards
    ================================================================*/
    private void LoadCards(CardGrade cardGradeFilter)
    {
        // Appends one entry per distinct effect at the given grade, counting duplicates. Only
        // entries added in this call are searched, from cardDeckCount on, so an effect already
        // seen at another grade gets its own entry. Example: X-Gold, X-Gold, X-Silver loaded for
        // Gold then Silver give (X, Gold, 2) and (X, Silver, 1). In the store, outside the main
        // inventory, only Offensive cards are listed on the attack screen and only Defensive cards
        // otherwise.
        CardType cardType = CardType.Defensive;

        if(MainController.worldScreen == WorldScreen.Attack)
        {
            cardType = CardType.Offensive;
        }

        int cardDeckCount = cardsDeckEffect.Count;
        for (int i = 0; i < cardsController.CardsArray.Count; i++)
        {
            if (!UIStoreMercenaries.IsStore || isMainInventory || cardsController.CardsArray[i].CardType == cardType)
            {
                if (cardsController.CardsArray[i].CardGrade == cardGradeFilter)
                {
                    int cardsIndex = -1;
                    for (int j = cardDeckCount; j < cardsDeckEffect.Count; j++)
                    {
                        if (cardsDeckEffect[j] == cardsController.CardsArray[i].CardEffect)
                        {
                            cardsIndex = j;
                            break;
                        }
                    }
                    if (cardsIndex >= 0)
                    {
                        int cardAmount = cardsDeckAmount[cardsIndex];
                        cardAmount++;
                        cardsDeckAmount[cardsIndex] = cardAmount;
                    }
                    else
                    {
                        cardsDeckEffect.Add(cardsController.CardsArray[i].CardEffect);
                        cardsDeckAmount.Add(1);
                        cardsDeckCardGrade.Add(cardGradeFilter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws one card from an Iron chest, appends it to the stored grade and effect arrays
    /// together, saves, and rebuilds the list.
    /// </summary>
    public void GetCard()
    {
        CardBase card = cardsController.DrawCard(ChestGrade.Iron);
        PlayerPrefsController.cardGradeArray.Add(card.CardGrade);
        PlayerPrefsController.cardEffectArray.Add(card.CardEffect);
        PlayerPrefsController.SaveCards();
        UpdatePanel();
    }

    #region reset
    /*==============================================================
	 * ResetCards
    ================================================================*/
    private void ResetCards()
    {
        // Card width 230, gap 10 and edge margin 10 are scaled by 0.8 in the main inventory or 0.6
        // elsewhere. Content width is n cards plus two margins plus n-1 gaps; for 5 cards at 0.8
        // that is 5*184 + 2*8 + 4*8 = 968. The content is never narrower than lengthView, and its
        // x position is half the excess width, which is 0 when the cards fit.
        float cardSizeX = 230f;
        float paddingX = 10f;
        float leftSideX = 10;
        float cardScale = 0.8f;
        if (!isMainInventory)
        {
            cardScale = 0.6f;
        }
        cardSizeX = cardSizeX * cardScale;
        paddingX = paddingX * cardScale;
        leftSideX = leftSideX * cardScale;

        float contentSize = cardSizeX * cardsDeckEffect.Count + leftSideX * 2 + paddingX * (cardsDeckEffect.Count - 1);
        RectTransform parentScrollView = scrollContentTransform;
        Vector2 size = scrollContentTransform.sizeDelta;
        if (contentSize > lengthView.sizeDelta.x)
        {
            size.x = contentSize;
            scrollContentTransform.sizeDelta = size;
        }
        else
        {
            size.x = lengthView.sizeDelta.x;
            scrollContentTransform.sizeDelta = size;
        }
        parentScrollView.anchoredPosition = new Vector2((size.x - lengthView.sizeDelta.x) * 0.5f, parentScrollView.anchoredPosition.y);
        for (int i = 0; i < cardsDeckEffect.Count; i++)
        {
            string cardPath = cardsController.GetCardPath(cardsDeckEffect[i], cardsDeckCardGrade[i]);
            GameObject newCard = GameObject.Instantiate(Resources.Load(cardPath)) as GameObject;
            RectTransform card = newCard.GetComponent<RectTransform>();
            card.SetParent(scrollContentTransform);
            CardUI cardUI = newCard.GetComponent<CardUI>();
            bool isButton = true;
            // List cards are buttons, unlike slot cards; i is the same position UpgradeCard looks
            // up in cardsDeckEffect.
            cardUI.Initialize(this, i, cardsDeckEffect[i], cardsDeckCardGrade[i], cardsDeckAmount[i], isButton, scrollContentTransform, cardScale, transformMin, transformMax);
            cardsArray.Add(newCard);
            cardsScriptArray.Add(cardUI);
        }

        if (cardsDeckEffect.Count > 0)
        {
            textNoCardsTransform.gameObject.SetActive(false);
            #region DisableCards
            // DisableCard is called on each list card whose effect and grade sit in any slot.
            for (int i = 0; i < cardsArray.Count; i++)
            {
                for (int j = 0; j < PlayerPrefsController.cardEffectActivated.Length; j++)
                {
                    if (cardsScriptArray[i].CardEffect == PlayerPrefsController.cardEffectActivated[j] && cardsScriptArray[i].CardGrade == PlayerPrefsController.cardGradeActivated[j])
                    {
                        cardsScriptArray[i].DisableCard();
                        break;
                    }
                }
            }
            #endregion
        }
        else
        {
            textNoCardsTransform.gameObject.SetActive(true);
        }
    }
    #endregion
    
    /// <summary>
    /// When the list is empty, raises an item-lack notification for one BronzeCard.
    /// </summary>
    void tryCreateVideoGift()
    {
        if (cardsArray.Count == 0)
        {
            NotificationManager.RaiseItemLack(items: Items.BronzeCard, 1, showWindow: "");
        }
    }

    /// <summary>
    /// Does nothing unless both finger objects are assigned.
    /// </summary>
    private void SetFingersVisable(bool bottomVisable, bool topVisable)
    {
        if(fingerAlert_Bottom != null && fingerAlert_Top != null)
        {
            fingerAlert_Bottom.SetActive(bottomVisable);
            fingerAlert_Top.SetActive(topVisable);
        }
    }

    public GameObject CardComposePanel;
    public CardCompose compose;

    /// <summary>
    /// Shows the compose panel, hands it the same controllers Initialize received, and hides
    /// windowPanel.
    /// </summary>
    public void OpenComposePanel()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        CardComposePanel.SetActive(true);
        compose.OpenPanel(mainController,
            uiController,
            sfxUIController,
            cardsController);
        windowPanel.SetActive(false);
    }
}
