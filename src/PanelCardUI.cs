/*
 * Builds the row of small card icons for the card effects currently activated, and hides them
 * again when the card controller applies the powers. The panel registers itself with
 * StationInjector on Awake, undoes that on destroy, and resolves the CardsController in Start.
 * UpdateMiniCards clears the icons it made before, creates one filled icon per active effect
 * showing the value for its grade, and keeps a single empty placeholder while free slots remain.
 * HideMiniCards hides the placeholder and then hands off to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCardUI : MonoBehaviour
{
    /// <summary>
    /// Holder for the empty placeholder icon; it is shown only while fewer than CARD_SLOTS effects
    /// are active.
    /// </summary>
    public RectTransform rectSelect;
    /// <summary>
    /// Parent of the filled icons created by UpdateMiniCards.
    /// </summary>
    public RectTransform rectContent;

    /// <summary>
    /// Filled icons from the last rebuild, packed from index 0; entries past filledCardCount stay
    /// null.
    /// </summary>
    GameObject[] cardsActive = new GameObject[PlayerPrefsController.CARD_SLOTS];
    int filledCardCount;
    CardsController cardsController;

	void Awake()
	{
		StationInjector.the.SetObject<PanelCardUI>(this);
	}

	void Start()
	{
        cardsController = StationInjector.the.InjectInstance<CardsController>();

        filledCardCount = 0;
        // Only the Attack and Defend screens rebuild the icons on start, and only once tutorial
        // step 27 is set; other screens show nothing until UpdateMiniCards is called.
        if (MainController.worldScreen == WorldScreen.Attack || MainController.worldScreen == WorldScreen.Defend) {
            if (PlayerPrefsController.tutorialSteps[27]) {
                UpdateMiniCards();
            }
            return;
        }
    }

    public void ShowMiniCards(float timeAnimation, LeanTweenType easeAnimation) {
    }

    public void UpdateMiniCards() {
        // Destroys every icon from the previous rebuild first, so repeated calls do not stack
        // duplicates.
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++) {
            if (cardsActive[i] != null)
                UnityEngine.GameObject.Destroy(cardsActive[i].gameObject);
            cardsActive[i] = null;
        }
        
        filledCardCount = 0;
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++) {
            if (PlayerPrefsController.cardEffectActivated[i] != CardEffect.None) {
                // The prefab must carry a RectTransform and a CardMiniUI, since both are read
                // right after.
                UnityEngine.GameObject miniCard = Instantiate(Resources.Load("UIWindows/MiniCard_Filled")) as GameObject;
                RectTransform rect = miniCard.GetComponent<RectTransform>();

                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position.
                rect.SetParent(rectContent, false);
                rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                rect.anchoredPosition = new Vector2(-160, 0);

                CardMiniUI cardMiniUI = miniCard.GetComponent<CardMiniUI>();

                float effectValue = 0;

                switch (PlayerPrefsController.cardGradeActivated[i])
                {
                    case CardGrade.Bronze:
                        // The effect value minus one picks the grade table slot; effect value 3
                        // reads index 2. A grade not listed here leaves effectValue at 0.
                        effectValue = ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1];
                        break;

                    case CardGrade.Silver:
                        effectValue = ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1];
						break;

                    case CardGrade.Gold:
                        effectValue = ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1];
						break;

                    case CardGrade.Iron:
                        effectValue = ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1];
						break;

                    case CardGrade.Tin:
                        effectValue = ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1];
						break;
                }

                cardMiniUI.SetInfo(PlayerPrefsController.cardEffectActivated[i], effectValue);

                // Uses filledCardCount, not i, so filled cards fill the first slots whichever
                // positions were active.
                cardsActive[filledCardCount] = miniCard;
                filledCardCount++;
            }
        }

        if (filledCardCount < PlayerPrefsController.CARD_SLOTS)
        {
            rectSelect.gameObject.SetActive(true);
        }
        else
        {
            rectSelect.gameObject.SetActive(false);
        }

        // The placeholder is created only when rectSelect has no children, so a single placeholder
        // survives repeated rebuilds; for example, with one effect active and more than one slot,
        // the holder stays visible with its one empty icon, and with every slot filled it is
        // hidden.
        if (filledCardCount < PlayerPrefsController.CARD_SLOTS && rectSelect.childCount <= 0) {
            rectSelect.gameObject.SetActive(true);
            UnityEngine.GameObject emptyCard = Instantiate(Resources.Load("UIWindows/MiniCard_Empty")) as GameObject;
            RectTransform rect = emptyCard.GetComponent<RectTransform>();

            rect.SetParent(rectSelect, false);
            rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            rect.anchoredPosition = new Vector2(-160, 0);
        }
        else if(filledCardCount >= PlayerPrefsController.CARD_SLOTS)  {
            rectSelect.gameObject.SetActive(false);
        }
	}

    public void HideMiniCards()
    {
        int activeCardCount = 0;
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            if (PlayerPrefsController.cardEffectActivated[i] != CardEffect.None) {
				activeCardCount++;
            }
        }
        if (rectSelect.gameObject.activeSelf) {
            rectSelect.gameObject.SetActive(false);
        }
       
        // Powers are set through the controller before it deletes the active cards; the icons
        // under rectContent are not destroyed here.
        cardsController.SetActivatedPowers();

        cardsController.DeleteActiveCards();
    }
    
    private void OnDestroy()
    {
        // Undoes the registration made in Awake.
        StationInjector.the.RemoveObject<PanelCardUI>(false);
    }
}
