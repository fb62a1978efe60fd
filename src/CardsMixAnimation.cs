/*
 * Plays the three-into-one card fusion in a UI canvas and then hands control back to the inventory
 * menu. Initialize must be called first: it fetches the controllers, freezes the game, works out
 * the next grade and spawns three copies of the source card. A chain of unscaled LeanTween
 * callbacks then moves through show, merge, glow, reveal and exalt. That chain ends in DestroyMe,
 * which unfreezes the game, notifies UIInventoryMenu and closes the canvas. For a Gold result the
 * chain stops early, and DestroyMe runs only through CloseCanvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardsMixAnimation : MonoBehaviour
{
    public Image imageBackground;
    public RectTransform[] transformCards; //Poseciones de cartas para combinar
    public RectTransform transformCardResult;
    public Image imageMixEffect;

    /// <summary>
    /// Has a fixed size of three. Later loops walk all three entries, so transformCards must supply
    /// exactly three positions.
    /// </summary>
    RectTransform[] transformCardsMerge = new RectTransform[3]; //Cartas a combinar

    private TimeController timeController;
    private CardsController cardsController; //Guarda el controlador de cartas
    private UILayersController uiLayersController;
    private UIInventoryMenu uiInventoryMenu;

    private AudioSource audioSource;

    Color colorBackground;

    RectTransform transformCardResultMerge;
    CardEffect newCardEffect;
    CardGrade newCardGrade;

    public GameObject Return;
    public GameObject Texiao;

    void Awake()
    {

    }

    public void Initialize(UIInventoryMenu uiInventoryMenu, CardEffect cardEffect, CardGrade cardGrade)
    {
        cardsController = StationInjector.the.InjectInstance<CardsController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        audioSource = gameObject.GetComponent<AudioSource>();
        timeController = StationInjector.the.InjectInstance<TimeController>();
        timeController.FreezeGame();

        this.uiInventoryMenu = uiInventoryMenu; //Guardamos menu para actualizar contenido de las catas

        colorBackground = imageBackground.color; //colorBackground

        Color clearColor = new Color(0.0f, 0.0f, 0.0f, 0.0f); //Transparente

        imageBackground.color = clearColor; //Transparente
        imageMixEffect.color = clearColor; //Transparente
        imageMixEffect.enabled = false;

        newCardEffect = cardEffect;

        Texiao.SetActive(false);

        // The result grade is the source enum value plus one, except that Tin wraps to Bronze.
        if (cardGrade != CardGrade.Tin)
        {
            newCardGrade = (CardGrade)((int)cardGrade + 1);
        }
        else
        {
            newCardGrade = CardGrade.Bronze;
        }

        SpawnCardsToMix(cardGrade);

        Return.SetActive(false);
    }

    /// <summary>
    /// Seleccionamos la prefabricada en base al tipo
    /// </summary>
    /// <param name="cardGrade"></param>
    private void SpawnCardsToMix(CardGrade cardGrade)
    {
        string path = cardsController.GetCardPath(newCardEffect, cardGrade);

        // Each copy starts at a near-zero scale, so it stays invisible until ShowCards scales it
        // to 1.
        for (int i = 0; i < transformCards.Length; i++)
        {
            GameObject card = Instantiate(Resources.Load<GameObject>(path));

            RectTransform rectTransformCards = card.GetComponent<RectTransform>();

            rectTransformCards.SetParent(transformCards[i]);
            rectTransformCards.localScale = new Vector3(0.001f, 0.001f, 0.001f);
           
            rectTransformCards.anchoredPosition = Vector2.zero;

            transformCardsMerge[i] = rectTransformCards;

            card.GetComponent<CardUI>().Initialize(newCardEffect, cardGrade, null, 1);
        }

        // Every tween and delay here ignores time scale, so the sequence plays while the game is
        // frozen.
        LeanTween.delayedCall(0.5f, ShowCards).setIgnoreTimeScale(true);
    }

    private void ShowCards()
    {
        LeanTween.color(imageBackground.rectTransform, colorBackground, 0.5f).setIgnoreTimeScale(true); //Show BackgroundColor

        for (int i = 0; i < transformCardsMerge.Length; i++)
        {
            LeanTween.scale(transformCardsMerge[i], new Vector3(1.0f, 1.0f, 1.0f), 0.65f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeOutElastic);
        }

        LeanTween.delayedCall(0.7f, MergeCards).setIgnoreTimeScale(true);

    }

    private void MergeCards()
    {
        for (int i = 0; i < transformCardsMerge.Length; i++)
        {
            // Puts every card under the first position so that all of them tween to one shared
            // point.
            transformCardsMerge[i].SetParent(transformCards[0]);
            LeanTween.move(transformCardsMerge[i], Vector3.zero, 1.0f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInElastic);
        }

        // Runs 0.8 s into the 1.0 s move, so the glow starts before the cards finish meeting.
        LeanTween.delayedCall(0.8f, GlowMix).setIgnoreTimeScale(true);

    }

    private void GlowMix()
    {
        audioSource.Play();

        imageMixEffect.enabled = true;

        LeanTween.color(imageMixEffect.rectTransform, new Color(1.0f, 1.0f, 1.0f, 1.0f), 0.8f).setIgnoreTimeScale(true).setOnComplete(ShowNewCard);
    }

    private void ShowNewCard()
    {
        #region DestroyAnteriorCard

        // The three source cards are destroyed while the glow covers them at full opacity.
        for (int i = 0; i < transformCardsMerge.Length; i++)
        {
            Destroy(transformCardsMerge[i].gameObject);
        }
        #endregion

        #region ShowMergedCard
        GameObject card = Instantiate(Resources.Load<GameObject>( cardsController.GetCardPath(newCardEffect, newCardGrade)));

        RectTransform rectTransformCards = card.GetComponent<RectTransform>();
        rectTransformCards.SetParent(transformCards[0]);
        rectTransformCards.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        rectTransformCards.anchoredPosition = Vector2.zero;

        transformCardResultMerge = rectTransformCards;

        card.GetComponent<CardUI>().Initialize(newCardEffect, newCardGrade, null, 1);

        #endregion

        // Fades the glow back to transparent. ExaltNewCard is chained to run when the fade ends.
        LeanTween.color(imageMixEffect.rectTransform, new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.8f).setIgnoreTimeScale(true).setOnComplete(ExaltNewCard);

		if (newCardGrade == CardGrade.Silver || newCardGrade == CardGrade.Gold)
		{
            Texiao.SetActive(true);
            SfxUIController.instance.PlaySound(SfxUI.ComposeGold);
        }
		else
		{
            Texiao.SetActive(false);
        }
    }

    private void ExaltNewCard()
    {       
        LeanTween.scale(transformCardResultMerge, new Vector3(1.3f, 1.3f, 1.3f), 0.35f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInOutSine); //1.3 1.3 1.3
		// A Gold result waits for the Return object instead of closing on its own timer.
		if (newCardGrade == CardGrade.Gold)
		{
            Return.SetActive(true);
        }
		else
		{
            LeanTween.delayedCall(1.0f, DestroyMe).setIgnoreTimeScale(true);
        }

    }

    private void DestroyMe()
    {
        timeController.UnfreezeGame();
        //Fused card completed
        uiInventoryMenu.FusedCard();

        // The compose panel is refreshed only when one exists.
        if (uiInventoryMenu.CardComposePanel != null)
        {
            uiInventoryMenu.CardComposePanel.GetComponent<CardCompose>().UpdatePanel();
        }


        UIManager.Instance.CloseCanvas(CanvasName.CardsMix, true, true);

        
    }

    public void CloseCanvas()
	{
        // Defers DestroyMe by a short unscaled delay instead of calling it directly.
        LeanTween.delayedCall(0.01f, DestroyMe).setIgnoreTimeScale(true);
	}

}
