/*
 * Shows one hero's card with current and next-level stats, and lets the player buy, upgrade or
 * select that hero with gems. Setting heroData runs RefreshUI, which redraws every field from the
 * hero data and the saved levels. Each button action changes PlayerPrefsController state, saves
 * it, and redraws the card. Start subscribes RefreshUI to the upgrades controller's heroes-set
 * signal and OnDestroy removes it, so every live card redraws when the heroes are set again.
 * heroSlotSelected is set by the menu that creates the card and decides which selected-hero slot
 * the Select button fills.
 */
using System.Runtime.InteropServices.ComTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using ScriptLocalization = I2.Loc.ScriptLocalization;

public class UIHeroSelector : MonoBehaviour {

    #region vars

    private HeroUnitData _heroData;
    /// <summary>
    /// The setter redraws at once. RefreshUI uses only serialized fields, Awake-cached text and
    /// static state, so it works when the menu assigns the hero before Start has run.
    /// </summary>
    public HeroUnitData heroData {
        get {
            return _heroData;
        }
        set {
            SetHero(value);
        }
    }
    public int heroSlotSelected;

    public RectTransform rectTransform;

    public Text currentHP;
    public Text nextLevelHP;
        
    public Text currentAttack;
    public Text nextLevelAttack;

    public Text currentDefence;
    public Text nextLevelDefence;

    public Text upgradePrice;

    public Text unitName;
    public Text powerDescription;

    public Text currentLevel;
    public Text buyPrice;

    public Button upgradeButton;
    public Button buttonSelect;
    public Button buttonBuy;

    public GameObject gameObjectPreviousValues;
    public GameObject gameObjectNextValues;

    public GameObject buyArea;

    public GameObject selectArea;

    public Image imageGem;

    public Color colorTextNormal;
    public Color colorTextBetter;

    public Image characterCard;
    public Sprite[] heroSprites;

    private string textMaxBig;

    private SfxUIController sfxUIController;
    private UIController uiController;
    private UpgradesController upgradesController;
    private StationEngineFirebase stationEngineFirebase;

    #endregion vars

    #region Item_Selector Methods

    private void Awake() {
        rectTransform = GetComponent<RectTransform>();

        // The listeners are added in Awake, so the buttons work as soon as the card exists.
        upgradeButton.onClick.AddListener(delegate { UpgradeCurrentHero(); });
        buttonSelect.onClick.AddListener(delegate { SelectCurrentHero(); });
        buttonBuy.onClick.AddListener(delegate { BuyHero(); });

        // The max label is looked up once and reused by every max-level redraw.
        textMaxBig = ScriptLocalization.Get("NORMAL/max_big");
    }

    // Use this for initialization
    private void Start () {
        sfxUIController = StationInjector.the.InjectInstance<SfxUIController>();
        uiController = StationInjector.the.InjectInstance<UIController>();
        upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
        // The subscription is removed in OnDestroy, so a destroyed card is never redrawn.
        upgradesController.onHeroesSetted.AddCallback(RefreshUI);
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
    }

    private void SelectCurrentHero() {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        // The slot chosen by the menu is written with this hero's type before the structure is
        // rebuilt and the selection saved.
        PlayerPrefsController.heroeSelected[heroSlotSelected] = _heroData.heroType;
        upgradesController.SetInitialStructure(true);
        RefreshUI();
        PlayerPrefsController.SaveBoughtBuilding();
    }

    private void BuyHero() {
        // heroeLvl is indexed here by heroType minus one, so heroType 3 reads index 2. A level of
        // 0 or less means the hero is not owned, and only then can it be bought.
        if (PlayerPrefsController.heroeLvl[(int)_heroData.heroType - 1] <= 0) {
            sfxUIController.PlaySound(SfxUI.ClickDefault);
            StationEngine stationEngine = StationInjector.the.InjectInstance<StationEngine>();
            if (PlayerPrefsController.playerGems >= _heroData.purchasePrice) {
                sfxUIController.PlaySound(SfxUI.ClickBuy);

                int gemsSpent = _heroData.purchasePrice;
                if (PlayerPrefsController.playerGems < gemsSpent) {
                    NotificationManager.RaiseItemLack(Items.Gem, gemsSpent, "BuyHero");
                    return;
                }

                PlayerPrefsController.playerGems -= gemsSpent;

                // Setting level 1 marks the hero as owned. The RefreshUI that follows then shows
                // the select area and the upgrade values instead of the buy area.
                PlayerPrefsController.heroeLvl[(int)_heroData.heroType - 1] = 1;
                PlayerPrefsController.SaveJustCharacters();

                stationEngine.AutoSave();
                RefreshUI();
            }
            else {
                // An empty source string is passed here, unlike the other shortage notices in this
                // class.
                NotificationManager.RaiseItemLack(Items.Gem, _heroData.purchasePrice, "");
            }
        }
    }

