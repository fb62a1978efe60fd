/*
 * Runs the chest reward screen. It draws cards from a chest grade, saves each one to player prefs,
 * reports it to analytics and animates it turning face up. In two-card mode the player taps each
 * face-down card through PressCardFlip. In ten-card mode the cards reveal themselves one after
 * another, with each finished flip starting the next. A flip is two 90° LeanTween turns chained
 * through AnimationFlipCardStart, AnimationFlipCardFinish and AnimationFlipCardFinished, and
 * cardFlippingObject stays set for the whole flip so no second flip can start. Initialize must run
 * first; once the last card is out, Update waits before closing the canvas and destroying the
 * chest controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestUI : MonoBehaviour
{
    public GameObject twoCard;
    public GameObject tenCard;
    public RectTransform transformCardLeft;
    public RectTransform transformCardRight;
    public Image imageBackgroundCardLeft;
    public Image imageBackgroundCardRight;
    public Image imageGlowCardLeft;
    public Image imageGlowCardRight;
    public Image imageBackground;
    /// <summary>
    /// Slots for ten-card mode. ShowCard and the flip callbacks index it from 0 to 9, so it needs
    /// at least ten entries.
    /// </summary>
    public List<CardReward> listCardRewards;

    private CardsController cardsController;
    private UILayersController uiLayersController;
    private AudioSource audioSource;
    private ChestController chestController;
    private ChestGrade chestGrade;
    private Color colorBackground;

    private Vector2 finalPositionCardLeft;
    private Vector2 finalPositionCardRight;

    /// <summary>
    /// Set by AnimationSetGlowTouch; PressCardFlip ignores taps until it is true.
    /// </summary>
    private bool finishedChestUnlock;
    /// <summary>
    /// Mark which side has been revealed in two-card mode; once both are true, Update starts the
    /// close countdown.
    /// </summary>
    private bool flippedLeft;
    private bool flippedRight;
    private int cardFlippingIndex;
    /// <summary>
    /// Non-null from the moment a card is instantiated until its flip ends, which makes it the lock
    /// that ShowCard and PressCardFlip check.
    /// </summary>
    private GameObject cardFlippingObject;
    private RectTransform cardFlippingTransform;

    private StationEngineFirebase stationEngineFirebase;
    /// <summary>
    /// Duration of each 90° half of a flip, so a full flip takes twice this, 0.7 s by default.
    /// </summary>
    public float rotateTime = 0.35f;

    /// <summary>
    /// Seconds to wait after the last card is shown before closing, counted in unscaled time.
    /// </summary>
    private float timeDelayDestroy = 2f;

    private int cardCount; //2 or 10
    /// <summary>
    /// Current slot in ten-card mode, advanced by AnimationFlipCardFinished.
    /// </summary>
    private int index;
    /// <summary>
    /// Set once the tenth card finishes flipping; it drives the close countdown in Update.
    /// </summary>
    private bool showTen;

    /// <summary>
    /// Fetches the services and picks the layout, so it must be called before anything else. A
    /// count other than 2 or 10 enables neither layout and starts no animation.
    /// </summary>
    public void Initialize(ChestController chestController, ChestGrade chestGrade, int cardCount = 2)
    {
        this.cardCount = cardCount;
        audioSource = gameObject.GetComponent<AudioSource>();

        cardsController = StationInjector.the.InjectInstance<CardsController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        this.chestController = chestController;
        this.chestGrade = chestGrade;
        showTen = false;


        if(cardCount == 2)
        {
            twoCard.SetActive(true);
            tenCard.SetActive(false);

            imageGlowCardLeft.enabled = false;
            imageGlowCardRight.enabled = false;

            finalPositionCardLeft = transformCardLeft.anchoredPosition;
            finalPositionCardRight = transformCardRight.anchoredPosition;

            // Keeps the background's designed colour, then makes the background fully transparent.
            colorBackground = imageBackground.color;
            imageBackground.color = new Color(0, 0, 0, 0);

            // Enables both glows and sets finishedChestUnlock, so taps are accepted straight away.
            AnimationSetGlowTouch();
        }
        else if(cardCount == 10)
        {
            twoCard.SetActive(false);
            tenCard.SetActive(true);
            

            for(int i=0; i<listCardRewards.Count; i++)
            {
                listCardRewards[i].imageGlowCard.enabled = false;
                // Every slot gets the left card's position as its target.
                listCardRewards[i].finalPositionCard = transformCardLeft.anchoredPosition;
            }

            index = 0;
            ShowCard(index);
        }


        // Starts with no tracked particles; overrideSorting lets this canvas use its own sort
        // order instead of its parent's.
        listParticles.Clear();
        GetComponent<Canvas>().overrideSorting = true;
    }

    /// <summary>
    /// Draws, records and reveals the card for ten-card slot index, and returns at once if a flip
    /// is already running.
    /// </summary>
    private void ShowCard(int index)
    {
        if (cardFlippingObject != null)
        {
            return;
        }

        // Each drawn card is appended to the saved grade and effect lists, which grow in step, and
        // is saved before any animation runs.
        CardBase card = cardsController.DrawCard(chestGrade);
        PlayerPrefsController.cardGradeArray.Add(card.CardGrade);
        PlayerPrefsController.cardEffectArray.Add(card.CardEffect);
        PlayerPrefsController.SaveCards();

        stationEngineFirebase.SendCustomAnalitic("gainCard",
           new string[]{"currentWave","cardName"},
           new string[] { PlayerPrefsController.playerWave.ToString(), card.CardGrade.ToString() + card.CardEffect.ToString()});

        string path = cardsController.GetCardPath(card.CardEffect, card.CardGrade);
        cardFlippingObject = Instantiate(Resources.Load<GameObject>(path));
        cardFlippingTransform = cardFlippingObject.GetComponent<RectTransform>();

        if (PlayerPrefsController.isMusic)
            audioSource.Play();

        cardFlippingTransform.SetParent(listCardRewards[index].transformCard);
        cardFlippingTransform.localScale = new Vector3(1, 1, 1) * 0.7f;
        cardFlippingTransform.anchoredPosition = Vector2.zero;
        // The card starts turned 180° about Y so its face is hidden; the slot then turns 90° plus
        // 90°, bringing the total to 360° and the face forward.
        cardFlippingTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        cardFlippingObject.GetComponent<CardUI>().Initialize(card.CardEffect, card.CardGrade);
        // Kept hidden until the first half-turn leaves the slot edge-on, when
        // AnimationFlipCardFinish shows it.
        cardFlippingObject.SetActive(false);

        AnimationFlipCardStart(listCardRewards[index].transformCard);

    }

    /// <summary>
    /// Handles a tap on the left (0) or right (1) card in two-card mode. Taps are ignored while a
    /// flip runs, before the unlock, or on a side already revealed.
    /// </summary>
    public void PressCardFlip(int cardIndex)
    {
        if (cardFlippingObject != null)
        {
            return;
        }
        
        if (finishedChestUnlock == false)
        {
            return;
        }

        if (cardIndex == 0 && flippedLeft == true)
        {
            return;
        }

        if (cardIndex == 1 && flippedRight == true)
        {
            return;
        }

        cardFlippingIndex = cardIndex;


        CardBase card = null;

        // A win-wave box draws from CardData using the player's wave and the tapped side; any
        // other chest draws by grade.
        if (UIController.ISwinBox)
        {
            card = CardData.self.WinWaveDrawCard(PlayerPrefsController.playerWave, cardIndex, PlayerPrefsController.playerWave);
        }
        else
        {
            card = cardsController.DrawCard(chestGrade);
        }

        PlayerPrefsController.cardGradeArray.Add(card.CardGrade);
        PlayerPrefsController.cardEffectArray.Add(card.CardEffect);
        PlayerPrefsController.SaveCards();

        stationEngineFirebase.SendCustomAnalitic("gainCard",
           new string[] { "currentWave", "cardName" },
           new string[] { PlayerPrefsController.playerWave.ToString(), card.CardGrade.ToString() + card.CardEffect.ToString() });

        string path = cardsController.GetCardPath(card.CardEffect, card.CardGrade);
        cardFlippingObject = Instantiate(Resources.Load<GameObject>(path));
        cardFlippingTransform = cardFlippingObject.GetComponent<RectTransform>();

        switch (cardIndex)
        {
            case 0:
                if (PlayerPrefsController.isMusic)
                {
                    audioSource.Play();
                }

                flippedLeft = true;
                imageGlowCardLeft.enabled = false;
                cardFlippingTransform.SetParent(transformCardLeft);
                break;
            case 1:
                if (PlayerPrefsController.isMusic)
                {
                    audioSource.Play();
                }

                flippedRight = true;
                imageGlowCardRight.enabled = false;
                cardFlippingTransform.SetParent(transformCardRight);
                break;
        }
        cardFlippingTransform.localScale = new Vector3(1, 1, 1) * 0.7f;
        cardFlippingTransform.anchoredPosition = Vector2.zero;
        cardFlippingTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        cardFlippingObject.GetComponent<CardUI>().Initialize(card.CardEffect, card.CardGrade);
        cardFlippingObject.SetActive(false);

        switch (cardIndex)
        {
            case 0: AnimationFlipCardStart(transformCardLeft); break;
            case 1: AnimationFlipCardStart(transformCardRight); break;
        }

    }

    private void Update()
    {
        if ((flippedLeft == true) && (flippedRight == true))
        {
            // Unscaled time keeps the countdown running when Time.timeScale is 0, matching the
            // tweens' setIgnoreTimeScale. At 60 frames per second the default 2 s runs out after
            // about 120 frames.
            timeDelayDestroy -= Time.unscaledDeltaTime;
            // The win-box flag is cleared every frame once both cards are out, so later chests
            // draw by grade.
            UIController.ISwinBox = false;
            if (timeDelayDestroy <= 0)
            {
                UIManager.Instance.CloseCanvas(CanvasName.CanvasChestReward, true);
                chestController.DestroyController();
            }
        }
        else if(showTen == true)
        {
            timeDelayDestroy -= Time.unscaledDeltaTime;

            if (timeDelayDestroy <= 0)
            {
                UIManager.Instance.CloseCanvas(CanvasName.CanvasChestReward, true);
                chestController.DestroyController();
            }
        }
        
    }

    //Chest animations
    private void AnimationFadeOn()
    {
        LeanTween.color(imageBackground.rectTransform, colorBackground, 0.5f).setIgnoreTimeScale(true);
    }

    private void AnimationExplodeChest()
    {
        float durationLeft = 2f;
        float durationRight = 2f;

        LeanTweenType easeTypeExplode = LeanTweenType.easeOutElastic;
        LeanTween.move(transformCardLeft, finalPositionCardLeft, durationLeft).setIgnoreTimeScale(true).setEase(easeTypeExplode);
        LeanTween.scale(transformCardLeft, new Vector3(1f, 1f, 1f), durationLeft).setIgnoreTimeScale(true).setEase(easeTypeExplode);

        LeanTween.move(transformCardRight, finalPositionCardRight, durationRight).setIgnoreTimeScale(true).setEase(easeTypeExplode);
        LeanTween.scale(transformCardRight, new Vector3(1f, 1f, 1f), durationRight).setIgnoreTimeScale(true).setEase(easeTypeExplode);

        AnimationSetGlowTouch();
    }

    private void AnimationSetGlowTouch()
    {
        finishedChestUnlock = true;
        imageGlowCardLeft.enabled = true;
        imageGlowCardLeft.GetComponent<Animator>().SetTrigger("Refract");
        imageGlowCardRight.enabled = true;
        imageGlowCardRight.GetComponent<Animator>().SetTrigger("Refract");
    }

    //Card animations
    private void AnimationFlipCardStart(RectTransform cardTransformFlipStart)
    {
        // First half of a flip: turns the slot 90° about Y, leaving it edge-on, then calls
        // AnimationFlipCardFinish.
        LeanTween.rotateAround(cardTransformFlipStart, Vector3.up, 90, rotateTime).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinish);
    }

    private void AnimationFlipCardFinish()
    {
        // Shows the card, bursts two particle effects on its slot, hides the slot's back image and
        // turns the slot the remaining 90°.
        if(cardCount == 2)
        {
            cardFlippingObject.SetActive(true);

            if (cardFlippingIndex == 0)
            {
                ShowParticles(transformCardLeft, "UiEffects/UI_03_01");
                ShowParticles(transformCardLeft, "UiEffects/UI_03_02");
                imageBackgroundCardLeft.enabled = false;
                LeanTween.rotateAround(transformCardLeft, Vector3.up, 90, rotateTime).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinished);

            }
            else
            {
                ShowParticles(transformCardRight, "UiEffects/UI_03_01");
                ShowParticles(transformCardRight, "UiEffects/UI_03_02");
                imageBackgroundCardRight.enabled = false;
                LeanTween.rotateAround(transformCardRight, Vector3.up, 90, rotateTime).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinished);
            }
        }
        else if(cardCount == 10)
        {
            cardFlippingObject.SetActive(true);
            ShowParticles(listCardRewards[index].transformCard, "UiEffects/UI_03_01");
            ShowParticles(listCardRewards[index].transformCard, "UiEffects/UI_03_02");
            listCardRewards[index].imageBackgroundCard.enabled = false;
            LeanTween.rotateAround(listCardRewards[index].transformCard, Vector3.up, 90, rotateTime).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinished);
        }

    }

    /// <summary>
    /// Every particle instance spawned by ShowParticles, kept so OnDestroy can remove them.
    /// </summary>
    List<GameObject> listParticles = new List<GameObject>();

    private void ShowParticles(RectTransform parent, string path)
    {
        GameObject particles = Instantiate(Resources.Load(path)) as GameObject;

        RectTransform particlesTransform = particles.GetComponent<RectTransform>();
        particlesTransform.SetParent(parent);
        particlesTransform.anchoredPosition3D = Vector3.zero;
        particlesTransform.localScale = Vector3.one * 0.7f;
        listParticles.Add(particles);
    }

    private void OnDestroy()
    {
        for(int i=0; i<listParticles.Count; i++)
        {
            Destroy(listParticles[i]);
        }
        listParticles.Clear();
    }

    /// <summary>
    /// Releases the flip lock. In ten-card mode it also moves to the next slot; after slot 9
    /// finishes, index becomes 10, no card is shown and showTen starts the close countdown.
    /// </summary>
    private void AnimationFlipCardFinished()
    {
        if(cardCount == 2)
        {
            cardFlippingObject = null;
            cardFlippingTransform = null;
        }
        else if(cardCount == 10)
        {
            index += 1;
            if(index < 10)
            {
                cardFlippingObject = null;
                cardFlippingTransform = null;
                ShowCard(index);
            }
            else
            {
                cardFlippingObject = null;
                cardFlippingTransform = null;
                showTen = true;
            }
        }
    }

}
