/*
 * Drives the unit upgrade window for five unit branches: melee, spear, ranged, mounted and siege.
 * Each branch is a row of tiers, and each tier's tech level is stored in a PlayerPrefsController
 * array. UpdateWindowStatus rebuilds the whole window from that saved state. It first finds each
 * branch's current tier, then fills prices, stat gains, names, button labels, lock areas, history
 * portraits, scroll offsets and star widgets. ButtonPressUpgrade spends coins, raises one tech
 * level, saves and refreshes, so the actual*Index fields it reads must come from an earlier
 * refresh. Tutorial step 8 adds a finger hint and click limits, and ButtonPressClose passes
 * control back to UIController.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One live window is expected at a time. Awake overwrites the static instance and registers with
/// StationInjector, and OnDestroy removes that registration by type.
/// </summary>
public class UIUnitsUpgrade : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the window that woke most recently; OnDestroy leaves it as it is.
	/// </summary>
	public static UIUnitsUpgrade instance;

	[Header("TUTORIAL ASSETS")]
	public GameObject tutorialButtonClose;
	/// <summary>
	/// Prefab that SetStarNumber clones under the current tier's portrait when that portrait has no
	/// UnitsStar child yet.
	/// </summary>
	public GameObject gameObjectUnitsStar;
	public Image tutorialGlowClose;
	public Image tutorialGlowUpgrade;

	[Header("ASSETS")]
	public Material materialOldHistory;
	/// <summary>
	/// Frame sprites for history portraits. Element 1 frames the current tier, and element 0 frames
	/// passed tiers and the locked preview tier.
	/// </summary>
	public Sprite[] spritesFrame;
	/// <summary>
	/// Two portrait sprites per tier. Index 2*i is used when tier i is current, and 2*i+1 when it
	/// is passed or shown locked as the next tier. Each array therefore needs at least twice as
	/// many entries as its history row, and the four arrays below use the same layout.
	/// </summary>
	public Sprite[] spritePortraitMelee;
	public Sprite[] spritePortraitSpear;
	public Sprite[] spritePortraitRanged;
	public Sprite[] spritePortraitMounted;
	public Sprite[] spritePortraitSiege;

	[Header("UI COMPONENTS")]
	public GameObject[] objectAreaLocked;
	public GameObject[] objectAreaUnlocked;

	//MELEE

	public Text textButtonPriceMelee;
	/// <summary>
	/// Caption on the upgrade button, switched between the localized upgrade and max labels.
	/// </summary>
	public Text textButtonUpgrateMelee;
	public Text textNameMelee;
	/// <summary>
	/// Three cells each, read as health, attack and defence. Old shows the current absolute value,
	/// and New shows the "+" gain the next purchase would give.
	/// </summary>
	public Text[] textStatsOldMelee;
	public Text[] textStatsNewMelee;
	/// <summary>
	/// Shows the current tier as a Roman numeral from GetRomanNumber.
	/// </summary>
	public Text textNumberMelee;
	public Button buttonUpgradeMelee;
	/// <summary>
	/// One RectTransform per tier. Its Length caps the scroll count, and SetStarNumber only draws
	/// stars when it equals the length of the matching tech array.
	/// </summary>
	public RectTransform[] transformHistoryMelee;
	public Image[] imageHistoryMelee;
	public Image[] imageHistoryMeleeFrame;
	/// <summary>
	/// Lock overlays, one per portrait; only the locked preview portrait shows its overlay.
	/// </summary>
	public GameObject[] objectHistoryLockMelee;
	/// <summary>
	/// Content of the history scroll row. Its width and anchored x are set from the number of
	/// visible portraits.
	/// </summary>
	public RectTransform transformContentScrollMelee;

	//SPEAR

	public Text textButtonPriceSpear;
	/// <summary>
	/// Spear fields mirror the melee block one for one.
	/// </summary>
	public Text textButtonUpgrateSpear;
	public Text textNameSpear;
	public Text[] textStatsOldSpear;
	public Text[] textStatsNewSpear;
	public Text textNumberSpear;
	public Button buttonUpgradeSpear;
	public RectTransform[] transformHistorySpear;
	public Image[] imageHistorySpear;
	public Image[] imageHistorySpearFrame;
	public GameObject[] objectHistoryLockSpear;
	public RectTransform transformContentScrollSpear;

	//RANGED

	public Text textButtonPriceRanged;
	/// <summary>
	/// Ranged fields mirror the melee block one for one.
	/// </summary>
	public Text textButtonUpgrateRanged;
	public Text textNameRanged;
	public Text[] textStatsOldRanged;
	public Text[] textStatsNewRanged;
	public Text textNumberRanged;
	public Button buttonUpgradeRanged;
	public RectTransform[] transformHistoryRanged;
	public Image[] imageHistoryRanged;
	public Image[] imageHistoryRangedFrame;
	public GameObject[] objectHistoryLockRanged;
	public RectTransform transformContentScrollRanged;

	//MOUNTED

	public Text textButtonPriceMounted;
	/// <summary>
	/// Mounted fields mirror the melee block one for one.
	/// </summary>
	public Text textButtonUpgrateMounted;
	public Text textNameMounted;
	public Text[] textStatsOldMounted;
	public Text[] textStatsNewMounted;
	public Text textNumberMounted;
	public Button buttonUpgradeMounted;
	public RectTransform[] transformHistoryMounted;
	public Image[] imageHistoryMounted;
	public Image[] imageHistoryMountedFrame;
	public GameObject[] objectHistoryLockMounted;
	public RectTransform transformContentScrollMounted;

	//SIEGE

	public Text textButtonPriceSiege;
	/// <summary>
	/// Siege fields mirror the melee block one for one.
	/// </summary>
	public Text textButtonUpgrateSiege;
	public Text textNameSiege;
	public Text[] textStatsOldSiege;
	public Text[] textStatsNewSiege;
	public Text textNumberSiege;
	public Button buttonUpgradeSiege;
	public RectTransform[] transformHistorySiege;
	public Image[] imageHistorySiege;
	public Image[] imageHistorySiegeFrame;
	public GameObject[] objectHistoryLockSiege;
	public RectTransform transformContentScrollSiege;

	/// <summary>
	/// Holds the single live upgrade effect, so that ShowParticle can destroy it before making a
	/// new one.
	/// </summary>
	private GameObject showParticle;

	/// <summary>
	/// Current tier per branch. It is the first tier whose tech is below 3, or the last tier when
	/// every tier is at 3. Only UpdateWindowStatus writes these. ButtonPressUpgrade reads them to
	/// pick the price, the tech slot and the effect target.
	/// </summary>
	private int actualMeleeIndex;
	private int actualSpearIndex;
	private int actualRangedIndex;
	private int actualMountedIndex;
	private int actualSiegeIndex;

	/// <summary>
	/// Resolved in Start rather than Awake, so services that register themselves in their own Awake
	/// are available by then.
	/// </summary>
	private SfxUIController sfxUiController;
	private UIController uiController;
	private AchievementsController achievementsController;
	private TutorialController tutorialController;
	private UILayersController uiLayersController;
	private StationEngineFirebase stationEngineFirebase;


	void Awake()
	{
		instance = this;

		// Makes this window reachable through StationInjector; OnDestroy undoes it.
		StationInjector.the.SetObject (this);
	}

	void Start ()
	{
		sfxUiController = StationInjector.the.InjectInstance<SfxUIController> ();
		uiController = StationInjector.the.InjectInstance<UIController> ();
		achievementsController = StationInjector.the.InjectInstance<AchievementsController>();
		tutorialController = StationInjector.the.InjectInstance<TutorialController> ();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController> ();
		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();

		// Builds the whole window from saved tech levels before the sound and the tutorial checks
		// run.
		UpdateWindowStatus();

		sfxUiController.PlaySound (SfxUI.ClickDefault);

		// At tutorial step 8 the window opens with an analytic event and the finger hint.
		// ButtonPressUpgrade hides the hint after the first melee upgrade.
		if (tutorialController.GetActualIndex () == 8)
		{
			stationEngineFirebase.SendUniqueAnalitic("TutorialStep_12", 1);
			fingerAlert.SetActive (true);
		}
	}
	/// <summary>
	/// Tutorial hint object. Start shows it at step 8, and ButtonPressUpgrade hides it once melee
	/// tier 0 reaches tech 1.
	/// </summary>
	public GameObject fingerAlert;

	/// <summary>
	/// Runs the tutorial hooks first, then plays the close sound. UIController then restores the
	/// screen behind this one before UIManager closes the units canvas. Update also calls this when
	/// Escape is pressed.
	/// </summary>
	public void ButtonPressClose()
	{
		if (tutorialController.GetActualIndex () == 8)
		{			
			// Lifts the click limit that ButtonPressUpgrade placed on the close button, then moves
			// the tutorial on to step 9.
			tutorialController.LimitTutorialArea_Restore (tutorialButtonClose);

			tutorialController.ActivateStep (9);
		}

		// A second tutorial hook: at step 10 closing only sends the analytic event.
		if (tutorialController.GetActualIndex () == 10)
		{
			stationEngineFirebase.SendUniqueAnalitic("TutorialStep_12", 1);
		}

		sfxUiController.PlaySound (SfxUI.ClickClose);

		uiController.BackFromUpgradeWindow ();

		UIManager.Instance.CloseCanvas (CanvasName.CanvasUnitsTree);
	}

	/// <summary>
	/// upgradeIndex comes from the buttons: 0 melee, 1 spear, 2 ranged, 3 mounted, 4 siege. The
	/// price and the tech slot both use the branch's actual index from the last UpdateWindowStatus.
	/// Any other value gets price 0 and changes no tech level, though the sound, save, refresh and
	/// achievement check still run. The order is price, money check, deduction, tech raise, save,
	/// refresh, tutorial hook, effect, then achievements.
	/// </summary>
	public void ButtonPressUpgrade(int upgradeIndex)
	{
		float priceUpgrade = 0f;
		switch (upgradeIndex)
		{
		case 0:
			// Melee, spear and mounted prices share CohortType.Mixed and differ by subtype. Ranged
			// uses the Javaline subtype and siege uses Siege for both type and subtype.
			priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Mixed, CohortSubType.Melee, actualMeleeIndex);
			break;
		case 1:
			priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Mixed, CohortSubType.Spear, actualSpearIndex);
			break;
		case 2:
			priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Ranged, CohortSubType.Javaline, actualRangedIndex);
			break;
		case 3:
			priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Mixed, CohortSubType.Mounted, actualMountedIndex);
			break;
		case 4:
			priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Siege, CohortSubType.Siege, actualSiegeIndex);
			break;
		}

		// If there are not enough coins, a coin-shortage notice gets the price cast to int, for
		// example 1500.7 becomes 1500. The method then returns before anything is spent or saved.
		if (PlayerPrefsController.playerMoney < priceUpgrade)
		{
			NotificationManager.RaiseItemLack (Items.Coin, (int)priceUpgrade);

			return;
		}
		else
			sfxUiController.PlaySound (SfxUI.ClickBuy);

		// Coins are taken only after the check passes. Once a branch is fully maxed,
		// UpdateWindowStatus makes its button non-interactable, so clicks stop arriving for that
		// branch.
		PlayerPrefsController.playerMoney -= priceUpgrade;

		switch (upgradeIndex)
		{
		case 0:
			// Raises the current tier's tech by one. When it reaches 3, the next refresh moves
			// actualMeleeIndex on to the following tier.
			PlayerPrefsController.UnitsTechMelee [actualMeleeIndex]++;
			AnaliticConstants.SendSpendSoftAnalitic ("Upgrarde Melee Soldier", priceUpgrade);
			break;
		case 1:
			PlayerPrefsController.UnitsTechSpear [actualSpearIndex]++;
			AnaliticConstants.SendSpendSoftAnalitic ("Upgrade Lancer", priceUpgrade);
			break;
		case 2:
			PlayerPrefsController.UnitsTechRanged [actualRangedIndex]++;
			AnaliticConstants.SendSpendSoftAnalitic ("Upgrade Ranged Soldier", priceUpgrade);
			break;
		case 3:
			PlayerPrefsController.UnitsTechMounted [actualMountedIndex]++;
			AnaliticConstants.SendSpendSoftAnalitic ("Upgrade Cavalry", priceUpgrade);
			break;
		case 4:
			PlayerPrefsController.UnitsTechSiege [actualSiegeIndex]++;
			AnaliticConstants.SendSpendSoftAnalitic ("Upgrade Siege", priceUpgrade);
			break;
		}
		// Saves the tech arrays before the refresh reads them back.
		PlayerPrefsController.SaveBoughtUnitTech ();

		// The refresh runs before the effect below, so an actual index may already point at the
		// next tier. For example, melee [3,2,0] bought at tier 1 becomes [3,3,0]. The index moves
		// from 1 to 2, and the effect then plays on portrait 2, the newly reached tier.
		UpdateWindowStatus ();


		// During tutorial step 8, the first melee upgrade (tier 0 tech at least 1) completes the
		// step. It hides the finger, clears the old click limit, then limits clicks to the close
		// button, which ButtonPressClose later releases.
		if (tutorialController.GetActualIndex () == 8)
		{
			if (PlayerPrefsController.UnitsTechMelee [0] >= 1)
			{
				stationEngineFirebase.SendUniqueAnalitic("TutorialStep_11", 1);

				fingerAlert.SetActive(false);
				tutorialController.LimitTutorialArea_Restore (null);
				tutorialButtonClose.SetActive(true);
				tutorialController.LimitTutorialArea_Create (tutorialButtonClose);
			}
		}

		switch (upgradeIndex)
		{
		case 0:
			// Uses the index after the refresh, as explained above, so the effect lands on the
			// portrait now marked as current.
			ShowParticle (transformHistoryMelee [actualMeleeIndex]);
			break;
		case 1:
			ShowParticle (transformHistorySpear [actualSpearIndex]);
			break;
		case 2:
			ShowParticle (transformHistoryRanged [actualRangedIndex]);
			break;
		case 3:
			ShowParticle (transformHistoryMounted [actualMountedIndex]);
			break;
		case 4:
			ShowParticle (transformHistorySiege [actualSiegeIndex]);
			break;
		}
		        
		// Runs last, after money and tech levels have both changed.
		achievementsController.CheckAchievementsWave ();
	}

	/// <summary>
	/// Keeps at most one effect alive by destroying any previous one first. The prefab is loaded
	/// from Resources on each call and placed at the portrait's world position with no rotation. It
	/// is then parented to the portrait so it moves with the scroll row.
	/// </summary>
	void ShowParticle(RectTransform parent)
	{
		if (showParticle != null)
		{
			GameObject.Destroy (showParticle);

			showParticle = null;
		}

		// The loaded asset must be a GameObject prefab carrying a RectTransform. Otherwise the
		// cast gives null and the lines below throw.
		this.showParticle = Instantiate (Resources.Load ("UiEffects/UI_01_01"), parent.position, Quaternion.Euler (Vector3.zero)) as GameObject;

		RectTransform rectTransformParticle = this.showParticle.GetComponent <RectTransform> ();
		rectTransformParticle.SetParent (parent);
		// SetParent keeps the world transform by default, so the local scale is set back to 1 to
		// match the portrait's scaling.
		rectTransformParticle.localScale = new Vector3 (1f, 1f, 1f);
	}

	/// <summary>
	/// Only opens the info canvas; the upgrade window's own state is left untouched.
	/// </summary>
	public void ShowUnitsRestraint()
	{
		UIManager.Instance.OpenCanvas (CanvasName.CanvasInfoBonusWeapon, true);
	}

	/// <summary>
	/// Public entry point so other code can rebuild the window after changing tech levels, money or
	/// prices elsewhere.
	/// </summary>
	public void UpdateWindowExternal()
	{
		UpdateWindowStatus ();
	}

	void Update()
	{
		// Escape works like the close button, but only once tutorial flag 27 is set. Before that,
		// Escape does nothing here.
		if (Input.GetKeyDown (KeyCode.Escape) && PlayerPrefsController.tutorialSteps [27])
		{
			ButtonPressClose ();			
		}
	}

	/// <summary>
	/// Recomputes every visible part from saved tech levels and ConfigPrefsController values, so
	/// repeated calls give the same result for the same saved state. The index section must run
	/// first, because every later section reads the five actual indexes. Every tech array must be
	/// non-empty. Each of the five branches repeats the same steps: price, stats, name, label,
	/// button, portraits, scroll and stars.
	/// </summary>
	private void UpdateWindowStatus()
	{
		// Reset so the counting loops below start fresh on every refresh, not from the previous
		// result.
		actualMeleeIndex = 0;
		actualSpearIndex = 0;
		actualRangedIndex = 0;
		actualMountedIndex = 0;
		actualSiegeIndex = 0;

		#region ACTUAL INDEXES ADJUSTS

		// Counts leading tiers at tech 3 and stops at the first lower one. [3,3,1,0] gives 2, and
		// [1,3,3,3] gives 0 even though later tiers are higher.
		for (int i = 0; i < PlayerPrefsController.UnitsTechMelee.Length; i++)
		{
			if (PlayerPrefsController.UnitsTechMelee [i] >= 3)
				actualMeleeIndex++;
			else
				break;
		}
		// If every tier is at 3, the count equals Length, so it is pulled back to the last tier
		// and the price label is hidden. For example, [3,3,3,3] gives 4, then 3.
		if (actualMeleeIndex >= PlayerPrefsController.UnitsTechMelee.Length)
		{
			actualMeleeIndex--;

			this.textButtonPriceMelee.gameObject.SetActive (false);
		}
		else
		{
			// Price of the next upgrade at the current tier. It is formatted with group separators
			// and at least one digit, so 1234567 shows as 1,234,567 under a comma culture and 0
			// shows as 0.
			float priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Mixed, CohortSubType.Melee, actualMeleeIndex);

			this.textButtonPriceMelee.text = priceUpgrade.ToString ("###,###,##0");

			this.textButtonPriceMelee.gameObject.SetActive (true);
		}

		// Spear, ranged, mounted and siege repeat the same count and clamp, using their own arrays
		// and cohort types.
		for (int i = 0; i < PlayerPrefsController.UnitsTechSpear.Length; i++)
		{
			if (PlayerPrefsController.UnitsTechSpear [i] >= 3)
				actualSpearIndex++;
			else
				break;
		}
		if (actualSpearIndex >= PlayerPrefsController.UnitsTechSpear.Length)
		{
			actualSpearIndex--;

			this.textButtonPriceSpear.gameObject.SetActive (false);
		}
		else
		{
			float priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Mixed, CohortSubType.Spear, actualSpearIndex);

			this.textButtonPriceSpear.text = priceUpgrade.ToString ("###,###,##0");

			this.textButtonPriceSpear.gameObject.SetActive (true);
		}

		for (int i = 0; i < PlayerPrefsController.UnitsTechRanged.Length; i++)
		{
			if (PlayerPrefsController.UnitsTechRanged [i] >= 3)
				actualRangedIndex++;
			else
				break;
		}
		if (actualRangedIndex >= PlayerPrefsController.UnitsTechRanged.Length)
		{
			actualRangedIndex--;

			this.textButtonPriceRanged.gameObject.SetActive (false);
		}
		else
		{
			float priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Ranged, CohortSubType.Javaline, actualRangedIndex);

			this.textButtonPriceRanged.text = priceUpgrade.ToString ("###,###,##0");

			this.textButtonPriceRanged.gameObject.SetActive (true);
		}

		for (int i = 0; i < PlayerPrefsController.UnitsTechMounted.Length; i++)
		{
			if (PlayerPrefsController.UnitsTechMounted [i] >= 3)
				actualMountedIndex++;
			else
				break;
		}
		if (actualMountedIndex >= PlayerPrefsController.UnitsTechMounted.Length)
		{
			actualMountedIndex--;

			this.textButtonPriceMounted.gameObject.SetActive (false);
		}
		else
		{
			float priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Mixed, CohortSubType.Mounted, actualMountedIndex);

			this.textButtonPriceMounted.text = priceUpgrade.ToString ("###,###,##0");

			this.textButtonPriceMounted.gameObject.SetActive (true);
		}

		for (int i = 0; i < PlayerPrefsController.UnitsTechSiege.Length; i++)
		{
			if (PlayerPrefsController.UnitsTechSiege [i] >= 3)
				actualSiegeIndex++;
			else
				break;
		}
		if (actualSiegeIndex >= PlayerPrefsController.UnitsTechSiege.Length)
		{
			actualSiegeIndex--;

			this.textButtonPriceSiege.gameObject.SetActive (false);
		}
		else
		{
			float priceUpgrade = ConfigPrefsController.GetUpgradeUnitPrice (CohortType.Siege, CohortSubType.Siege, actualSiegeIndex);

			this.textButtonPriceSiege.text = priceUpgrade.ToString ("###,###,##0");

			this.textButtonPriceSiege.gameObject.SetActive (true);
		}

		#endregion

		#region STAT TEXTS
		// Blanks every stat cell first, so any gain below that is not positive stays empty. The
		// loop length comes from textStatsNewMelee, so every other Old and New array must have at
		// least that many cells.
		for (int i = 0; i < this.textStatsNewMelee.Length; i++)
		{
			this.textStatsOldMelee [i].text = string.Empty;
			this.textStatsNewMelee [i].text = string.Empty;

			this.textStatsOldSpear [i].text = string.Empty;
			this.textStatsNewSpear [i].text = string.Empty;

			this.textStatsOldRanged [i].text = string.Empty;
			this.textStatsNewRanged [i].text = string.Empty;

			this.textStatsOldMounted [i].text = string.Empty;
			this.textStatsNewMounted [i].text = string.Empty;

			this.textStatsOldSiege [i].text = string.Empty;
			this.textStatsNewSiege [i].text = string.Empty;
		}

		// Finds the step after the current one. That is tech+1 on the same tier, or the next tier
		// at tech 0 when tech+1 would pass 3. For example, tier 1 at tech 2 compares with (1,3),
		// and tier 3 at tech 3 compares with (4,0).
		int nextUnitIndex = actualMeleeIndex;
		int nextUnitTech = 3;
		if (nextUnitIndex < PlayerPrefsController.UnitsTechMelee.Length)
		{			
			nextUnitTech = PlayerPrefsController.UnitsTechMelee [actualMeleeIndex] + 1;
			if (nextUnitTech > 3)
			{
				nextUnitIndex++;
				nextUnitTech = 0;
			}
		}

		float actualHealth = 0f;
		float actualAttack = 0f;
		float actualDefence = 0f;
		float nextHealth = 0f;
		float nextAttack = 0f;
		float nextDefence = 0f;

		// Stat lookups take a tier index and a tech level. Melee passes CohortSubType.None here,
		// and siege does the same further down.
		actualHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Mixed, CohortSubType.None, actualMeleeIndex, PlayerPrefsController.UnitsTechMelee [actualMeleeIndex]);
		actualAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Mixed, CohortSubType.None, actualMeleeIndex, PlayerPrefsController.UnitsTechMelee [actualMeleeIndex]);
		actualDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Mixed, CohortSubType.None, actualMeleeIndex, PlayerPrefsController.UnitsTechMelee [actualMeleeIndex]);

		// Gains are the next value minus the current one. For example, health 120 now and 150 next
		// gives 30, shown as "+30".
		nextHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Mixed, CohortSubType.None, nextUnitIndex, nextUnitTech) - actualHealth;
		nextAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Mixed, CohortSubType.None, nextUnitIndex, nextUnitTech) - actualAttack;
		nextDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Mixed, CohortSubType.None, nextUnitIndex, nextUnitTech) - actualDefence;

		// The Old column always shows current absolute values, even when the branch is fully
		// maxed.
		this.textStatsOldMelee [0].text = actualHealth.ToString ("###,###,##0");
		this.textStatsOldMelee [1].text = actualAttack.ToString ("###,###,##0");
		this.textStatsOldMelee [2].text = actualDefence.ToString ("###,###,##0");
		// On the last tier with tech 2, the gain column is blanked. Otherwise each gain is written
		// only when it is above zero.
		if (actualMeleeIndex == PlayerPrefsController.UnitsTechMelee.Length - 1 && PlayerPrefsController.UnitsTechMelee [actualMeleeIndex] == 2)
		{
			this.textStatsNewMelee [0].text = string.Empty;
			this.textStatsNewMelee [1].text = string.Empty;
			this.textStatsNewMelee [2].text = string.Empty;
		}
		else
		{
			if (nextHealth > 0)
				this.textStatsNewMelee [0].text = "+" + nextHealth.ToString ("###,###,##0");
			if (nextAttack > 0)
				this.textStatsNewMelee [1].text = "+" + nextAttack.ToString ("###,###,##0");
			if (nextDefence > 0)
				this.textStatsNewMelee [2].text = "+" + nextDefence.ToString ("###,###,##0");
		}
			
		// Spear repeats the melee computation with subtype Spear, starting from the already
		// clamped actualSpearIndex.
		nextUnitIndex = actualSpearIndex;
		nextUnitTech = PlayerPrefsController.UnitsTechSpear [actualSpearIndex] + 1;
		if (nextUnitTech > 3)
		{
			nextUnitIndex++;
			nextUnitTech = 0;
		}

		actualHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Mixed, CohortSubType.Spear, actualSpearIndex, PlayerPrefsController.UnitsTechSpear [actualSpearIndex]);
		actualAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Mixed, CohortSubType.Spear, actualSpearIndex, PlayerPrefsController.UnitsTechSpear [actualSpearIndex]);
		actualDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Mixed, CohortSubType.Spear, actualSpearIndex, PlayerPrefsController.UnitsTechSpear [actualSpearIndex]);

		nextHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Mixed, CohortSubType.Spear, nextUnitIndex, nextUnitTech) - actualHealth;
		nextAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Mixed, CohortSubType.Spear, nextUnitIndex, nextUnitTech) - actualAttack;
		nextDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Mixed, CohortSubType.Spear, nextUnitIndex, nextUnitTech) - actualDefence;

		this.textStatsOldSpear [0].text = actualHealth.ToString ("###,###,##0");
		this.textStatsOldSpear [1].text = actualAttack.ToString ("###,###,##0");
		this.textStatsOldSpear [2].text = actualDefence.ToString ("###,###,##0");
		if (actualSpearIndex == PlayerPrefsController.UnitsTechSpear.Length - 1 && PlayerPrefsController.UnitsTechSpear [actualSpearIndex] == 2)
		{
			this.textStatsNewSpear [0].text = string.Empty;
			this.textStatsNewSpear [1].text = string.Empty;
			this.textStatsNewSpear [2].text = string.Empty;
		}
		else
		{
			if (nextHealth > 0)
				this.textStatsNewSpear [0].text = "+" + nextHealth.ToString ("###,###,##0");
			if (nextAttack > 0)
				this.textStatsNewSpear [1].text = "+" + nextAttack.ToString ("###,###,##0");
			if (nextDefence > 0)
				this.textStatsNewSpear [2].text = "+" + nextDefence.ToString ("###,###,##0");
		}

		// Ranged uses CohortType.Ranged with subtype Javaline, the same pair as its price lookup.
		nextUnitIndex = actualRangedIndex;
		nextUnitTech = PlayerPrefsController.UnitsTechRanged [actualRangedIndex] + 1;
		if (nextUnitTech > 3)
		{
			nextUnitIndex++;
			nextUnitTech = 0;
		}

		actualHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Ranged, CohortSubType.Javaline, actualRangedIndex, PlayerPrefsController.UnitsTechRanged [actualRangedIndex]);
		actualAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Ranged, CohortSubType.Javaline, actualRangedIndex, PlayerPrefsController.UnitsTechRanged [actualRangedIndex]);
		actualDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Ranged, CohortSubType.Javaline, actualRangedIndex, PlayerPrefsController.UnitsTechRanged [actualRangedIndex]);

		nextHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Ranged, CohortSubType.Javaline, nextUnitIndex, nextUnitTech) - actualHealth;
		nextAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Ranged, CohortSubType.Javaline, nextUnitIndex, nextUnitTech) - actualAttack;
		nextDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Ranged, CohortSubType.Javaline, nextUnitIndex, nextUnitTech) - actualDefence;

		this.textStatsOldRanged [0].text = actualHealth.ToString ("###,###,##0");
		this.textStatsOldRanged [1].text = actualAttack.ToString ("###,###,##0");
		this.textStatsOldRanged [2].text = actualDefence.ToString ("###,###,##0");
		if (actualRangedIndex == PlayerPrefsController.UnitsTechRanged.Length - 1 && PlayerPrefsController.UnitsTechRanged [actualRangedIndex] == 2)
		{
			this.textStatsNewRanged [0].text = string.Empty;
			this.textStatsNewRanged [1].text = string.Empty;
			this.textStatsNewRanged [2].text = string.Empty;
		}
		else
		{
			if (nextHealth > 0)
				this.textStatsNewRanged [0].text = "+" + nextHealth.ToString ("###,###,##0");
			if (nextAttack > 0)
				this.textStatsNewRanged [1].text = "+" + nextAttack.ToString ("###,###,##0");
			if (nextDefence > 0)
				this.textStatsNewRanged [2].text = "+" + nextDefence.ToString ("###,###,##0");
		}

		// Mounted uses CohortType.Mixed with subtype Mounted, the same pair as its price lookup.
		nextUnitIndex = actualMountedIndex;
		nextUnitTech = PlayerPrefsController.UnitsTechMounted [actualMountedIndex] + 1;
		if (nextUnitTech > 3)
		{
			nextUnitIndex++;
			nextUnitTech = 0;
		}

		actualHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Mixed, CohortSubType.Mounted, actualMountedIndex, PlayerPrefsController.UnitsTechMounted [actualMountedIndex]);
		actualAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Mixed, CohortSubType.Mounted, actualMountedIndex, PlayerPrefsController.UnitsTechMounted [actualMountedIndex]);
		actualDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Mixed, CohortSubType.Mounted, actualMountedIndex, PlayerPrefsController.UnitsTechMounted [actualMountedIndex]);

		nextHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Mixed, CohortSubType.Mounted, nextUnitIndex, nextUnitTech) - actualHealth;
		nextAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Mixed, CohortSubType.Mounted, nextUnitIndex, nextUnitTech) - actualAttack;
		nextDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Mixed, CohortSubType.Mounted, nextUnitIndex, nextUnitTech) - actualDefence;

		this.textStatsOldMounted [0].text = actualHealth.ToString ("###,###,##0");
		this.textStatsOldMounted [1].text = actualAttack.ToString ("###,###,##0");
		this.textStatsOldMounted [2].text = actualDefence.ToString ("###,###,##0");
		if (actualMountedIndex == PlayerPrefsController.UnitsTechMounted.Length - 1 && PlayerPrefsController.UnitsTechMounted [actualMountedIndex] == 2)
		{
			this.textStatsNewMounted [0].text = string.Empty;
			this.textStatsNewMounted [1].text = string.Empty;
			this.textStatsNewMounted [2].text = string.Empty;
		}
		else
		{
			if (nextHealth > 0)
				this.textStatsNewMounted [0].text = "+" + nextHealth.ToString ("###,###,##0");
			if (nextAttack > 0)
				this.textStatsNewMounted [1].text = "+" + nextAttack.ToString ("###,###,##0");
			if (nextDefence > 0)
				this.textStatsNewMounted [2].text = "+" + nextDefence.ToString ("###,###,##0");
		}

		// Siege stats use CohortType.Siege with subtype None, while its price lookup passes Siege
		// for both.
		nextUnitIndex = actualSiegeIndex;
		nextUnitTech = PlayerPrefsController.UnitsTechSiege [actualSiegeIndex] + 1;
		if (nextUnitTech > 3)
		{
			nextUnitIndex++;
			nextUnitTech = 0;
		}

		actualHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Siege, CohortSubType.None, actualSiegeIndex, PlayerPrefsController.UnitsTechSiege [actualSiegeIndex]);
		actualAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Siege, CohortSubType.None, actualSiegeIndex, PlayerPrefsController.UnitsTechSiege [actualSiegeIndex]);
		actualDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Siege, CohortSubType.None, actualSiegeIndex, PlayerPrefsController.UnitsTechSiege [actualSiegeIndex]);

		nextHealth = ConfigPrefsController.GetUnitsRomanHealth (CohortType.Siege, CohortSubType.None, nextUnitIndex, nextUnitTech) - actualHealth;
		nextAttack = ConfigPrefsController.GetUnitsRomanAttack (CohortType.Siege, CohortSubType.None, nextUnitIndex, nextUnitTech) - actualAttack;
		nextDefence = ConfigPrefsController.GetUnitsRomanDefence (CohortType.Siege, CohortSubType.None, nextUnitIndex, nextUnitTech) - actualDefence;

		this.textStatsOldSiege [0].text = actualHealth.ToString ("###,###,##0");
		this.textStatsOldSiege [1].text = actualAttack.ToString ("###,###,##0");
		this.textStatsOldSiege [2].text = actualDefence.ToString ("###,###,##0");
		if (actualSiegeIndex == PlayerPrefsController.UnitsTechSiege.Length - 1 && PlayerPrefsController.UnitsTechSiege [actualSiegeIndex] == 2)
		{
			this.textStatsNewSiege [0].text = string.Empty;
			this.textStatsNewSiege [1].text = string.Empty;
			this.textStatsNewSiege [2].text = string.Empty;
		}
		else
		{
			if (nextHealth > 0)
				this.textStatsNewSiege [0].text = "+" + nextHealth.ToString ("###,###,##0");
			if (nextAttack > 0)
				this.textStatsNewSiege [1].text = "+" + nextAttack.ToString ("###,###,##0");
			if (nextDefence > 0)
				this.textStatsNewSiege [2].text = "+" + nextDefence.ToString ("###,###,##0");
		}

		#endregion

		#region UNIT NAMES

		// Localization keys are built from the branch and tier index; tier 2 of melee reads
		// "UNITS/melee2". Each tier therefore needs its own key.
		this.textNameMelee.text = ScriptLocalization.Get ("UNITS/melee" + actualMeleeIndex);
		this.textNameSpear.text = ScriptLocalization.Get ("UNITS/spear" + actualSpearIndex);
		this.textNameRanged.text = ScriptLocalization.Get ("UNITS/ranged" + actualRangedIndex);
		this.textNameMounted.text = ScriptLocalization.Get ("UNITS/mounted" + actualMountedIndex);
		this.textNameSiege.text = ScriptLocalization.Get ("UNITS/siege" + actualSiegeIndex);

		#endregion

		#region UNIT UPGRADE PORTRAIT TEXT

		// The max label appears only when the branch's last tier has reached tech 3. The upgrade
		// buttons further down use the same test to switch off.
		if (actualMeleeIndex == PlayerPrefsController.UnitsTechMelee.Length - 1 && PlayerPrefsController.UnitsTechMelee [actualMeleeIndex] == 3)
			this.textButtonUpgrateMelee.text = ScriptLocalization.Get ("NORMAL/max_big");
		else
			this.textButtonUpgrateMelee.text = ScriptLocalization.Get ("NORMAL/upgrade");

		if (actualSpearIndex == PlayerPrefsController.UnitsTechSpear.Length - 1 && PlayerPrefsController.UnitsTechSpear [actualSpearIndex] == 3)
			this.textButtonUpgrateSpear.text = ScriptLocalization.Get ("NORMAL/max_big");
		else
			this.textButtonUpgrateSpear.text = ScriptLocalization.Get ("NORMAL/upgrade");

		if (actualRangedIndex == PlayerPrefsController.UnitsTechRanged.Length - 1 && PlayerPrefsController.UnitsTechRanged [actualRangedIndex] == 3)
			this.textButtonUpgrateRanged.text = ScriptLocalization.Get ("NORMAL/max_big");
		else
			this.textButtonUpgrateRanged.text = ScriptLocalization.Get ("NORMAL/upgrade");

		if (actualMountedIndex == PlayerPrefsController.UnitsTechMounted.Length - 1 && PlayerPrefsController.UnitsTechMounted [actualMountedIndex] == 3)
			this.textButtonUpgrateMounted.text = ScriptLocalization.Get ("NORMAL/max_big");
		else
			this.textButtonUpgrateMounted.text = ScriptLocalization.Get ("NORMAL/upgrade");

		if (actualSiegeIndex == PlayerPrefsController.UnitsTechSiege.Length - 1 && PlayerPrefsController.UnitsTechSiege [actualSiegeIndex] == 3)
			this.textButtonUpgrateSiege.text = ScriptLocalization.Get ("NORMAL/max_big");
		else
			this.textButtonUpgrateSiege.text = ScriptLocalization.Get ("NORMAL/upgrade");

		#endregion

		// LOCKS
		if (PlayerPrefsController.UnitsTechMelee [0] == 3)
		{
			// Area 0 opens once melee tier 0 reaches tech 3.
			objectAreaUnlocked [0].SetActive (true);
			objectAreaLocked [0].SetActive (false);
		}
		else
		{
			objectAreaUnlocked [0].SetActive (false);
			objectAreaLocked [0].SetActive (true);
		}

		// Areas 1 and 2 depend on spear tiers 1 and 2, not on spear tier 0.
		if (PlayerPrefsController.UnitsTechSpear [1] == 3)
		{
			objectAreaUnlocked [1].SetActive (true);
			objectAreaLocked [1].SetActive (false);
		}
		else
		{
			objectAreaUnlocked [1].SetActive (false);
			objectAreaLocked [1].SetActive (true);
		}

		if (PlayerPrefsController.UnitsTechSpear [2] == 3)
		{
			objectAreaUnlocked [2].SetActive (true);
			objectAreaLocked [2].SetActive (false);
		}
		else
		{
			objectAreaUnlocked [2].SetActive (false);
			objectAreaLocked [2].SetActive (true);
		}

		// Area 3 depends on ranged tier 1; mounted and siege have no area here.
		if (PlayerPrefsController.UnitsTechRanged [1] == 3)
		{
			objectAreaUnlocked [3].SetActive (true);
			objectAreaLocked [3].SetActive (false);
		}
		else
		{
			objectAreaUnlocked [3].SetActive (false);
			objectAreaLocked [3].SetActive (true);
		}

		#region UNIT UPGRADE BUTTON ENABLE/DISABLE

		// The button is disabled only at full max. Short of that it stays clickable even without
		// enough coins, because ButtonPressUpgrade checks money itself.
		if (actualMeleeIndex == PlayerPrefsController.UnitsTechMelee.Length - 1 && PlayerPrefsController.UnitsTechMelee [actualMeleeIndex] == 3)
			this.buttonUpgradeMelee.interactable = false;
		else
			this.buttonUpgradeMelee.interactable = true;

		if (actualSpearIndex == PlayerPrefsController.UnitsTechSpear.Length - 1 && PlayerPrefsController.UnitsTechSpear [actualSpearIndex] == 3)
			this.buttonUpgradeSpear.interactable = false;
		else
			this.buttonUpgradeSpear.interactable = true;

		if (actualRangedIndex == PlayerPrefsController.UnitsTechRanged.Length - 1 && PlayerPrefsController.UnitsTechRanged [actualRangedIndex] == 3)
			this.buttonUpgradeRanged.interactable = false;
		else
			this.buttonUpgradeRanged.interactable = true;

		if (actualMountedIndex == PlayerPrefsController.UnitsTechMounted.Length - 1 && PlayerPrefsController.UnitsTechMounted [actualMountedIndex] == 3)
			this.buttonUpgradeMounted.interactable = false;
		else
			this.buttonUpgradeMounted.interactable = true;

		if (actualSiegeIndex == PlayerPrefsController.UnitsTechSiege.Length - 1 && PlayerPrefsController.UnitsTechSiege [actualSiegeIndex] == 3)
			this.buttonUpgradeSiege.interactable = false;
		else
			this.buttonUpgradeSiege.interactable = true;

		#endregion

		#region UNIT UPGRADE HISTORY PORTRAIT

		// Portraits up to the current tier are shown unlocked, the next one is shown locked as a
		// preview, and later ones are hidden. For example, with actualMeleeIndex 1 and four
		// portraits: 0 is passed, 1 is current, 2 is locked and 3 is hidden.
		for (int i = 0; i < this.transformHistoryMelee.Length; i++)
		{
			if (i <= actualMeleeIndex)
			{
				// Active even just passed portrait
				this.transformHistoryMelee [i].gameObject.SetActive (true);
				this.objectHistoryLockMelee [i].SetActive (false);

				if (i == actualMeleeIndex)
				{
					// The current tier uses the even sprite with frame 1. Passed tiers use the odd
					// sprite with frame 0.
					this.imageHistoryMelee [i].sprite = this.spritePortraitMelee [2 * i];
					imageHistoryMeleeFrame [i].sprite = spritesFrame [1];
				}
				else
				{
					this.imageHistoryMelee [i].sprite = this.spritePortraitMelee [2 * i + 1];
					imageHistoryMeleeFrame [i].sprite = spritesFrame [0];
				}
			}
			else if (i == actualMeleeIndex + 1)
			{
				this.transformHistoryMelee [i].gameObject.SetActive (true);
				this.objectHistoryLockMelee [i].SetActive (true);

				// The preview portrait is resized to nextSizeHistoryPortrait, which is 70 by 70.
				this.transformHistoryMelee [i].sizeDelta = nextSizeHistoryPortrait;

				this.imageHistoryMelee [i].sprite = this.spritePortraitMelee [2 * i + 1];
				imageHistoryMeleeFrame [i].sprite = spritesFrame [0];
			}
			else
			{
				this.transformHistoryMelee [i].gameObject.SetActive (false);
				this.objectHistoryLockMelee [i].SetActive (false);
			}
		}

		// Spear, ranged, mounted and siege use the same three-way layout with their own arrays.
		for (int i = 0; i < this.transformHistorySpear.Length; i++)
		{
			if (i <= actualSpearIndex)
			{
				// Active even just passed portrait
				this.transformHistorySpear [i].gameObject.SetActive (true);
				this.objectHistoryLockSpear [i].SetActive (false);
				if (i == actualSpearIndex)
				{
					this.imageHistorySpear [i].sprite = this.spritePortraitSpear [2 * i];
					imageHistorySpearFrame [i].sprite = spritesFrame [1];
				}
				else
				{
					this.imageHistorySpear [i].sprite = this.spritePortraitSpear [2 * i + 1];
					imageHistorySpearFrame [i].sprite = spritesFrame [0];
				}
			}
			else if (i == actualSpearIndex + 1)
			{
				this.transformHistorySpear [i].gameObject.SetActive (true);
				this.objectHistoryLockSpear [i].SetActive (true);

				this.transformHistorySpear [i].sizeDelta = nextSizeHistoryPortrait;

				this.imageHistorySpear [i].sprite = this.spritePortraitSpear [2 * i + 1];
				imageHistorySpearFrame [i].sprite = spritesFrame [0];
			}
			else
			{
				this.transformHistorySpear [i].gameObject.SetActive (false);
				this.objectHistoryLockSpear [i].SetActive (false);
			}
		}

		for (int i = 0; i < this.transformHistoryRanged.Length; i++)
		{
			if (i <= actualRangedIndex)
			{
				// Active even just passed portrait
				this.transformHistoryRanged [i].gameObject.SetActive (true);
				this.objectHistoryLockRanged [i].SetActive (false);
				if (i == actualRangedIndex)
				{
					this.imageHistoryRanged [i].sprite = this.spritePortraitRanged [2 * i];
					imageHistoryRangedFrame [i].sprite = spritesFrame [1];
				}
				else
				{
					this.imageHistoryRanged [i].sprite = this.spritePortraitRanged [2 * i + 1];
					imageHistoryRangedFrame [i].sprite = spritesFrame [0];
				}
			}
			else if (i == actualRangedIndex + 1)
			{
				this.transformHistoryRanged [i].gameObject.SetActive (true);
				this.objectHistoryLockRanged [i].SetActive (true);

				this.transformHistoryRanged [i].sizeDelta = nextSizeHistoryPortrait;

				this.imageHistoryRanged [i].sprite = this.spritePortraitRanged [2 * i + 1];
				imageHistoryRangedFrame [i].sprite = spritesFrame [0];
			}
			else
			{
				this.transformHistoryRanged [i].gameObject.SetActive (false);
				this.objectHistoryLockRanged [i].SetActive (false);
			}
		}

		for (int i = 0; i < this.transformHistoryMounted.Length; i++)
		{
			if (i <= actualMountedIndex)
			{
				// Active even just passed portrait
				this.transformHistoryMounted [i].gameObject.SetActive (true);
				this.objectHistoryLockMounted [i].SetActive (false);
				if (i == actualMountedIndex)
				{
					// Mounted sets the frame before the sprite; the result is the same as in the
					// other branches.
					imageHistoryMountedFrame [i].sprite = spritesFrame [1];
					this.imageHistoryMounted [i].sprite = this.spritePortraitMounted [2 * i];
				}
				else
				{
					this.imageHistoryMounted [i].sprite = this.spritePortraitMounted [2 * i + 1];
					imageHistoryMountedFrame [i].sprite = spritesFrame [0];
				}
			}
			else if (i == actualMountedIndex + 1)
			{
				this.transformHistoryMounted [i].gameObject.SetActive (true);
				this.objectHistoryLockMounted [i].SetActive (true);

				this.transformHistoryMounted [i].sizeDelta = nextSizeHistoryPortrait;

				this.imageHistoryMounted [i].sprite = this.spritePortraitMounted [2 * i + 1];
				imageHistoryMountedFrame [i].sprite = spritesFrame [0];
			}
			else
			{
				this.transformHistoryMounted [i].gameObject.SetActive (false);
				this.objectHistoryLockMounted [i].SetActive (false);
			}
		}

		for (int i = 0; i < this.transformHistorySiege.Length; i++)
		{
			if (i <= actualSiegeIndex)
			{
				// Active even just passed portrait
				this.transformHistorySiege [i].gameObject.SetActive (true);
				this.objectHistoryLockSiege [i].SetActive (false);
				if (i == actualSiegeIndex)
				{
					this.imageHistorySiege [i].sprite = this.spritePortraitSiege [2 * i];
					imageHistorySiegeFrame [i].sprite = spritesFrame [1];
				}
				else
				{
					this.imageHistorySiege [i].sprite = this.spritePortraitSiege [2 * i + 1];
					imageHistorySiegeFrame [i].sprite = spritesFrame [0];
				}
			}
			else if (i == actualSiegeIndex + 1)
			{
				this.transformHistorySiege [i].gameObject.SetActive (true);
				this.objectHistoryLockSiege [i].SetActive (true);

				this.transformHistorySiege [i].sizeDelta = nextSizeHistoryPortrait;

				this.imageHistorySiege [i].sprite = this.spritePortraitSiege [2 * i + 1];
				imageHistorySiegeFrame [i].sprite = spritesFrame [0];
			}
			else
			{
				this.transformHistorySiege [i].gameObject.SetActive (false);
				this.objectHistoryLockSiege [i].SetActive (false);
			}
		}
		#endregion

		// Tier numbers are 1-based, so index 0 shows I. Past 10, GetRomanNumber gives an empty
		// string.
		this.textNumberMelee.text = GetRomanNumber (actualMeleeIndex + 1);
		this.textNumberSpear.text = GetRomanNumber (actualSpearIndex + 1);
		this.textNumberRanged.text = GetRomanNumber (actualRangedIndex + 1);
		this.textNumberMounted.text = GetRomanNumber (actualMountedIndex + 1);
		this.textNumberSiege.text = GetRomanNumber (actualSiegeIndex + 1);


		#region SCROLL FUNC MELEE

		// Width per portrait used to size the scroll content; it matches the 70-wide portrait
		// sizes declared at the bottom of the class.
		float sizePortrait = 70f;

		// Number of visible portraits: the current one plus the locked preview. It is capped at
		// the row length when the current tier is the last one.
		int scrollIndexMelee = actualMeleeIndex + 1;
		if (scrollIndexMelee > this.transformHistoryMelee.Length)
		{
			scrollIndexMelee--;
		}
		// Set history scroll object size
		this.transformContentScrollMelee.sizeDelta = new Vector2 (sizePortrait * scrollIndexMelee, 0f);

		// When the content is wider than lengthContent, it is shifted left one whole portrait at a
		// time until the rest fits. For example, index 6 gives 7 portraits, 490 wide; two steps
		// bring it to 350, so x becomes -140 and the last five portraits show. With 5 portraits,
		// exactly 350, the row stays at 0.
		if (this.transformContentScrollMelee.sizeDelta.x > (lengthContent))
		{
			float contentWidth = scrollIndexMelee * sizePortrait;
			float moveOffset = 0f;
			int offsetPortraits = 0;
			while (contentWidth - lengthContent > 0f)
			{
				contentWidth -= sizePortrait;
				moveOffset -= sizePortrait;
				offsetPortraits++;
			}

			// Writes the chosen offset to the Unity console on every refresh.
			Debug.Log ("transformContentScrollMelee " + moveOffset);
			this.transformContentScrollMelee.anchoredPosition = new Vector2 (moveOffset, 0f);
		}
		else
			this.transformContentScrollMelee.anchoredPosition = new Vector2 (0f, 0f);
		
		#endregion

		#region SCROLL FUNC SPEAR


		// Set history scroll object size
		int scrollIndex = actualSpearIndex + 1;
		// Spear scroll repeats the melee computation with its own count and row length.
		if (scrollIndex > this.transformHistorySpear.Length)
		{
			scrollIndex--;
		}
		this.transformContentScrollSpear.sizeDelta = new Vector2 (sizePortrait * scrollIndex, 0f);

		if (this.transformContentScrollSpear.sizeDelta.x > ( lengthContent))
		{
			float contentWidth = scrollIndex * sizePortrait;
			float moveOffset = 0f;
			int offsetPortraits = 0;
			while (contentWidth - lengthContent > 0f)
			{
				contentWidth -= sizePortrait;
				moveOffset -= sizePortrait;
				offsetPortraits++;
			}

			Debug.Log ("transformContentScrollSpear " + moveOffset);
			this.transformContentScrollSpear.anchoredPosition = new Vector2 (moveOffset, 0f);
		}
		else
			this.transformContentScrollSpear.anchoredPosition = new Vector2 (0f, 0f);

		#endregion

		#region SCROLL FUNC RANGED

		// Set history scroll object size
		int scrollIndexRanged = actualRangedIndex + 1;
		// Ranged scroll repeats the melee computation with its own count and row length.
		if (scrollIndexRanged > this.transformHistoryRanged.Length)
		{
			scrollIndexRanged--;
		}
		this.transformContentScrollRanged.sizeDelta = new Vector2 (sizePortrait * scrollIndexRanged, 0f);

		if (this.transformContentScrollRanged.sizeDelta.x > ( lengthContent))
		{
			float contentWidth = scrollIndexRanged * sizePortrait;
			float moveOffset = 0f;
			int offsetPortraits = 0;
			while (contentWidth - lengthContent > 0f)
			{
				contentWidth -= sizePortrait;
				moveOffset -= sizePortrait;
				offsetPortraits++;
			}

			Debug.Log ("transformContentScrollRanged " + moveOffset);
			this.transformContentScrollRanged.anchoredPosition = new Vector2 (moveOffset, 0f);
		}
		else
			this.transformContentScrollRanged.anchoredPosition = new Vector2 (0f, 0f);

		#endregion

		#region SCROLL FUNC MOUNTED

		// Set history scroll object size
		int scrollIndexMounted = actualMountedIndex + 1;
		// Mounted scroll repeats the melee computation with its own count and row length.
		if (scrollIndexMounted > this.transformHistoryMounted.Length)
		{
			scrollIndexMounted--;
		}
		this.transformContentScrollMounted.sizeDelta = new Vector2 (sizePortrait * scrollIndexMounted, 0f);

		if (this.transformContentScrollMounted.sizeDelta.x > ( lengthContent))
		{
			float contentWidth = scrollIndexMounted * sizePortrait;
			float moveOffset = 0f;
			int offsetPortraits = 0;
			while (contentWidth - lengthContent > 0f)
			{
				contentWidth -= sizePortrait;
				moveOffset -= sizePortrait;
				offsetPortraits++;
			}

			Debug.Log ("transformContentScrollMounted " + moveOffset);
			this.transformContentScrollMounted.anchoredPosition = new Vector2 (moveOffset, 0f);
		}
		else
			this.transformContentScrollMounted.anchoredPosition = new Vector2 (0f, 0f);

		#endregion

		#region SCROLL FUNC SIEGE

		// Set history scroll object size
		int scrollIndexSiege = actualSiegeIndex + 1;
		// Siege scroll repeats the melee computation with its own count and row length.
		if (scrollIndexSiege > this.transformHistorySiege.Length)
		{
			scrollIndexSiege--;
		}
		this.transformContentScrollSiege.sizeDelta = new Vector2 (sizePortrait * scrollIndexSiege, 0f);

		if (this.transformContentScrollSiege.sizeDelta.x > ( lengthContent))
		{
			float contentWidth = scrollIndexSiege * sizePortrait;
			float moveOffset = 0f;
			int offsetPortraits = 0;
			while (contentWidth - lengthContent > 0f)
			{
				contentWidth -= sizePortrait;
				moveOffset -= sizePortrait;
				offsetPortraits++;
			}

			Debug.Log ("transformContentScrollSiege " + moveOffset);
			this.transformContentScrollSiege.anchoredPosition = new Vector2 (moveOffset, 0f);
		}
		else
			this.transformContentScrollSiege.anchoredPosition = new Vector2 (0f, 0f);

		#endregion

		// Stars are placed after the portrait section, so the current portrait is already active
		// when its children are searched.
		this.SetStarNumber (this.transformHistoryMelee, PlayerPrefsController.UnitsTechMelee,actualMeleeIndex);
		this.SetStarNumber (this.transformHistoryMounted, PlayerPrefsController.UnitsTechMounted,actualMountedIndex);
		this.SetStarNumber (this.transformHistoryRanged, PlayerPrefsController.UnitsTechRanged,actualRangedIndex);
		this.SetStarNumber (this.transformHistorySiege, PlayerPrefsController.UnitsTechSiege,actualSiegeIndex);
		this.SetStarNumber (this.transformHistorySpear, PlayerPrefsController.UnitsTechSpear,actualSpearIndex);
	}

	/// <summary>
	/// Gives the current tier's portrait a UnitsStar showing that tier's tech level, and hides
	/// stars on the other portraits. It does nothing when the portrait array and the tech array
	/// differ in length. On first need, the star is cloned from gameObjectUnitsStar and centred on
	/// the portrait at unit scale.
	/// </summary>
	void SetStarNumber (RectTransform[] rectTransforms, int[] tierLevels,int currentIndex)
	{
		if (rectTransforms.Length == tierLevels.Length)
		{
			for (int i = 0; i < rectTransforms.Length; i += 1)
			{

				UnitsStar unitsStar = rectTransforms [i].GetComponentInChildren<UnitsStar> ();
				// Non-current portraits only hide a star they already have; none is created for
				// them.
				if (unitsStar != null && i != currentIndex)
					unitsStar.gameObject.SetActive (false);
				else if (i == currentIndex)
				{
					if (unitsStar == null)
					{		
						// Clone starts unparented, then is attached to the portrait and reset to
						// its centre at unit scale.
						GameObject starObject = GameObject.Instantiate (gameObjectUnitsStar);
						starObject.transform.SetParent (rectTransforms [i]);
						starObject.transform.localScale = Vector3.one;
						starObject.transform.localPosition = Vector3.zero;
					}

					// Looks the star up again to reach the clone just made, since no reference to
					// it is kept; tierLevels[i] is then passed as its content.
					unitsStar = rectTransforms [i].GetComponentInChildren<UnitsStar> ();
					unitsStar.SetContent (tierLevels [i]);
				}
			}
		}
	}

	/// <summary>
	/// Maps 1 to 10 onto Roman numerals. Any other number, including 0 or 11, returns an empty
	/// string.
	/// </summary>
	private string GetRomanNumber(int numberSource)
	{
		string returnNumber = string.Empty;

		switch (numberSource)
		{
		case 1:
			returnNumber = "I";
			break;
		case 2:
			returnNumber = "II";
			break;
		case 3:
			returnNumber = "III";
			break;
		case 4:
			returnNumber = "IV";
			break;
		case 5:
			returnNumber = "V";
			break;
		case 6:
			returnNumber = "VI";
			break;
		case 7:
			returnNumber = "VII";
			break;
		case 8:
			returnNumber = "VIII";
			break;
		case 9:
			returnNumber = "IX";
			break;
		case 10:
			returnNumber = "X";
			break;
		}

		return returnNumber;
	}

	void OnDestroy()
	{
		// Removes the registration by type, matching SetObject in Awake.
		StationInjector.the.RemoveObject<UIUnitsUpgrade>();
	}


	/// <summary>
	/// Tutorial hook that limits clicks to the melee upgrade button. ButtonPressUpgrade later
	/// replaces this limit with one on the close button.
	/// </summary>
	public void UIUnitPanel_btnMeleeUpgrade_Alert()
	{
		TutorialController.Instance.LimitTutorialArea_Create (buttonUpgradeMelee.gameObject);
	}

	/// <summary>
	/// Portrait sizes. nextSizeHistoryPortrait is applied to the locked preview portrait on each
	/// refresh.
	/// </summary>
	Vector2 oldSizeHistoryPortrait = new Vector2 (70f, 70f);
	Vector2 actualSizeHistoryPortrait = new Vector2 (70f, 70f);
	Vector2 nextSizeHistoryPortrait = new Vector2 (70f, 70f);

	/// <summary>
	/// Visible width of the history row, in the same units as sizeDelta; wider content is shifted
	/// left. At 70 per portrait, five portraits fit without shifting.
	/// </summary>
	float lengthContent = 350;

}