    private void UpgradeCurrentHero() {
        int upgradePriceNum = _heroData.GetHeroUpgradePrice();
        // The comparison is less-than-or-equal, so the exact amount can be spent: with a price of
        // 50 and 50 gems, the balance ends at 0.
        if (upgradePriceNum <= PlayerPrefsController.playerGems) {
            sfxUIController.PlaySound(SfxUI.ClickBuy);
            PlayerPrefsController.playerGems -= upgradePriceNum;
            // Here the level array is indexed by heroIndex, while the buy and ownership checks use
            // heroType minus one.
            PlayerPrefsController.heroeLvl[_heroData.heroIndex]++;
            RefreshUI();
            // The analytics event is sent after the increment, so heroLevel reports the new level.
            stationEngineFirebase.SendCustomAnalitic("upgradeHero", new string[] { "currentWave", "heroName", "heroLevel" }, new string[] { PlayerPrefsController.playerWave.ToString(), heroData.heroType.ToString(), PlayerPrefsController.heroeLvl[_heroData.heroIndex].ToString() });
            AnaliticConstants.SendSpendHardAnalitic("Upgrade Hero", upgradePriceNum);
            PlayerPrefsController.SaveBoughtBuilding();

            uiController.UpdateUIGems(false);
            upgradesController.SetHeroes();
        }
        else {
            NotificationManager.RaiseItemLack(Items.Gem, upgradePriceNum, "UpgradeCurrentHero");
        }
    }

    private void RefreshUI() {
        // Example: with current level 2, nextLevel is 3. Each next value is drawn in
        // colorTextBetter only when it is strictly greater than the current one.
        int nextLevel = _heroData.currentLevel + 1; // + 1 so we can know the next level value or if the next level is 0/Not Bought yet.

        currentHP.text = StationFormatter.FormatNumber(_heroData.GetHeroHealth());
        nextLevelHP.text = StationFormatter.FormatNumber(_heroData.GetHeroHealth(nextLevel));

        // Ranged heroes show ranged attack in the attack fields; all other heroes show melee
        // attack.
        if (_heroData.rangedHero == true)
        {
            currentAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroRangedAttack());
            nextLevelAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroRangedAttack(nextLevel));
            nextLevelAttack.color = _heroData.GetHeroRangedAttack(nextLevel) > _heroData.GetHeroRangedAttack() ? colorTextBetter : colorTextNormal;
        }
        else
        {
            currentAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroAttack());
            nextLevelAttack.text = StationFormatter.FormatNumber(_heroData.GetHeroAttack(nextLevel));
            nextLevelAttack.color = _heroData.GetHeroAttack(nextLevel) > _heroData.GetHeroAttack() ? colorTextBetter : colorTextNormal;
        }

        currentDefence.text = StationFormatter.FormatNumber(_heroData.GetHeroDefence());
        nextLevelDefence.text = StationFormatter.FormatNumber(_heroData.GetHeroDefence(nextLevel));
        nextLevelDefence.color = _heroData.GetHeroDefence(nextLevel) > _heroData.GetHeroDefence() ? colorTextBetter : colorTextNormal;

        currentLevel.text = StationFormatter.FormatNumber(_heroData.currentLevel);
        unitName.text = _heroData.unitName;
        powerDescription.text = _heroData.powerDescription;

        // heroSprites is indexed by heroIndex, so it needs an entry for every hero index.
        characterCard.sprite = heroSprites[_heroData.heroIndex];        

        // The Select button is disabled while this hero is reported as already selected.
        buttonSelect.interactable = !PlayerPrefsController.CheckHeroSelected(heroData.heroType);

        if (PlayerPrefsController.heroeLvl[(int)_heroData.heroType - 1] <= 0) {
            buyArea.SetActive(true);
            gameObjectNextValues.SetActive(false);
            // With the next-value column hidden, the previous values move 35 units along x; the
            // owned branch puts them back at 0.
            gameObjectPreviousValues.transform.localPosition = new Vector3(35, 0f, 0);
            selectArea.SetActive(false);
            if (_heroData.purchasePrice > 0) {
                // This format adds group separators, so 1234567 shows as 1,234,567 in a culture
                // that uses commas. A price of 0 or less shows the free label instead.
                buyPrice.text = _heroData.purchasePrice.ToString("###,###,##0");
            } 
            else {
                buyPrice.text = ScriptLocalization.Get("BANK/free");
            }

        }
        else {
            buyArea.SetActive(false);
            gameObjectNextValues.SetActive(true);
            gameObjectPreviousValues.transform.localPosition = new Vector3(0f, 0f, 0);
            selectArea.SetActive(true);

            upgradePrice.text = StationFormatter.FormatNumber(_heroData.GetHeroUpgradePrice());
            // The gem icon is turned back on here because the max-level branch below hides it.
            imageGem.gameObject.SetActive(true);
        }

        // This block runs last, so at max level it overrides the next values, the colours and the
        // price set above.
        if (_heroData.maxLevel) {
            nextLevelHP.text = textMaxBig;
            nextLevelHP.color = colorTextNormal;
            nextLevelAttack.text = textMaxBig;
            nextLevelAttack.color = colorTextNormal;
            nextLevelDefence.text = textMaxBig;
            nextLevelDefence.color = colorTextNormal;
            upgradePrice.text = textMaxBig;
            upgradeButton.interactable = false;
            imageGem.gameObject.SetActive(false);
        }
    }

    public void SetHero(HeroUnitData hero) {
        _heroData = hero;
        RefreshUI();
    }
    #endregion
    private void OnDestroy() {
        upgradesController.onHeroesSetted.RemoveCallback(RefreshUI);
    }
}
