/*
 * Drives the upgrade window with two tabs: a base tab for wall, archer, tower and catapult
 * purchases, and a high tab for choosing and levelling small or big ammo for towers and catapults.
 * Each refresh method reads levels and money from PlayerPrefsController and price tables from
 * BalancePrefsController, then writes texts, button states, badges and lock overlays. Base clicks
 * pass the purchase to UIController and redraw. Ammo clicks take the money here, level up, redraw,
 * report the spend and save. Towers unlock at wall level 3 and catapults at wall level 21, and
 * these thresholds are repeated in several methods. Tutorial steps 5, 15 and 16 hook into tab
 * switches, clicks and closing to move a guide finger and limit the clickable area.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UITrain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so other code can reach the window
    /// without a reference.
    /// </summary>
    public static UITrain instance;

    [Header("Common")]
    public Button[] buttonPanel;
    public GameObject[] topPanelSelected;
    public GameObject[] topPanelUnSelected;
    public GameObject[] contentPanel;
    public Text textTittle;
    public Button buttonClose;
    /// <summary>
    /// Two objects shown over the catapult area while wall level is below 21, and hidden once
    /// catapults are unlocked.
    /// </summary>
    public GameObject[] capecontext =  new GameObject[2];

    [Header("Base")]
    public GameObject tutorialAlert_wall;
    public GameObject tutorialAlert_archers;
    public GameObject BlockTower_Base;
    public GameObject BlockCatapult_Base;
    public Button[] ButtonsUpgrade_Base;
    public Text[] TextsLevel_Base;
    public Text[] TextsPrice_Base;
    public Text[] TextEffect_Base;
    /// <summary>
    /// One badge per base row, in BaseCategory order (0 wall, 1 archers, 2 towers, 3 catapults). A
    /// badge is lit when the next upgrade of that row is affordable.
    /// </summary>
    public GameObject[] redPoint = new GameObject[4];
    
    [Header("Tower")]
    public GameObject BlockTower_High;
    public Text upgradeTowerTextSmallLvl;
    public Text upgradeTowerTextBigLvl;
    public Text upgradeTowerTextSmallDamageOld;
    public Text upgradeTowerTextSmallDamageNew;
    public Text upgradeTowerTextBigDamageOld;
    public Text upgradeTowerTextBigDamageNew;
    public Button upgradeTowerButtonBigSelect;
    public Button upgradeTowerButtonSmallSelect;
    public Button upgradeTowerButtonBigLvl;
    public Button upgradeTowerButtonSmallLvl;
    public Text upgradeTowerTextSmallPrice;
    public Text upgradeTowerTextBigPrice;
    public Image[] imageTowerBannerSelected;
    /// <summary>
    /// Slot whose ammo type decides which tower banner is highlighted. Nothing in this class
    /// changes it from 0, so slot 0 speaks for all slots; OnTowerSelectClick keeps every slot equal
    /// anyway.
    /// </summary>
    int towerSlotSelected = 0;
    private StationEngineFirebase stationEngineFirebase;
    [Header ("Catapult")]
    public GameObject BlockCatapult_High;
    public Text upgradeCatapultTextSmallLvl;
    public Text upgradeCatapultTextBigLvl;
    public Text upgradeCatapultTextSmallDamageOld;
    public Text upgradeCatapultTextSmallDamageNew;
    public Text upgradeCatapultTextBigDamageOld;
    public Text upgradeCatapultTextBigDamageNew;
    public Button upgradeCatapultButtonBigSelect;
    public Button upgradeCatapultButtonSmallSelect;
    public Button upgradeCatapultButtonBigLvl;
    public Button upgradeCatapultButtonSmallLvl;
    public Text upgradeCatapultTextSmallPrice;
    public Text upgradeCatapultTextBigPrice;
    public Image[] imageCatapultBannerSelected;
    /// <summary>
    /// Slot read by updateMsgCatapultUI to pick the highlighted catapult banner. Like the tower
    /// field, it stays 0 in this class.
    /// </summary>
    int catapultSlotSelected = 0;
    

    public GameObject TowerCoin;
    public Text conditionText;
    public GameObject[] TurretCoin = new GameObject[2];
    public GameObject TowerBtnImg;
    public GameObject RemindTowerText;
    public GameObject TowerImg;
    

    /// <summary>
    /// The integer values are used as indexes into ButtonsUpgrade_Base, TextsPrice_Base and
    /// redPoint, and as the index argument of OnBaseUpgradeClick. Reordering the members would
    /// shift all of those.
    /// </summary>
    private enum BaseCategory { Wall, Archers, Towers, Catapults };
    /// <summary>
    /// Base is 0 and High is 1, matching the panel index passed to ButtonPanel and the positions in
    /// buttonPanel.
    /// </summary>
    private enum WindowPanel { Base, High };
    private WindowPanel panelSelected;
    private MainController mainController;
    private TutorialController tutorialController;
    private UpgradesController upgradesController;
    private UIController uiController;

    /// <summary>
    /// Dependencies are resolved here so they exist before Start calls init, which reaches
    /// updateMsg and the tutorial controller.
    /// </summary>
    void Awake()
    {
        instance = this;
        uiController = StationInjector.the.InjectInstance<UIController>();
        mainController = StationInjector.the.InjectInstance<MainController>();
        tutorialController = StationInjector.the.InjectInstance<TutorialController>();
        upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
    }

    void Start()
    {
        // init draws with panelSelected still at its default value, Base. The assignment that
        // follows therefore does not change what was drawn.
        init();
        panelSelected = WindowPanel.Base;
        StationInjector.the.SetObject(this);
        // Subscribed in Start and removed only in OnDestroy, so coin changes are still received
        // while the window is disabled.
        NotificationManager.ItemChanged += ItemChangedCallback;
    }

    private void OnEnable()
    {
        // Badges are recomputed each time the window is shown. The handler stays on UIController's
        // freeGem event until OnDisable removes it, so repeated open and close cycles do not stack
        // subscriptions.
        RedPointShow();
        UIController.instance.freeGem += RedPointShow;
    }

    private void OnDisable()
    {
        UIController.instance.freeGem -= RedPointShow;
    }

    private void OnDestroy()
    {
        NotificationManager.ItemChanged -= ItemChangedCallback;
    }

    /// <summary>
    /// Wall and archer prices are indexed by the current level; tower and catapult prices are
    /// indexed by level minus one, so a tower at level 1 reads price_Towers[0]. Example: WallLvl 4,
    /// price_Walls of length 10, price_Walls[4] = 500 and 600 coins light the wall badge. At
    /// WallLvl 10 the length check fails and the badge is hidden.
    /// </summary>
    public void RedPointShow()
    {
        if (PlayerPrefsController.WallLvl<BalancePrefsController.price_Walls.Length)
        {  
            if (BalancePrefsController.price_Walls[PlayerPrefsController.WallLvl] <= PlayerPrefsController.playerMoney)
            {
                redPoint[0].gameObject.SetActive(true);
            }
            else
            {
                redPoint[0].gameObject.SetActive(false);
            }
        }else
        {
            redPoint[0].gameObject.SetActive(false);
        }
        
        if (PlayerPrefsController.ArchersLvl < BalancePrefsController.price_Archers.Length)
        {
            if (BalancePrefsController.price_Archers[PlayerPrefsController.ArchersLvl] <=
                PlayerPrefsController.playerMoney)
            {
                redPoint[1].gameObject.SetActive(true);
            }
            else
            {
                redPoint[1].gameObject.SetActive(false);
            }
        }else
        {
            redPoint[1].gameObject.SetActive(false);
        }
        
        // Tower badge is evaluated only once wall level reaches 3. Below that it keeps whatever
        // state it already had.
        if (PlayerPrefsController.WallLvl >= 3)
        {
            if (PlayerPrefsController.TowerLvl - 1 < BalancePrefsController.price_Towers.Length)
            {
                if (BalancePrefsController.price_Towers[PlayerPrefsController.TowerLvl - 1] <=
                    PlayerPrefsController.playerMoney)
                {
                    redPoint[2].gameObject.SetActive(true);
                }
                else
                {
                    redPoint[2].gameObject.SetActive(false);
                }
            }
            else
            {
                redPoint[2].gameObject.SetActive(false);
            }
        }

        // Catapult badge is evaluated only from wall level 21. Below that, updateMsgBaseUI is what
        // hides it.
        if (PlayerPrefsController.WallLvl >= 21)
        {
            if (PlayerPrefsController.CatapultLvl - 1 < BalancePrefsController.price_Catapults.Length)
            {
                if (BalancePrefsController.price_Catapults[PlayerPrefsController.CatapultLvl - 1] <=
                    PlayerPrefsController.playerMoney)
                {
                    redPoint[3].gameObject.SetActive(true);
                }
                else
                {
                    redPoint[3].gameObject.SetActive(false);
                }
            }
            else
            {
                redPoint[3].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Coin display first, then the full panel redraw through updateMsg.
    /// </summary>
    void init()
    {
        updateCoinsUI();
        updateMsg();
    }
    /// <summary>
    /// Only coin changes trigger a redraw; other item types are ignored.
    /// </summary>
    void ItemChangedCallback(Items item)
    {
        if (item == Items.Coin)
        {
            updateCoinsUI();
        }
    }
    /// <summary>
    /// panelIndex is cast straight to WindowPanel, so 0 selects Base and 1 selects High. Clicking
    /// the tab already shown does nothing, not even the click sound.
    /// </summary>
    public void ButtonPanel(int panelIndex)
    {
        if (panelSelected != (WindowPanel)panelIndex)
        {
            SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
            panelSelected = (WindowPanel)panelIndex;
            // Tutorial step 15 points at the towers tab. Opening that tab moves to step 16 and
            // points the finger at the small tower ammo select button, whose click
            // OnTowerSelectClick then handles.
            if(panelSelected == WindowPanel.High && tutorialController.GetActualIndex()==15)
            {
                tutorialController.LimitTutorialArea_Restore();
                tutorialController.DestroyCurrentTutorial();
                tutorialController.ClearFinger();
                tutorialController.ActivateStep(16);
                tutorialController.CreateFinger(upgradeTowerButtonSmallSelect.gameObject, new Vector2(40,30), .9f);
            }
            updateMsg();
        }
    }
    void updateMsg()
    {

        // The selected tab gets a non-interactable button and its content and highlighted header
        // shown. Every other tab gets the opposite, so exactly one content panel is visible.
        for (int i = 0; i < buttonPanel.Length; i++)
            if ((int)panelSelected == i)
            {
                buttonPanel[i].interactable = false;
                contentPanel[i].SetActive(true);
                topPanelSelected[i].SetActive(true);
                topPanelUnSelected[i].SetActive(false);

            }
            else
            {
                buttonPanel[i].interactable = true;
                contentPanel[i].SetActive(false);
                topPanelSelected[i].SetActive(false);
                topPanelUnSelected[i].SetActive(true);
            }
                // The title takes the base text first and is replaced only when the high tab is
                // selected.
                textTittle.text = "基础强化";
            if (panelSelected == WindowPanel.High)
        {
            textTittle.text = "防御塔强化";
        }
        // All three sections are redrawn whichever tab is visible, then the tutorial overlay is
        // applied on top of the result.
        updateMsgBaseUI();
        updateMsgTowerUI();
        updateMsgCatapultUI();
        updateTutorialMsg();
    }
    void updateCoinsUI()
    {
    }
    /// <summary>
    /// The wall shows WallLvl + 1 while the other rows show their stored level; the trailing 0 in
    /// the format keeps a level of 0 readable as 0 instead of blank. Levels and wall and archer
    /// prices are written only on the Home screen, while tower and catapult rows are updated on any
    /// screen.
    /// </summary>
    void updateMsgBaseUI()
    {
        if (MainController.worldScreen == WorldScreen.Home)
        {
            TextsLevel_Base[0].text = (PlayerPrefsController.WallLvl + 1).ToString("###,###,##0");
            TextsLevel_Base[1].text = PlayerPrefsController.ArchersLvl.ToString("###,###,##0");
            TextsLevel_Base[2].text = PlayerPrefsController.TowerLvl.ToString("###,###,##0");
            TextsLevel_Base[3].text = PlayerPrefsController.CatapultLvl.ToString("###,###,##0");

            // WallLvl indexes the wall price table directly. At or past its length the button is
            // disabled and the localized max text replaces the price.
            if (PlayerPrefsController.WallLvl < BalancePrefsController.price_Walls.Length)
            {
                ButtonsUpgrade_Base[(int)BaseCategory.Wall].interactable = true;
                TextsPrice_Base[(int)BaseCategory.Wall].text = BalancePrefsController.price_Walls[PlayerPrefsController.WallLvl].ToString("###,###,##0");
            }
            else
            {
                ButtonsUpgrade_Base[(int)BaseCategory.Wall].interactable = false;
                TextsPrice_Base[(int)BaseCategory.Wall].text = ScriptLocalization.Get("NORMAL/max_big");
            }
            
            if (PlayerPrefsController.ArchersLvl < BalancePrefsController.price_Archers.Length)
            {
                TextsPrice_Base[(int)BaseCategory.Archers].text = BalancePrefsController.price_Archers[PlayerPrefsController.ArchersLvl].ToString("###,###,##0");
            }
            else
            {
                TextsPrice_Base[(int)BaseCategory.Archers].text = ScriptLocalization.Get("NORMAL/max_big");
            }
        }

        // Tower row unlock threshold, matching RedPointShow and updateMsgTowerUI.
        if (PlayerPrefsController.WallLvl >= 3)
        {
            if (!BlockTower_Base.activeInHierarchy)
            {
                BlockTower_Base.SetActive(true);
            }
            TowerCoin.SetActive(true);
            // The upgrade needs both a remaining price entry and a first tower controller.
            // Example: with price_Towers of length 3, TowerLvl 3 gives index 2, which is still
            // valid; TowerLvl 4 gives 3, so the button disables and the max text shows.
            ButtonsUpgrade_Base[(int)BaseCategory.Towers].interactable = PlayerPrefsController.TowerLvl-1 < BalancePrefsController.price_Towers.Length && upgradesController.towersController[0]!=null;
            if (PlayerPrefsController.TowerLvl-1 < BalancePrefsController.price_Towers.Length)
            {
                TextsPrice_Base[(int)BaseCategory.Towers].text = BalancePrefsController.price_Towers[PlayerPrefsController.TowerLvl-1].ToString("###,###,##0");
            }
            else
            {
                TextsPrice_Base[(int)BaseCategory.Towers].text = ScriptLocalization.Get("NORMAL/max_big");
            }
        }
        else
        {
            BlockTower_Base.SetActive(false);
        }

        // Catapult row unlock threshold, matching RedPointShow and updateMsgCatapultUI. Once
        // unlocked, the condition text is cleared and the button shown again.
        if (PlayerPrefsController.WallLvl >= 21)
        {
            if (!BlockCatapult_Base.activeInHierarchy)
            {
                BlockCatapult_Base.SetActive(true);
            }
            conditionText.text = "";
            ButtonsUpgrade_Base[(int)BaseCategory.Catapults].gameObject.SetActive(true);
            // Same rule as the tower row: a remaining price at index CatapultLvl - 1 and a first
            // catapult controller are both required.
            ButtonsUpgrade_Base[(int)BaseCategory.Catapults].interactable = PlayerPrefsController.CatapultLvl-1 < BalancePrefsController.price_Catapults.Length && upgradesController.catapultsController[0] != null;
            if (PlayerPrefsController.CatapultLvl-1 < BalancePrefsController.price_Catapults.Length)
            {
                TextsPrice_Base[(int)BaseCategory.Catapults].text = BalancePrefsController.price_Catapults[PlayerPrefsController.CatapultLvl-1].ToString("###,###,##0");
            }
            else
            {
                TextsPrice_Base[(int)BaseCategory.Catapults].text = ScriptLocalization.Get("NORMAL/max_big");
            }
        }
        else
        {
            // While catapults are locked the block stays visible, but its upgrade button and badge
            // are hidden and the unlock condition text is shown. TowerCoin is also hidden here,
            // after the tower branch above may have shown it.
            if (!BlockCatapult_Base.activeInHierarchy)
            {
                BlockCatapult_Base.SetActive(true);
            }
            ButtonsUpgrade_Base[(int)BaseCategory.Catapults].gameObject.SetActive(false);
            redPoint[3].gameObject.SetActive(false);
            conditionText.text = ScriptLocalization.Get("NORMAL/TowerUnLockcondition");
            TowerCoin.SetActive(false);
        }
    }
    /// <summary>
    /// index follows BaseCategory order. Price checks and money handling happen inside the
    /// UIController methods, and this method only dispatches. Afterwards it redraws the base rows,
    /// the tutorial overlay, the badges and the tower panel in that order, so badges reflect the
    /// money left after the purchase. The catapult panel is not redrawn here, and nothing happens
    /// at all when uiController was not resolved.
    /// </summary>
    public void OnBaseUpgradeClick(int index)
    {
        if (uiController == null)
            return;

        if (index == (int)BaseCategory.Wall)
        {
            uiController.ButtonPressUpgradeWall();
        }
        else if (index == (int)BaseCategory.Archers)
        {
            uiController.ButtonPressUpgradeArcher();
            // During step 5, once the wall has been upgraded, buying archers hides the wall alert.
            if(tutorialController.GetActualIndex() == 5 && PlayerPrefsController.WallLvl>=1)
            {
                tutorialAlert_wall.SetActive(false);
            }
        }
        else if (index == (int)BaseCategory.Towers)
        {
            uiController.ButtonPressUpgradeBallista();
        }
        else if (index == (int)BaseCategory.Catapults)
        {
            uiController.ButtonPressUpgradeCatapult();
        }
        updateMsgBaseUI();
        updateTutorialMsg();
        RedPointShow();
        updateMsgTowerUI();
    }
    /// <summary>
    /// Up to wall level 2 the panel shows a locked state with levels 0 and returns before any price
    /// or damage is computed. From level 3 the tower block and buttons are shown.
    /// </summary>
    void updateMsgTowerUI()
    {
        if (PlayerPrefsController.WallLvl <=2)
        {
            TowerImg.SetActive(true);
            BlockTower_High.SetActive(false);
            TowerBtnImg.SetActive(false);
            upgradeTowerTextSmallLvl.text = 0.ToString();
            upgradeTowerTextBigLvl.text = 0.ToString();
            RemindTowerText.SetActive(true);
            return;
        }else
        {
            TowerImg.SetActive(true);
            BlockTower_High.SetActive(true);
            RemindTowerText.SetActive(false);
            TowerBtnImg.SetActive(true);
        }
        upgradeTowerTextSmallLvl.text = PlayerPrefsController.TowerAmmoSmallLvl.ToString();
        upgradeTowerTextBigLvl.text = PlayerPrefsController.TowerAmmoBigLvl.ToString();

        // Ammo prices are indexed by level minus one. The cost stays 0 when the level is past the
        // table, but it is then never shown because the max text takes its place.
        int costForNext_Small = 0;
        if (PlayerPrefsController.TowerAmmoSmallLvl-1 < BalancePrefsController.price_TowerAmmoSmall.Length)
        {
            costForNext_Small = BalancePrefsController.price_TowerAmmoSmall[PlayerPrefsController.TowerAmmoSmallLvl-1];
        }
        int costForNext_Big = 0;
        if (PlayerPrefsController.TowerAmmoBigLvl-1 < BalancePrefsController.price_TowerAmmoBig.Length)
        {
            costForNext_Big = BalancePrefsController.price_TowerAmmoBig[PlayerPrefsController.TowerAmmoBigLvl-1];
        }
        

        //Small
        float _damage = ConfigPrefsController.damageTowerAmmoSmallBase + PlayerPrefsController.TowerAmmoSmallLvl * ConfigPrefsController.damageTowerAmmoSmallPerLevel;
        // Damage is base plus level times the per-level gain, then scaled by the general tower
        // damage tech. Example: base 10, 2 per level and level 3 give 16; with 0.05 per tech level
        // and tech 2 this becomes 16 + 16 × 0.05 × 2 = 17.6, shown as 17.6. The new value repeats
        // the formula with level + 1.
        _damage = _damage + _damage * ConfigPrefsController.generalBaseTowerDamagePerLevel * PlayerPrefsController.GeneralTechBase_TowerDamage;
        upgradeTowerTextSmallDamageOld.text = _damage.ToString ("###,###,###.#");
        if (PlayerPrefsController.TowerAmmoSmallLvl-1 < BalancePrefsController.price_TowerAmmoSmall.Length)
        {
            float _dmg = ConfigPrefsController.damageTowerAmmoSmallBase + (PlayerPrefsController.TowerAmmoSmallLvl + 1) * ConfigPrefsController.damageTowerAmmoSmallPerLevel;
            _dmg = _dmg + _dmg * ConfigPrefsController.generalBaseTowerDamagePerLevel * PlayerPrefsController.GeneralTechBase_TowerDamage;
            upgradeTowerTextSmallDamageNew.text = _dmg.ToString ("###,###,###.#");
            upgradeTowerTextSmallPrice.text = costForNext_Small.ToString("###,###,###");
        }
        else
        {
            upgradeTowerTextSmallDamageNew.text = ScriptLocalization.Get("NORMAL/max_big");
            upgradeTowerTextSmallPrice.text = ScriptLocalization.Get("NORMAL/max_big");
        }
        //Big
        _damage = ConfigPrefsController.damageTowerAmmoBigBase + PlayerPrefsController.TowerAmmoBigLvl * ConfigPrefsController.damageTowerAmmoBigPerLevel;
        // Big ammo uses the same formula with its own base and per-level values, shown with up to
        // two decimals instead of one.
        _damage = _damage + _damage * ConfigPrefsController.generalBaseTowerDamagePerLevel * PlayerPrefsController.GeneralTechBase_TowerDamage;
        upgradeTowerTextBigDamageOld.text = _damage.ToString ("###,###,###.##");
        if (PlayerPrefsController.TowerAmmoBigLvl-1 < BalancePrefsController.price_TowerAmmoBig.Length)
        {
            float _dmg = ConfigPrefsController.damageTowerAmmoBigBase + (PlayerPrefsController.TowerAmmoBigLvl +1)* ConfigPrefsController.damageTowerAmmoBigPerLevel;
            _dmg = _dmg + _dmg * ConfigPrefsController.generalBaseTowerDamagePerLevel * PlayerPrefsController.GeneralTechBase_TowerDamage;
            upgradeTowerTextBigDamageNew.text = _dmg.ToString ("###,###,###.##");
            upgradeTowerTextBigPrice.text = costForNext_Big.ToString("###,###,###");
        }
        else
        {
            upgradeTowerTextBigDamageNew.text = ScriptLocalization.Get("NORMAL/max_big");
            upgradeTowerTextBigPrice.text = ScriptLocalization.Get("NORMAL/max_big");
        }
        // When the first slot holds small ammo, the small select button stays interactable, the
        // big one is disabled and the first banner is lit. Any other type does the reverse.
        if (PlayerPrefsController.TowerAmmo[towerSlotSelected] == TowerAmmoType.SmallAmmo)
        {
            upgradeTowerButtonBigSelect.interactable = false;
            upgradeTowerButtonSmallSelect.interactable = true;
            imageTowerBannerSelected[0].enabled = true;
            imageTowerBannerSelected[1].enabled = false;
        }
        else
        {
            upgradeTowerButtonBigSelect.interactable = true;
            upgradeTowerButtonSmallSelect.interactable = false;
            imageTowerBannerSelected[0].enabled = false;
            imageTowerBannerSelected[1].enabled = true;
        }

        // On the defend screen both level buttons get fixed offsets, and the select buttons are
        // hidden in this window.
        if (MainController.worldScreen == WorldScreen.Defend)
        {
            RectTransform big = upgradeTowerButtonBigLvl.GetComponent<RectTransform>();
            RectTransform small = upgradeTowerButtonSmallLvl.GetComponent<RectTransform>();
            big.offsetMax = new Vector2(55f, -1f);
            big.offsetMin = new Vector2(70f, 5f);
            small.offsetMax = new Vector2(55f, -1f);
            small.offsetMin = new Vector2(70f, 5f);
            upgradeTowerButtonBigSelect.gameObject.SetActive(false);
            upgradeTowerButtonSmallSelect.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// index 0 upgrades big ammo and any other value upgrades small ammo. Each branch stops
    /// silently at max level and raises an item-lack notification, with the cost truncated to int,
    /// when money is short. Otherwise it deducts the cost, levels up, redraws, reports the spend
    /// and saves. Example: level 2 reads price index 1.
    /// </summary>
    public void OnTowerUpgradeClick(int index)
    {
        if (index == 0)
        {
            if (PlayerPrefsController.TowerAmmoBigLvl-1 >= BalancePrefsController.price_TowerAmmoBig.Length)
                return;
            float cost = BalancePrefsController.price_TowerAmmoBig[PlayerPrefsController.TowerAmmoBigLvl-1];
            if (PlayerPrefsController.playerMoney < cost)
            {
                NotificationManager.RaiseItemLack(Items.Coin, (int)cost);
                return;
            }
            SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
            PlayerPrefsController.playerMoney -= cost;

            PlayerPrefsController.TowerAmmoBigLvl += 1;
            updateMsgTowerUI();
            AnaliticConstants.SendSpendSoftAnalitic("Upgrade Tower Ammo Big", cost);
            PlayerPrefsController.SaveBoughtBuilding();
        }
        else
        {
            if (PlayerPrefsController.TowerAmmoSmallLvl-1 >= BalancePrefsController.price_TowerAmmoSmall.Length)
                return;
            float cost = BalancePrefsController.price_TowerAmmoSmall[PlayerPrefsController.TowerAmmoSmallLvl-1];
            if (PlayerPrefsController.playerMoney < cost)
            {
                NotificationManager.RaiseItemLack(Items.Coin, (int)cost);
                return;
            }
            SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
            PlayerPrefsController.playerMoney -= cost;

            PlayerPrefsController.TowerAmmoSmallLvl += 1;
            updateMsgTowerUI();
            AnaliticConstants.SendSpendSoftAnalitic("Upgrade Tower Ammo Small", cost);
            PlayerPrefsController.SaveBoughtBuilding();
        }
    }
    /// <summary>
    /// index is cast to TowerAmmoType and written to every tower slot. Each slot's upgrade button
    /// in UIController gets spriteTowerAmmo[index], so that sprite array must follow the enum
    /// order. The structures are then rebuilt through SetInitialStructure and the choice is saved.
    /// </summary>
    public void OnTowerSelectClick(int index)
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        for (int i = 0; i < PlayerPrefsController.TowerAmmo.Length; i++)
        {
            PlayerPrefsController.TowerAmmo[i] = (TowerAmmoType)index;

            uiController.buttonUpgradeTower[i].GetComponent<Image>().sprite = uiController.spriteTowerAmmo[index];
        }
        updateMsgTowerUI();
        upgradesController.SetInitialStructure();
        PlayerPrefsController.SaveBoughtBuilding();

        // Tutorial step 16 ends here by moving the finger and clickable area to the close button;
        // ButtonClose then moves on to step 17.
        if (tutorialController.GetActualIndex() == 16)
        {
            tutorialController.LimitTutorialArea_Restore();
            tutorialController.CreateFinger(this.buttonClose.gameObject, new Vector2(40, 30), .9f);
            tutorialController.LimitTutorialArea_Create(this.buttonClose.gameObject);
            tutorialController.UpdateTutorialText(TranslationsManager.Instance.GetTranslationByKey("Tutorial/ButtonClose"));
        }
    }
    /// <summary>
    /// Below wall level 21 all catapult buttons are hidden, levels show 0, both banners are cleared
    /// and the two capecontext objects are shown, then the method returns. BlockCatapult_High is
    /// shown in both branches.
    /// </summary>
    void updateMsgCatapultUI()
    {
        if (PlayerPrefsController.WallLvl < 21)
        {
            BlockCatapult_High.SetActive(true);
            upgradeCatapultButtonSmallLvl.gameObject.SetActive(false);
            upgradeCatapultButtonBigLvl.gameObject.SetActive(false);
            upgradeCatapultButtonBigSelect.gameObject.SetActive(false);
            upgradeCatapultButtonSmallSelect.gameObject.SetActive(false);
            capecontext[0].gameObject.SetActive(true);
            capecontext[1].gameObject.SetActive(true);
            
            upgradeCatapultTextSmallLvl.text = 0.ToString();
            upgradeCatapultTextBigLvl.text = 0.ToString();
            imageCatapultBannerSelected[0].enabled = false;
            imageCatapultBannerSelected[1].enabled = false;
        return;
        } else
        {
            BlockCatapult_High.SetActive(true);
            capecontext[0].gameObject.SetActive(false);
            capecontext[1].gameObject.SetActive(false);
        }
        upgradeCatapultButtonSmallLvl.gameObject.SetActive(true);
        upgradeCatapultButtonBigLvl.gameObject.SetActive(true);
        upgradeCatapultButtonBigSelect.gameObject.SetActive(true);
        upgradeCatapultButtonSmallSelect.gameObject.SetActive(true);
        upgradeCatapultTextSmallLvl.text = PlayerPrefsController.CatapultAmmoSmallLvl.ToString();
        upgradeCatapultTextBigLvl.text = PlayerPrefsController.CatapultAmmoBigLvl.ToString();

        // Prices are indexed by level minus one, as in the tower panel; a cost of 0 is left when
        // the level is past the table.
        int costForNext_Small = 0;
        if (PlayerPrefsController.CatapultAmmoSmallLvl-1 < BalancePrefsController.price_CatapultAmmoSmall.Length)
        {
            costForNext_Small = BalancePrefsController.price_CatapultAmmoSmall[PlayerPrefsController.CatapultAmmoSmallLvl-1];
        }
        int costForNext_Big = 0;
        if (PlayerPrefsController.CatapultAmmoBigLvl-1 < BalancePrefsController.price_CatapultAmmoBig.Length)
        {
            costForNext_Big = BalancePrefsController.price_CatapultAmmoBig[PlayerPrefsController.CatapultAmmoBigLvl-1];
        }

        //Small
        float _damage = ConfigPrefsController.damageCatapultAmmoSmallBase + PlayerPrefsController.CatapultAmmoSmallLvl * ConfigPrefsController.damageCatapultAmmoSmallPerLevel;
        // Same damage formula as the tower panel, but scaled by the general catapult damage tech.
        // Both small and big values show one decimal.
        _damage = _damage + _damage * ConfigPrefsController.generalBaseCatapultDamagePerLevel * PlayerPrefsController.GeneralTechBase_CatapultDamage;
        upgradeCatapultTextSmallDamageOld.text = _damage.ToString ("###,###,###.#");
        if (PlayerPrefsController.CatapultAmmoSmallLvl-1 < BalancePrefsController.price_CatapultAmmoSmall.Length)
        {
            float _dmg = ConfigPrefsController.damageCatapultAmmoSmallBase + (PlayerPrefsController.CatapultAmmoSmallLvl+1) * ConfigPrefsController.damageCatapultAmmoSmallPerLevel;
            _dmg = _dmg + _dmg * ConfigPrefsController.generalBaseCatapultDamagePerLevel * PlayerPrefsController.GeneralTechBase_CatapultDamage;
            upgradeCatapultTextSmallDamageNew.text = _dmg.ToString ("###,###,###.#");
            upgradeCatapultTextSmallPrice.text = costForNext_Small.ToString("###,###,###");
        }
        else
        {
            upgradeCatapultTextSmallDamageNew.text = ScriptLocalization.Get("NORMAL/max_big");
            upgradeCatapultTextSmallPrice.text = ScriptLocalization.Get("NORMAL/max_big");
        }

        //Big
        _damage = ConfigPrefsController.damageCatapultAmmoBigBase + PlayerPrefsController.CatapultAmmoBigLvl * ConfigPrefsController.damageCatapultAmmoBigPerLevel;
        _damage = _damage + _damage * ConfigPrefsController.generalBaseCatapultDamagePerLevel * PlayerPrefsController.GeneralTechBase_CatapultDamage;
        upgradeCatapultTextBigDamageOld.text = _damage.ToString ("###,###,###.#");
        if (PlayerPrefsController.CatapultAmmoBigLvl-1 < BalancePrefsController.price_CatapultAmmoBig.Length)
        {
            float _dmg = ConfigPrefsController.damageCatapultAmmoBigBase + (PlayerPrefsController.CatapultAmmoBigLvl+1) * ConfigPrefsController.damageCatapultAmmoBigPerLevel;
            _dmg = _dmg + _dmg * ConfigPrefsController.generalBaseCatapultDamagePerLevel * PlayerPrefsController.GeneralTechBase_CatapultDamage;
            upgradeCatapultTextBigDamageNew.text = _dmg.ToString ("###,###,###.#");
            upgradeCatapultTextBigPrice.text = costForNext_Big.ToString("###,###,###");
        }
        else
        {
            upgradeCatapultTextBigDamageNew.text = ScriptLocalization.Get("NORMAL/max_big");
            upgradeCatapultTextBigPrice.text = ScriptLocalization.Get("NORMAL/max_big");
        }
        // Only the small level button's interactable state follows the price table here; the big
        // level button is not touched.
        if (PlayerPrefsController.CatapultAmmoSmallLvl-1 < BalancePrefsController.price_CatapultAmmoSmall.Length)
        {
            upgradeCatapultButtonSmallLvl.interactable = true;
        }
        else
        {
            upgradeCatapultButtonSmallLvl.interactable = false;
        }
        if (PlayerPrefsController.CatapultAmmo[catapultSlotSelected] == CatapultAmmoType.SmallAmmo)
        {
            upgradeCatapultButtonBigSelect.interactable = false;
            upgradeCatapultButtonSmallSelect.interactable = true;
            imageCatapultBannerSelected[0].enabled = true;
            imageCatapultBannerSelected[1].enabled = false;
        }
        else
        {
            upgradeCatapultButtonBigSelect.interactable = true;
            upgradeCatapultButtonSmallSelect.interactable = false;
            imageCatapultBannerSelected[0].enabled = false;
            imageCatapultBannerSelected[1].enabled = true;
        }
        if (MainController.worldScreen == WorldScreen.Defend)
        {
            RectTransform big = upgradeCatapultButtonBigLvl.GetComponent<RectTransform>();
            RectTransform small = upgradeCatapultButtonSmallLvl.GetComponent<RectTransform>();
            big.offsetMax = new Vector2(55f, -1f);
            big.offsetMin = new Vector2(70f, 5f);
            small.offsetMax = new Vector2(55f, -1f);
            small.offsetMin = new Vector2(70f, 5f);
            upgradeCatapultButtonBigSelect.gameObject.SetActive(false);
            upgradeCatapultButtonSmallSelect.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Mirrors OnTowerUpgradeClick for catapult ammo: index 0 is big, any other value small. The
    /// flow is the same max-level exit, lack notification, deduction, level up, redraw, spend
    /// report and save.
    /// </summary>
    public void OnCatapultUpgradeClick(int index)
    {
        if (index == 0)
        {
            if (PlayerPrefsController.CatapultAmmoBigLvl-1 >= BalancePrefsController.price_CatapultAmmoBig.Length)
                return;
            float cost = BalancePrefsController.price_CatapultAmmoBig[PlayerPrefsController.CatapultAmmoBigLvl-1];
            if (PlayerPrefsController.playerMoney < cost)
            {
                NotificationManager.RaiseItemLack(Items.Coin, (int)cost);
                return;
            }
            SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
            PlayerPrefsController.playerMoney -= cost;

            PlayerPrefsController.CatapultAmmoBigLvl += 1;
            updateMsgCatapultUI();
            AnaliticConstants.SendSpendSoftAnalitic("Upgrade Catapult Ammo Big", cost);
            PlayerPrefsController.SaveBoughtBuilding();
        }
        else
        {
            if (PlayerPrefsController.CatapultAmmoSmallLvl-1 >= BalancePrefsController.price_CatapultAmmoSmall.Length)
                return;
            float cost = BalancePrefsController.price_CatapultAmmoSmall[PlayerPrefsController.CatapultAmmoSmallLvl-1];
            if (PlayerPrefsController.playerMoney < cost)
            {
                NotificationManager.RaiseItemLack(Items.Coin, (int)cost);
                return;
            }
            SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
            PlayerPrefsController.playerMoney -= cost;

            PlayerPrefsController.CatapultAmmoSmallLvl += 1;
            updateMsgCatapultUI();
            AnaliticConstants.SendSpendSoftAnalitic("Upgrade Cataupt Ammo Small", cost);
            PlayerPrefsController.SaveBoughtBuilding();
        }
    }
    /// <summary>
    /// Same as OnTowerSelectClick for catapult slots, using spriteCatapultAmmo, with no tutorial
    /// step attached.
    /// </summary>
    public void OnCatapultSelectClick(int index)
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        for (int i = 0; i < PlayerPrefsController.CatapultAmmo.Length; i++)
        {
            PlayerPrefsController.CatapultAmmo[i] = (CatapultAmmoType)index;
            uiController.buttonUpgradeCatapult[i].GetComponent<Image>().sprite = uiController.spriteCatapultAmmo[index];
        }
        updateMsgCatapultUI();
        upgradesController.SetInitialStructure();
        PlayerPrefsController.SaveBoughtBuilding();
    }

    /// <summary>
    /// The offer is requested before the canvas is closed. Step 5 advances to 6 only once wall and
    /// archers have both reached level 1; otherwise the step stays active. Step 16 always advances
    /// to 17.
    /// </summary>
    public void ButtonClose()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickClose);
        if (mainController != null)
            mainController.ShowOffer();
        UIManager.Instance.CloseCanvas(CanvasName.CanvasTrain, true, true);
        var actualIndex = tutorialController.GetActualIndex();
        if (actualIndex == 5)
        {
            if (PlayerPrefsController.WallLvl >= 1 && PlayerPrefsController.ArchersLvl >= 1)
            {
                tutorialController.LimitTutorialArea_Restore();
                tutorialController.ActivateStep(6);
            }
        }else if (actualIndex == 16)
        {
            tutorialController.ClearFinger();
            tutorialController.LimitTutorialArea_Restore();
            tutorialController.ActivateStep(17);
        }
    }
    /// <summary>
    /// Both alerts are hidden first and none is shown again in this method. Step 5 hides the high
    /// tab and disables closing until wall and archers both reach level 1. It then walks the finger
    /// through wall, archers and close, choosing by which levels are still below 1; archers at 1
    /// with the wall still at 0 places no finger.
    /// </summary>
    void updateTutorialMsg()
    {
        tutorialAlert_wall.SetActive(false);
        tutorialAlert_archers.SetActive(false);
        if (tutorialController == null)
            return;
        var actualIndex = tutorialController.GetActualIndex();
        if (actualIndex == 5)
        {
            buttonPanel[1].gameObject.SetActive(false);
            buttonClose.interactable = PlayerPrefsController.WallLvl >= 1 && PlayerPrefsController.ArchersLvl >= 1;

            if (PlayerPrefsController.WallLvl < 1 && PlayerPrefsController.ArchersLvl < 1)
            {
                tutorialController.CreateTutorial(actualIndex);
                tutorialController.CreateFinger(ButtonsUpgrade_Base[0].gameObject, new Vector2(40, 30), .8f);
                tutorialController.LimitTutorialArea_Create(ButtonsUpgrade_Base[0].gameObject);
            }
            if (PlayerPrefsController.WallLvl >= 1 && PlayerPrefsController.ArchersLvl < 1)
            {
                tutorialController.LimitTutorialArea_Restore();
                tutorialController.CreateFinger(ButtonsUpgrade_Base[1].gameObject, new Vector2(40, 30), .8f);
                tutorialController.LimitTutorialArea_Create(ButtonsUpgrade_Base[1].gameObject);
            }
            if (PlayerPrefsController.WallLvl >= 1 && PlayerPrefsController.ArchersLvl >= 1)
            {
                tutorialController.LimitTutorialArea_Restore();
                tutorialController.CreateFinger(buttonClose.gameObject, new Vector2(40,30), .8f);
                tutorialController.UpdateTutorialText(TranslationsManager.Instance.GetTranslationByKey("Tutorial/ButtonClose"));
                tutorialController.LimitTutorialArea_Create(buttonClose.gameObject);
            }
        }else if (actualIndex == 15)
        {
            tutorialAlert_archers.SetActive(false);

            // Step 15 from wall level 3 reveals the towers tab, points the finger at it and
            // returns; ButtonPanel continues the step from there. At wall level exactly 1 the tab
            // is hidden and the finger points at the wall upgrade. Wall level 0 or 2 changes
            // nothing beyond the alerts.
            if (PlayerPrefsController.WallLvl >= 3)
            {
                buttonPanel[1].gameObject.SetActive(true);
                tutorialController.LimitTutorialArea_Restore();
                tutorialController.DestroyCurrentTutorial();
                tutorialController.ClearFinger();
                tutorialController.CreateTutorial(UITutorialTemplate.GuiderDir.Right, Vector3.zero, UITutorialTemplate.AlertDir.Left, new Vector3(-220,35,0), ScriptLocalization.Get("NORMAL/ClickTowers"));
                tutorialController.CreateFinger(buttonPanel[1].gameObject, new Vector2(50,25), .8f);
                tutorialController.LimitTutorialArea_Create(buttonPanel[1].gameObject);
                return;
            }else if(PlayerPrefsController.WallLvl == 1)
            {
                buttonPanel[1].gameObject.SetActive(false);
                tutorialController.CreateTutorialOnlyMask();
                tutorialController.CreateFinger(ButtonsUpgrade_Base[0].gameObject, new Vector2(50,30), .8f);
                tutorialController.LimitTutorialArea_Create(ButtonsUpgrade_Base[0].gameObject);
            }
        }
    }

    /// <summary>
    /// Limits the tutorial's clickable area to the small tower ammo select button, through the
    /// static TutorialController instance rather than the injected field.
    /// </summary>
    public void UITrain_btnSelectAlert()
    {
        TutorialController.Instance.LimitTutorialArea_Create(upgradeTowerButtonSmallSelect.gameObject);
    }
}
