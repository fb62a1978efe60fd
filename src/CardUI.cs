/*
 * Presents one inventory card: it shows the card's effect icon, type icon, bonus percentage and
 * localized description, prints the number of owned copies, and spawns grade-specific particle
 * effects under transformSelectorParent. The full Initialize connects the card to a
 * UIInventoryMenu, while the short one only fills in the display. Pointer callbacks and Update
 * share isPointerDown and two timers. A short press selects the card in the menu, and a horizontal
 * drag is passed to contentView so the list scrolls. While the menu's CardComposePanel is active,
 * a click offers the card to the CardCompose component.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
using UnityEngine.EventSystems;

public class CardUI : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    public CardEffect CardEffect
    {
        get { return cardEffect; }
    }

    public CardGrade CardGrade
    {
        get { return cardGrade; }
    }

    /// <summary>
    /// Laid out in blocks of ten sprites per grade, matching the index UpdateCardInfo computes.
    /// </summary>
    public Sprite[] spriteCardEffect;
    /// <summary>
    /// Only two entries are read: index 0 for effect values below 6 or above 10, and index 1 for
    /// values 6 to 10.
    /// </summary>
    public Sprite[] spriteCardType;
    public Color colorDisabled;
    public Color colorNormal;
    public Image imageEffect;
    public Image imageType;
    public GameObject buttonUpgrade;
    public Text textCounter;
    public Text textEffect;
    public Text textEffectDescription;
    public RectTransform transformSelectorParent;

    private UIInventoryMenu uiInventoryMenu;
    private CardEffect cardEffect;
    private CardGrade cardGrade;
    private int cardIndex;
    private bool isInteractive;
    private bool isUpgrading;
    private GameObject objectSelectParticles;
    private GameObject starParticles;
    private float timeToStartCardDragCounter;
    private float timeToMakeClickCounter;
    private bool isPointerDown;
    public GameObject RedPoint;

    /// <summary>
    /// Full setup for an inventory card. It stores the menu, index, effect and grade, fills the
    /// texts and sprites, resizes the card and spawns the grade's star effect. With the default
    /// scaling of 0, both the card's size and its scale become zero. transformMin and transformMax
    /// are handed on to the effect's ParticleBoundary.
    /// </summary>
    public void Initialize(UIInventoryMenu uiInventoryMenu, int cardIndex, CardEffect cardEffect, CardGrade cardGrade, int amountCards, bool isInteractive,
        RectTransform contentView = null, float scaling = 0, Transform transformMin = null, Transform transformMax = null)
    {
        nowhaveCard = amountCards;
        this.uiInventoryMenu = uiInventoryMenu;
        // The format groups thousands and always shows at least one digit: 1234 gives "1,234" and
        // 0 gives "0".
        textCounter.text = amountCards.ToString("###,##0");

        this.contentView = contentView;
        this.cardIndex = cardIndex;
        this.cardEffect = cardEffect;
        this.cardGrade = cardGrade;

        this.isInteractive = isInteractive;
        // A non-interactive card hides its own background Image, and the pointer handlers that
        // check isInteractive ignore it.
        if (!this.isInteractive)
        {
            gameObject.GetComponent<Image>().enabled = false;
        }
        // Every branch hides both the upgrade button and the red point, whatever the count.
        switch (cardGrade)
        {
            case CardGrade.Bronze:
            case CardGrade.Silver:
                if (amountCards >= 3)
                {
                    buttonUpgrade.SetActive(false);
                    RedPoint.SetActive(false);
                }
                else
                {
                    RedPoint.SetActive(false);
                    buttonUpgrade.SetActive(false);
                }
                break;
            default:
                RedPoint.SetActive(false);
                buttonUpgrade.SetActive(false);
                break;
        }
        UpdateCardInfo();

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // Both the size and the scale are multiplied, so the visible size changes by the square of
        // the factor: scaling 0.5 halves sizeDelta and halves the scale, leaving a quarter of the
        // original width on screen.
        rectTransform.sizeDelta = rectTransform.sizeDelta * scaling;
        rectTransform.localScale = scaling * Vector3.one;

        string strEffectParticlesName = "UiEffects/UI_02_02_01";

        // Silver and Gold each get their own effect prefab. Bronze, Iron, Tin and any other grade
        // keep the default path set above.
        switch (cardGrade)
        {
            case CardGrade.Bronze:
                strEffectParticlesName = "UiEffects/UI_02_02_01";
                break;
            case CardGrade.Silver:
                strEffectParticlesName = "UiEffects/UI_02_02_02";
                break;
            case CardGrade.Gold:
                strEffectParticlesName = "UiEffects/UI_02_02_03";
                break;
            case CardGrade.Iron:
                strEffectParticlesName = "UiEffects/UI_02_02_01";
                break;
            case CardGrade.Tin:
                strEffectParticlesName = "UiEffects/UI_02_02_01";
                break;
        }
        // The effect is created unparented and then placed under transformSelectorParent.
        // OnDestroy removes it again together with the card.
        starParticles = Instantiate(Resources.Load(strEffectParticlesName)) as GameObject;

        var starParticlesTransform = starParticles.GetComponent<RectTransform>();

        starParticles.GetComponent<ParticleBoundary>().SetParticleBoundary(transformMin, transformMax);

        starParticlesTransform.SetParent(transformSelectorParent);
        starParticlesTransform.anchoredPosition = Vector2.zero;
        starParticlesTransform.localScale = new Vector3(1, 1, 1);
    }

    public GameObject fingerAlert;

    /// <summary>
    /// Display-only setup. The card is non-interactive, the upgrade button is hidden, and no menu,
    /// index, copy count or particle effect is set.
    /// </summary>
    public void Initialize(CardEffect cardEffect, CardGrade cardGrade,
        RectTransform contentView = null, int amountCards = 1)
    {
        this.cardEffect = cardEffect;
        this.cardGrade = cardGrade;
        isInteractive = false;
        buttonUpgrade.SetActive(false);
        textCounter.text = amountCards.ToString("###,##0");
        UpdateCardInfo();
    }

    /// <summary>
    /// Greys out every tinted element and stops the guarded pointer input. NorMalCard is its
    /// inverse and restores colorNormal.
    /// </summary>
    public void DisableCard()
    {
        isInteractive = false;
        gameObject.GetComponent<Image>().enabled = false;
        imageEffect.color = colorDisabled;
        imageType.color = colorDisabled;
        textCounter.color = colorDisabled;
        textEffect.color = colorDisabled;
        textEffectDescription.color = colorDisabled;
    }
    public void NorMalCard()
    {
        isInteractive = true;
        gameObject.GetComponent<Image>().enabled = true;
        imageEffect.color = colorNormal;
        imageType.color = colorNormal;
        textCounter.color = colorNormal;
        textEffect.color = colorNormal;
        textEffectDescription.color = colorNormal;
    }

    /// <summary>
    /// isUpgrading is never cleared in this class, so each card instance sends at most one
    /// UpgradeCard request, however often the button is pressed.
    /// </summary>
    public void ButtonPressUpgrade()
    {
        if (!isUpgrading)
        {
            isUpgrading = true;
            uiInventoryMenu.UpgradeCard(cardIndex, cardGrade);
        }
    }

    /// <summary>
    /// Each call spawns a fresh selection effect with a fixed 30×40 size. Only the newest one is
    /// kept in objectSelectParticles, and that is the one UnselectCard destroys.
    /// </summary>
    public void SelectCard(Transform transformMin = null, Transform transformMax = null)
    {
        objectSelectParticles = Instantiate(Resources.Load("UiEffects/UI_02_01")) as GameObject;
        RectTransform rectTransform = objectSelectParticles.GetComponent<RectTransform>();

        objectSelectParticles.GetComponent<ParticleBoundary>().SetParticleBoundary(transformMin, transformMax);

        rectTransform.SetParent(transformSelectorParent);
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.localScale = new Vector3(1, 1, 1);
        rectTransform.sizeDelta = new Vector2(30, 40);
    }

    private void OnDestroy()
    {
        if (starParticles != null)
        {
            Destroy(starParticles);
        }
    }

    public void UnselectCard()
    {
        if (objectSelectParticles != null)
        {
            Destroy(objectSelectParticles);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isInteractive)
        {
            isPointerDown = true;
        }
    }
    /// <summary>
    /// A click selects the card only when it is interactive, the press-time counter is at most
    /// timeToMakeClick (0.2 s), and the compose panel is absent or closed. It then calls SelectCard
    /// and Add on the menu, in that order.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isInteractive)
        {
            if (timeToMakeClickCounter <= timeToMakeClick)
            {
                if (uiInventoryMenu.CardComposePanel == null || !uiInventoryMenu.CardComposePanel.activeSelf)
                {

                    uiInventoryMenu.SelectCard(cardEffect, cardGrade);
                    uiInventoryMenu.Add();
                }
            }
        }

        // This check runs regardless of isInteractive, so while the compose panel is open the card
        // is offered to it through CanUpLevel.
        if (uiInventoryMenu != null && uiInventoryMenu.CardComposePanel != null && uiInventoryMenu.CardComposePanel.activeSelf == true)
        {
            CanUpLevel();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isInteractive)
        {
            isPointerDown = false;
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (isInteractive)
        {
            isPointerDown = false;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }
    public void OnDrag(PointerEventData eventData)
    {
        // Unity's object-to-bool conversion makes this true only when a live contentView was
        // supplied. Each drag frame shifts it by the pointer's horizontal delta, so dragging a
        // card scrolls the row sideways.
        if (!!contentView)
        {
            Debug.Log("OnDrag");
            Vector2 contentPosition = contentView.anchoredPosition;
            contentPosition.x += eventData.delta.x;
            contentView.anchoredPosition = contentPosition;
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
    }
    public void OnScroll(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Both timers run only while the pointer is held, and drop to zero once it is released or
    /// leaves the card. After the drag timer reaches timeToStartCardDrag (0.4 s), StartDrag is
    /// called on every further frame of the hold.
    /// </summary>
    private void Update()
    {
        if (isPointerDown)
        {
            timeToMakeClickCounter += Time.deltaTime;
        }
        else
        {
            timeToMakeClickCounter = 0;
        }

        if (isPointerDown)
        {
            timeToStartCardDragCounter += Time.deltaTime;
            if (timeToStartCardDragCounter >= timeToStartCardDrag)
            {
                StartDrag();
            }
        }
        else
        {
            timeToStartCardDragCounter = 0;
        }
    }

    /// <summary>
    /// Effects are 1-based and each grade spans ten sprites: a grade with value 1 and effect 3
    /// gives 10 × 1 + 2 = 12.
    /// </summary>
    private void UpdateCardInfo()
    {
        int spriteIndex = (10 * (int)cardGrade) + ((int)cardEffect - 1);
        imageEffect.sprite = spriteCardEffect[spriteIndex];

        spriteIndex = 0;
        if ((int)cardEffect < 6)
        {
            spriteIndex = 0;
        }
        else if ((int)cardEffect < 11)
        {
            spriteIndex = 1;
        }
        imageType.sprite = spriteCardType[spriteIndex];

        // The bonus text reads the grade's table at effect − 1 and prints it with no decimals
        // between a plus and a percent sign, so 25 becomes "+25%". A grade outside these five
        // leaves the text as it was.
        switch (cardGrade)
        {
            case CardGrade.Bronze:
                textEffect.text = "+" + ConfigPrefsController.cardsEffectBronze[(int)cardEffect - 1].ToString("##0") + "%";
                break;
            case CardGrade.Silver:
                textEffect.text = "+" + ConfigPrefsController.cardsEffectSilver[(int)cardEffect - 1].ToString("##0") + "%";
                break;
            case CardGrade.Gold:
                textEffect.text = "+" + ConfigPrefsController.cardsEffectGold[(int)cardEffect - 1].ToString("##0") + "%";
                break;
            case CardGrade.Iron:
                textEffect.text = "+" + ConfigPrefsController.cardsEffectIron[(int)CardEffect - 1].ToString("##0") + "%";
                break;
            case CardGrade.Tin:
                textEffect.text = "+" + ConfigPrefsController.cardsEffectTin[(int)CardEffect - 1].ToString("##0") + "%";
                break;
        }

        // The key uses the 0-based effect, so effect 3 reads "CARDS/card_effect_2".
        textEffectDescription.text = I2.Loc.ScriptLocalization.Get("CARDS/card_effect_" + ((int)cardEffect - 1));
    }

    private void StartDrag()
    {
    }
    private void FinishDrag()
    {
    }

    /// <summary>
    /// Copy count stored by the full Initialize; the short Initialize leaves it unchanged.
    /// </summary>
    public int nowhaveCard = 0;
    /// <summary>
    /// Hands this card to the open CardCompose panel. Non-Gold cards are passed with their effect
    /// sprite, grade and effect through SetSpriteInAdd. A Gold card only triggers MakeShow.
    /// </summary>
    public void CanUpLevel()
    {
        if (uiInventoryMenu != null && uiInventoryMenu.CardComposePanel.activeSelf == true)
        {
            if (cardGrade != CardGrade.Gold)
            {
                uiInventoryMenu.CardComposePanel.GetComponent<CardCompose>().SetSpriteInAdd(this, imageEffect.sprite, cardGrade, cardEffect);
            }
            else
            {
                uiInventoryMenu.CardComposePanel.GetComponent<CardCompose>().MakeShow();
            }
        }
    }

    /// <summary>
    /// Exposes the selector parent's GameObject, the same object the particle effects are parented
    /// under.
    /// </summary>
    public GameObject TutiTargetObj { get { return transformSelectorParent.gameObject; } }

    private RectTransform contentView;

    /// <summary>
    /// Seconds a press must last before dragging starts, and the longest press that still counts as
    /// a click.
    /// </summary>
    private float timeToStartCardDrag = 0.4f;
    private float timeToMakeClick = 0.2f;
}
