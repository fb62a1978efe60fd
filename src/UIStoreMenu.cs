/*
 * Runs a tabbed in-game store that shows one tab panel at a time, loaded from Resources and
 * parented under transformPanelsBin, and sells chests, heroes and mercenaries for gems, plus
 * chests granted by video. Initialize picks the starting tab and builds it through UpdatePanel.
 * Start injects the controllers that the purchase and gem-refresh code relies on and subscribes to
 * item changes, which OnDestroy undoes. Each gem purchase checks and deducts
 * PlayerPrefsController.playerGems, opens a chest canvas or grants a reward through IAPManager,
 * refreshes the gem display and sends analytics. The static flags UIMapController.ISexplore and
 * UIStoreHeroes.IsUnlockingTutorial limit which tab buttons and close controls are shown or work.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Purchasing;


public class UIStoreMenu : MonoBehaviour 
{
	[Header("BUTTONS")]
	public Button buttonClose;
	/// <summary>
	/// Index i of this array is treated as tab (WindowPanel)i everywhere, so its order must match
	/// the enum below.
	/// </summary>
	public Button[] buttonPanel;

	[Header("GENERAL CONFIG")]
	public Text textTitle;
	public Text textCrystals;

	[Header("INSTANTIATE PANELS")]
	public RectTransform transformPanelsBin;
	public Image imageGlowSubtitle;

	/// <summary>
	/// Values are cast to and from int button indexes and from indexPanelStart (Crystals 0 through
	/// Gifts 4), so reordering members changes which button opens which tab.
	/// </summary>
	private enum WindowPanel
	{
		Crystals,
		Chests,
		Heroes,
		Mercenaries,
        Gifts
	}

	//extra
	[HideInInspector]public ConfigHeroesData configHeroesData;

	//local
	private UILayer layer;
	private MainController mainController;
	private SfxUIController sfxUIController;
	//panels
	private GameObject panelIAP;
	/// <summary>
	/// At most one of these panel objects, panelIAP included, is alive at a time, because
	/// UpdatePanel destroys every non-null one before creating the selected tab.
	/// </summary>
	private GameObject panelChest;
	private GameObject panelHeroes;
	private GameObject panelMercenaries;
	private GameObject panelGifts;
	//references
	private UpgradesController upgradesController;
	private UIController uiController;
	//references inside the panels
	private UIStoreIAPs uiStoreIAPs;
	private UIStoreChests uiStoreChests;
	private UIStoreHeroes uiStoreHeroes;
	private UIStoreMercenaries uiStoreMercenaries;
	private UIMapController uiMapController;
    private UILayersController uiLayersController;

	//windowPanelSelected
	private WindowPanel panelSelected;

	/// <summary>
	/// Assigned only in Start, and the purchase methods call it without a null check, so they
	/// depend on Start having run.
	/// </summary>
	private StationEngineFirebase stationEngineFirebase;

    /// <summary>
    /// Unlike textTitle, which names the current tab, this shows the store heading: the mercenary
    /// title in explore mode and the general store title otherwise.
    /// </summary>
    public Text Title;
    public GameObject GuanggaoText;

    void Awake()
	{
		// Registers this instance so other code can fetch it through StationInjector; OnDestroy
		// removes the registration.
		StationInjector.the.SetObject <UIStoreMenu>(this);
	}


	/// <summary>
	/// The sound controller must be stored before UpdatePanel, because the chest, hero and
	/// mercenary panels receive it in their Initialize calls. indexPanelStart is cast to
	/// WindowPanel unchecked, so it must be 0 to 4.
	/// </summary>
	public void Initialize(int indexPanelStart, SfxUIController sfxUIController, CardsController cardsController)
	{
		this.sfxUIController = sfxUIController;
		//check panel
		panelSelected = (WindowPanel)indexPanelStart; 
		UpdatePanel();
		// The store's layer, for the back key in Update.
		layer = StationInjector.the.InjectInstance<UILayersController>().currentLayer;
	}

    /// <summary>
    /// In explore mode only the Mercenaries button (index 3) stays visible; otherwise all buttons
    /// show. Whenever UpdatePanel runs after this, its visibility rules replace these.
    /// </summary>
    private void OnEnable()
    {
        if (UIMapController.ISexplore)
        {
            for (int i = 0; i < buttonPanel.Length; i++)
            {
                buttonPanel[i].gameObject.SetActive(false);
                if (i == (int)WindowPanel.Mercenaries)
                {
                    buttonPanel[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < buttonPanel.Length; i++)
            {
                buttonPanel[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// These injected references are used later by ButtonClose, the purchase methods and
    /// UpdateGemsUI.
    /// </summary>
    private void Start()
	{
        
		//inject instances
		mainController = StationInjector.the.InjectInstance<MainController>();
		upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
		uiController = StationInjector.the.InjectInstance<UIController>();
		uiMapController = StationInjector.the.InjectInstance<UIMapController>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();

		NotificationManager.ItemChanged += ItemChangedCallback;
	}

	/// <summary>
	/// Clicking the tab already shown does nothing, with no sound and no rebuild. After a switch,
	/// UnloadUnusedAssets lets Unity free assets that only the destroyed panel used.
	/// </summary>
	public void ButtonPanel(int panelIndex)
	{
		if ((WindowPanel)panelIndex != panelSelected)
		{
			// Sound
			sfxUIController.PlaySound(SfxUI.ClickDefault);

			panelSelected = (WindowPanel)panelIndex;
			UpdatePanel();
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Clearing ISexplore means the next opening shows the normal tab set; the makeshow callback
	/// runs only if something has assigned it. The layer is closed before the store canvas itself.
	/// </summary>
	public void ButtonClose()
	{
		// Sound
		sfxUIController.PlaySound(SfxUI.ClickClose);

        UIMapController.ISexplore = false;
        if (UIMapController.makeshow != null)
        {
            UIMapController.makeshow();
        }

        uiLayersController.CloseLastLayer(false, CanvasName.None, true);

		//show offer
		if (mainController!= null)	mainController.ShowOffer();
		//close the window
		UIManager.Instance.CloseCanvas(CanvasName.CanvasStore, true, true);
	}

	/// <summary>
	/// Grants a chest at no gem cost, always with 2 rewards. Indexes 0, 1 and 2 map to the bronze,
	/// silver and gold chest canvases.
	/// </summary>
	public void GetChestByVideo(int chestIndex)
	{
		// Checkpoint
		PlayerPrefsController.CheckpointSave();

		GameObject chest = null;
		CanvasName chestCanvasName = CanvasName.None;

        switch (chestIndex)
		{
			case 0:
			{
				// The third argument is true whenever the active scene is not named "BaseScene".
				chest = UIManager.Instance.OpenCanvas(CanvasName.BronzeChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
				chestCanvasName = CanvasName.BronzeChest;
				break;
			}
			case 1:
			{
				chest = UIManager.Instance.OpenCanvas(CanvasName.SilverChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
				chestCanvasName = CanvasName.SilverChest;
				break;
			}
			case 2:
			{
				chest = UIManager.Instance.OpenCanvas(CanvasName.GoldChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
				chestCanvasName = CanvasName.GoldChest;
				break;
			}
		}

		ChestController chestController = chest.GetComponent<ChestController>();
		chestController.Initialize(chestCanvasName, 2);

		UpdateGemsUI();

        stationEngineFirebase.SendCustomAnalitic("buyChest", 
            new string [] { "currentWave", "chestName"},
            new string [] { PlayerPrefsController.playerWave.ToString(), chestController.chestGrade.ToString() });
    }

	/// <summary>
	/// Prices come from ConfigPrefsController.storePriceChest[chestIndex]. With too few gems it
	/// raises an item-lack notification and returns with nothing changed. For example, a price of
	/// 100 with 250 gems leaves 150 before the checkpoint is saved.
	/// </summary>
	public void BuyChest(int chestIndex)
	{
        int gemPrice = ConfigPrefsController.storePriceChest[chestIndex];

        if (PlayerPrefsController.playerGems < gemPrice)
        {
            NotificationManager.RaiseItemLack(Items.Gem, gemPrice, "BuyChest");
            return;
        }

        // Deducting before CheckpointSave means the saved state already has the reduced gem count.
        PlayerPrefsController.playerGems -= gemPrice;

        // Checkpoint
        PlayerPrefsController.CheckpointSave();

        GameObject chest = null;
		int chestQuantityRewards = 0;
		CanvasName chestCanvasName = CanvasName.None;

        switch (chestIndex)
		{
			case 0:
			{
                chestQuantityRewards = 2;
                chestCanvasName = CanvasName.BronzeChest;
				chest = UIManager.Instance.OpenCanvas(CanvasName.BronzeChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
				break;
			}
			case 1:
			{
                chestQuantityRewards = 2;
                chestCanvasName = CanvasName.SilverChest;
				chest = UIManager.Instance.OpenCanvas(CanvasName.SilverChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
				break;
			}
			case 2:
			{
                chestQuantityRewards = 2;
                chestCanvasName = CanvasName.GoldChest;
				chest = UIManager.Instance.OpenCanvas(CanvasName.GoldChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
				break;
			}
            case 3:
            {
                // Index 3 reuses the gold chest canvas but passes 10 rewards instead of 2.
                chestQuantityRewards = 10;
                chestCanvasName = CanvasName.GoldChest;
                chest = UIManager.Instance.OpenCanvas(CanvasName.GoldChest, true, (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "BaseScene"));
                break;
            }
		}

		ChestController chestController = chest.GetComponent<ChestController>();
		chestController.Initialize(chestCanvasName, chestQuantityRewards);

		UpdateGemsUI();

        //analitics
        stationEngineFirebase.SendCustomAnalitic("buyChest",
            new string[] { "currentWave", "chestName" },
            new string[] { PlayerPrefsController.playerWave.ToString(), chestController.chestGrade.ToString() });

        // Reports the hard-currency spend using the same gemPrice that was deducted.
        AnaliticConstants.SendSpendHardAnalitic("Buy Chests", gemPrice);
    }

	/// <summary>
	/// The price is read from configHeroesData, which must be set before this runs. The hero is
	/// granted as a RewardData whose number is heroIndex, passed to IAPManager.
	/// </summary>
	public void BuyHero(int heroIndex)
	{
        int gemPrice = configHeroesData.heroes[heroIndex].purchasePrice;

        if(PlayerPrefsController.playerGems < gemPrice)
        {
			NotificationManager.RaiseItemLack(Items.Gem, gemPrice, "BuyHero");
			return;
        }

        PlayerPrefsController.playerGems -= gemPrice;

		// Get hero
		List<RewardData> rewards = new List<RewardData>();
		RewardData reward = new RewardData();
		reward.item = Items.Hero;
		reward.number = heroIndex;
		rewards.Add(reward);
		IAPManager.Instance.GetRewards(rewards);

		// Rebuilding the panel recreates the heroes panel after the purchase and re-runs the hero
		// button visibility rule.
		UpdatePanel();
		UpdateGemsUI();


        // Hero setup and HUD icons are refreshed only in BaseScene and only on the Map or Defend
        // screen.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BaseScene")
		{
            if (MainController.worldScreen == WorldScreen.Map || MainController.worldScreen == WorldScreen.Defend)
            {
				upgradesController.SetHeroes();
				uiController.UpdateHeroeIcons();
			}
			
		}
		if (uiMapController != null)	uiMapController.UpdateNotifications();

		//analitics
		stationEngineFirebase.SendCustomAnalitic("purchaseHero", new string[]{"currentWave", "heroName"}, new string[]{PlayerPrefsController.playerWave.ToString(), configHeroesData.heroes[heroIndex].heroType.ToString()});

        AnaliticConstants.SendSpendHardAnalitic("Buy Hero", gemPrice);
    }

	/// <summary>
	/// Same flow as BuyHero, with prices from storePriceMercenary.
	/// AnaliticConstants.analiticMercenaryNames must have an entry for every mercenaryIndex sold.
	/// </summary>
	public void BuyMercenary(int mercenaryIndex)
	{
        int gemPrice = ConfigPrefsController.storePriceMercenary[mercenaryIndex];

        if (PlayerPrefsController.playerGems < gemPrice)
        {
			NotificationManager.RaiseItemLack(Items.Gem, gemPrice, "BuyMercenary");
			return;
        }

        PlayerPrefsController.playerGems -= gemPrice;


		// Get mercenary
		List<RewardData> rewards = new List<RewardData>();
		RewardData reward = new RewardData();
		reward.item = Items.Mercenary;
		reward.number = mercenaryIndex;
		rewards.Add(reward);
		IAPManager.Instance.GetRewards(rewards);

		UpdatePanel();
		UpdateGemsUI();

		if (uiMapController != null)	uiMapController.UpdateNotifications();

		//analitics
		stationEngineFirebase.SendCustomAnalitic("hireMercenary", new string[]{"currentWave", "mercenaryName"}, new string[]{PlayerPrefsController.playerWave.ToString(), AnaliticConstants.analiticMercenaryNames[mercenaryIndex]});

        AnaliticConstants.SendSpendHardAnalitic("Buy Mercenary", gemPrice);
    }


	/// <summary>
	/// Escape closes the store only when no layer was already closed this frame, so one press
	/// cannot close two layers. It also requires the store's layer to be on top and the unlocking
	/// tutorial to be inactive, the same condition under which the close button is hidden.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !uiLayersController.layerClosedThisFrame && uiLayersController.currentLayer == layer && !UIStoreHeroes.IsUnlockingTutorial)
		{
			ButtonClose();
		}
	}


	/// <summary>
	/// Rebuilds the whole view for panelSelected. The selected tab's button is made
	/// non-interactable so it cannot be pressed again.
	/// </summary>
	private void UpdatePanel()
	{
		//get name panels
		for (int i = 0; i < buttonPanel.Length; i++)
		{
			if (panelSelected == (WindowPanel)i)
			{
				//panel selected
				buttonPanel[i].interactable = false;
			}
			else
			{
				//other panels
				buttonPanel[i].interactable = true;
			}
		}

		//get panel name
		switch (panelSelected)
		{
			case WindowPanel.Crystals:
			{
				SetGlow(true);
				textTitle.text = ScriptLocalization.Get("STORE/title_iap");
				break;
			}
			case WindowPanel.Chests:
			{
				SetGlow(false);
				textTitle.text = ScriptLocalization.Get("STORE/title_chest");
				break;
			}
			case WindowPanel.Heroes:
			{
				SetGlow(false);
				textTitle.text = ScriptLocalization.Get("STORE/title_hero");
				break;
			}
			case WindowPanel.Mercenaries:
			{
				SetGlow(false);
				textTitle.text = ScriptLocalization.Get("STORE/title_mercenary");
				break;
			}
			case WindowPanel.Gifts:
			{
				SetGlow(false);
				// The Gifts title is a fixed literal, not a ScriptLocalization key.
				textTitle.text = "礼包";
				break;
			}
		}

		//update values
		textCrystals.text = PlayerPrefsController.playerGems.ToString("###,###,##0");

		// Destroy Panels
		if(panelIAP != null)		Destroy(panelIAP);
		// Destroy is deferred to the end of the frame, so the old panel and the new one briefly
		// coexist.
		if(panelChest != null)		Destroy(panelChest);
		if(panelHeroes != null)		Destroy(panelHeroes);
		if(panelMercenaries != null)	Destroy(panelMercenaries);
        if (panelGifts != null)      Destroy(panelGifts);

		//instantiate panel
		RectTransform rectTransform = null;
		// The Gifts panel is only instantiated and parented; it receives no Initialize call.
		switch (panelSelected)
		{
			case WindowPanel.Crystals:
			{
				//prefab
				panelIAP = Instantiate(Resources.Load<GameObject>("UIWindows/PanelIAPs"));
				rectTransform = panelIAP.GetComponent<RectTransform>();

				uiStoreIAPs = panelIAP.GetComponent<UIStoreIAPs>();
				uiStoreIAPs.Initialize(sfxUIController);

				break;
			}
			case WindowPanel.Chests:
			{
				panelChest = Instantiate(Resources.Load<GameObject>("UIWindows/PanelChests"));
				rectTransform = panelChest.GetComponent<RectTransform>();
					
				uiStoreChests = panelChest.GetComponent<UIStoreChests>();
				uiStoreChests.Initialize(this, sfxUIController);
				break;
			}
			case WindowPanel.Heroes:
			{
				//prefab
				panelHeroes = Instantiate(Resources.Load<GameObject>("UIWindows/PanelHeroes"));
				rectTransform = panelHeroes.GetComponent<RectTransform>();

				uiStoreHeroes = panelHeroes.GetComponent<UIStoreHeroes>();
				uiStoreHeroes.Initialize(this, sfxUIController);
				break;
			}
			case WindowPanel.Mercenaries:
			{
				//prefab
				panelMercenaries = Instantiate(Resources.Load<GameObject>("UIWindows/PanelMercenaries"));
				rectTransform = panelMercenaries.GetComponent<RectTransform>();

				uiStoreMercenaries = panelMercenaries.GetComponent<UIStoreMercenaries>();
				uiStoreMercenaries.Initialize(this, sfxUIController);
				break;
			}
			case WindowPanel.Gifts:
			{
				//prefab
				panelGifts = Instantiate(Resources.Load<GameObject>("UIWindows/PanelGifts"));
				rectTransform = panelGifts.GetComponent<RectTransform>();
				break;
			}
		}

		//reset scale
		rectTransform.SetParent(transformPanelsBin);
		// SetParent keeps world position by default, which changes local scale and position under
		// the bin, so both are reset to snap the panel to the bin's origin at unit scale.
		rectTransform.localScale = new Vector3(1, 1, 1);
		rectTransform.anchoredPosition = Vector2.zero;

		//show/hid btn hero
		for (int i = 0; i < buttonPanel.Length; i++)
		{
			// The Heroes button shows only when PlayerPrefsController.heroeLvl[0] > 0; every other
			// button is shown.
			if (i == (int)WindowPanel.Heroes)
			{
				if (PlayerPrefsController.heroeLvl [0] > 0)
				{
					//enable button
					buttonPanel [i].gameObject.SetActive (true);
				}
				else
				{
					//disable button
					buttonPanel [i].gameObject.SetActive (false);
				}
			}
			else
			{
				buttonPanel[i].gameObject.SetActive(true);
			}
		}
        // Explore mode hides every tab button, including Mercenaries. The else branch reapplies
        // the same Heroes rule as the loop above.
        if (UIMapController.ISexplore)
        {
            for (int i = 0; i < buttonPanel.Length; i++)
            {
                buttonPanel[i].gameObject.SetActive(false);
            }
            Title.text = I2.Loc.ScriptLocalization.Get("STORE/title_mercenary");
            GuanggaoText.SetActive(false);
        }
        else
        {
            for (int i = 0; i < buttonPanel.Length; i++)
            {
                buttonPanel[i].gameObject.SetActive(i != (int)WindowPanel.Heroes || PlayerPrefsController.heroeLvl[0] > 0);
            }
            Title.text = I2.Loc.ScriptLocalization.Get("STORE/title");
            GuanggaoText.SetActive(false);
        }

        // During the unlocking tutorial all buttons except Heroes are hidden, and Heroes keeps the
        // state set above.
        if (UIStoreHeroes.IsUnlockingTutorial)
		{
			// Show only heroes
			for (int i = 0; i < buttonPanel.Length; i++)
			{
				if(i != (int)WindowPanel.Heroes)
				{
					buttonPanel[i].gameObject.SetActive(false);
				}
			}

			// Without close button
			buttonClose.gameObject.SetActive(false);
		}
        else
		{
			buttonClose.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Refreshes the store label and one HUD, preferring uiController and falling back to
	/// uiMapController. The format prints 0 as "0" and 1234567 as "1,234,567".
	/// </summary>
	public void UpdateGemsUI()
	{
		textCrystals.text = PlayerPrefsController.playerGems.ToString("###,###,##0");

		if (uiController != null)
		{
			uiController.UpdateUIGems(false);
		}
		else if (uiMapController != null)
		{
			uiMapController.UpdateUIGems(false);
		}
	}

	/// <summary>
	/// When true, the glow alpha ping-pongs between 1 and 0.5 every 0.5 s, ignoring time scale so
	/// it still animates while the game is paused. When false, all tweens on the glow object are
	/// cancelled and the image is hidden.
	/// </summary>
	public void SetGlow(bool isSet)
	{
		if(isSet)
		{
			imageGlowSubtitle.enabled = true;
			var colorOrg = new Color(1, 1, 1, 0.5f);
			var colorDest = new Color(1, 1, 1, 1);

			LeanTween.value(imageGlowSubtitle.gameObject, colorDest, colorOrg, 0.5f)
				.setOnUpdate((Color color) =>
				{
					imageGlowSubtitle.color = color;
				})
				.setLoopPingPong()
				.setIgnoreTimeScale(true)
				.setEase(LeanTweenType.easeOutSine);
		}
		else
		{
			LeanTween.cancel(imageGlowSubtitle.gameObject);
			imageGlowSubtitle.enabled = false;
		}
	}

	/// <summary>
	/// Unsubscribing stops the static ItemChanged event from calling back into a destroyed store.
	/// </summary>
	void OnDestroy()
	{
		StationInjector.the.RemoveObject <UIStoreMenu>(false);
		NotificationManager.ItemChanged -= ItemChangedCallback;
	}

	/// <summary>
	/// Only gem changes refresh the display; all other items are ignored.
	/// </summary>
	private void ItemChangedCallback(Items item)
	{
		if (item == Items.Gem)
		{
			UpdateGemsUI();
		}
	}
}
