/*
 * Drives one city marker on the campaign map: it sets the marker's sprite, label, collider and
 * extra icons from saved progress and the current map mode. A click on the marker becomes a set of
 * enemy settings for an invasion or a colony defence, and control then passes to the map UI. It
 * also runs gold collection: the time a city is first shown as conquered is saved in player prefs,
 * a gold bubble appears once three minutes have passed, and clicking a bubble pays out gold for
 * every conquered city. Initialize must run before SetStatus, which uses the renderer and collider
 * it fetches, while Start resolves the controllers that clicks and payouts use. Static map
 * controller events call MakeShow and MapControllerDefend to refresh the bubble and the explore
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using CoreGame;
using I2.Loc;

public class CityIcon : MonoBehaviour
{
	/// <summary>
	/// Indexes the saved per-city arrays such as CitiesLevel and CitiesStars and forms part of the
	/// player prefs keys; SetStatus gives index 0 no label and no conquest handling.
	/// </summary>
	private int cityIndex;
	public CityTerrain cityTerrain;
	public Faction cityFaction;
	public int cityStrength;
	public bool isConquered;
	public bool isVisible;
	public bool IsExplore;
	public GameObject ISexploreText;
	public GameObject Goldbubble;
	public Sprite cityIconDefenceColony;
	public Sprite[] cityIconStars;
	public Sprite[] cityIcon = new Sprite[5];
	public CityIcon[] citiesConnected;
	public Transform transformPowerContainer;
	public Text labelText;
	/// <summary>
	/// Gold still to be paid out by Update for the current claim; GetGold sets it and each payout
	/// step lowers it by GoldSubNum.
	/// </summary>
	public int GetGoldNum;
	/// <summary>
	/// Size of each payout step: one tenth of the claim once its ones digit is removed.
	/// </summary>
	public int GoldSubNum;
	/// <summary>
	/// True while a stepped payout is running; Update stops paying once it turns false.
	/// </summary>
	private bool ISAddGold;
	public bool AreExploring;
	/// <summary>
	/// Ones digit of the claim, added in the final payout step.
	/// </summary>
	private int goldLeftover;
	public SpriteRenderer labelRenderer;
	public GameObject objectPlus;
	public SpriteRenderer rendererStars;
	private Transform transformStars;
	private BoxCollider collider;
	public SpriteRenderer renderer;
	private Ray ray;
	private RaycastHit hit;
	private GameObject hitObject;
	public Transform transform;
	private UIMapController uiMapController;
	private TutorialController tutorialController;
	private UILayersController uiLayersController;
	public CityConfigurationDefence cityConfigurationDefence;
	private Touch_Map touchMap;

	/// <summary>
	/// Seconds since the last periodic bubble refresh in Update, reset after 180.
	/// </summary>
	private float checkTime;
    /// <summary>
    /// Reset only when a payout step runs, so it keeps growing while idle and the first step of a
    /// new claim happens on the next frame.
    /// </summary>
    private float goldPayoutTimer;

    void OnEnable()
    {
        // The events are static, so each enabled icon subscribes; removing the handlers in
        // OnDisable stops inactive or destroyed icons from being called.
        UIMapController.makeshow += MakeShow;
        UIMapController.makeDefend += MapControllerDefend;
    }
    void OnDisable()
    {
        UIMapController.makeshow -= MakeShow;
        UIMapController.makeDefend -= MapControllerDefend;
    }
    public int CityIndex
	{
		get{ return cityIndex; }
		set{ cityIndex = value; } 
	}

	/// <summary>
	/// Caches components and must be called before SetStatus, which uses renderer and collider
	/// without fetching them.
	/// </summary>
	public void Initialize ()
	{
		transform = GetComponent<Transform> ();
		renderer = GetComponent<SpriteRenderer> ();
		cityConfigurationDefence = GetComponent<CityConfigurationDefence> ();
		collider = this.gameObject.GetComponent<BoxCollider>();
	}

	void Start ()
	{
		checkTime = 0;
		// Controllers come from the injector; OnMouseUpAsButton and the payout in Update rely on
		// them being set here.
		touchMap = StationInjector.the.InjectInstance<Touch_Map> ();
		uiMapController = StationInjector.the.InjectInstance<UIMapController> ();
		tutorialController = StationInjector.the.InjectInstance<TutorialController> ();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController> ();
		ISAddGold = false;
		GetGoldNum = 0;
		goldLeftover = 0;
	}

	public void SetStatus ()
	{
		// A hidden city leaves the object inactive and skips the rest of the setup.
		gameObject.SetActive (isVisible);

		if (!isVisible)
			return;

		if(ISexploreText != null)
		{
			ISexploreText.SetActive(false);
		}

		renderer.enabled = true;

		if(Goldbubble != null)
			Goldbubble.SetActive (false);

		// City 0 gets an empty, hidden label and no conquest, bubble or mode handling.
		if (cityIndex == 0)
		{
			if (labelText != null)
			{
				labelText.text = string.Empty;
				labelRenderer.gameObject.SetActive (false);
			}
			return;
		}
		if (isConquered)
		{
			ISexploreText.SetActive(true);
			ISexploreText.GetComponent<Text>().text = "";
			// The first SetStatus after conquest stores the current time as the start of the gold
			// timer. Later calls show the bubble once CheckGoldbubble sees three minutes have
			// passed, and only in Invasion mode outside explore mode.
			if (PlayerPrefs.HasKey("CityISConquered" + cityIndex.ToString()))
			{
				if(Goldbubble != null)
				{
					if(CheckGoldbubble())
					{
						if(UIMapController.ISexplore == false && MapController.mapMode == MapMode.Invasion)
							Goldbubble.SetActive(true);
						else
							Goldbubble.SetActive(false);
					}
					else
					{
						Goldbubble.SetActive (false);
					}
				}
				
			}
			else
			{
				PlayerPrefs.SetString("CityISConquered" + cityIndex.ToString(), DateTime.Now.ToString());
			}

			if (MapController.mapMode == MapMode.Invasion)
			{
				// In Invasion mode the sprite is picked by the saved city level, so that level
				// must stay within the five-entry cityIcon array.
				renderer.sprite = cityIcon [PlayerPrefsController.CitiesLevel [CityIndex]];
				rendererStars.enabled = false;
				labelRenderer.gameObject.SetActive (false);
				labelText.text = string.Empty;

				transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
			}
			else if (MapController.mapMode == MapMode.DefendColony)
			{
				rendererStars.enabled = true;
				rendererStars.transform.localScale = new Vector3 (0.6f, 0.6f, 1f);
				renderer.enabled = false;
				transformStars = rendererStars.gameObject.GetComponent<Transform> ();
				// Below three stars, the star sprite and a difficulty label are shown; at three or
				// more stars, only the star sprite is shown.
				if (PlayerPrefsController.CitiesStars[cityIndex] < 3)
				{
					rendererStars.sprite = cityIconStars [PlayerPrefsController.CitiesStars [cityIndex]];
					// Offsets the stars by star count: one star moves down 0.03, two stars move
					// down 0.07, and zero stars stay in place.
					switch(PlayerPrefsController.CitiesStars[cityIndex])
					{
					case 1:
						transformStars.localPosition = new Vector3 (0f, -0.03f, 0f);
						break;
					case 2:
						transformStars.localPosition = new Vector3 (0f, -0.07f, 0f);
						break;
					default:
						transformStars.localPosition = Vector3.zero;
						break;
					}
					transformPowerContainer.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
					transformPowerContainer.localPosition = new Vector3 (0.02f, 0.05f, 0f);
					labelRenderer.gameObject.SetActive (true);
					labelText.text = ScriptLocalization.Get("NORMAL/GradeOfDifficulty") + cityStrength.ToString();
				}
				else
				{
					transformStars.localPosition = new Vector3 (0f, -0.07f, 0f);
					labelRenderer.gameObject.SetActive (false);
					labelText.text = string.Empty;
					rendererStars.sprite = cityIconStars [PlayerPrefsController.CitiesStars [cityIndex]];
				}

				transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			}
			collider.size = new Vector3 (1.2f, 1.2f, 1.2f);
			collider.center = new Vector3 (0f, 0f, 0f);
			// The plus marker appears only in Invasion mode and only for levels below 4.
			objectPlus.SetActive (PlayerPrefsController.CitiesLevel [CityIndex] < 4 && MapController.mapMode == MapMode.Invasion);
			objectPlus.transform.localScale = new Vector3 (1f, 1f, 1f);
			objectPlus.transform.localPosition = new Vector3 (1f, -0.6f, 0.4f);
		}
		else if (MapController.mapMode == MapMode.Invasion)
		{
			// An unconquered city in Invasion mode gets a larger collider shifted left and shows
			// its difficulty value instead of the plus marker or stars.
			collider.center = new Vector3 (-0.25f, 0f, 0f);
			collider.size = new Vector3 (2f, 3f, 3f);
			labelText.text = ScriptLocalization.Get("NORMAL/GradeOfDifficulty") + cityStrength.ToString();
			objectPlus.SetActive (false);
			rendererStars.enabled = false;

		}
	}

	void OnMouseUpAsButton ()
	{
		// Clicks are ignored while another UI layer is open or while the pointer is over a UI
		// element.
		if (!uiLayersController.onBaseLayer || IsPointerOverUIObject())
		{
			return;
		}

		touchMap.SaveCameraPosition ();
		if (MapController.mapMode == MapMode.Invasion)
		{

			// During tutorial step 25 only city 1 responds, and clicking it advances the tutorial
			// to step 26 below.
			if (tutorialController.GetActualIndex () != 25 || cityIndex == 1)
			{
				if (isConquered)
				{
					uiMapController.ButtonCityUpgrade (this);
				}
				else if(UIMapController.ISexplore == false)
				{
					// Stores the enemy settings for the coming battle; the cost table is read at
					// cityIndex - 1, so this path expects a cityIndex of at least 1.
					EnemyPrefsController.SetConfigurationInvasion (
						cityIndex,
						ConfigPrefsController.colonyCostIndex_hardcoded [cityIndex - 1],
						cityTerrain,
						cityFaction,
						cityConfigurationDefence.wallsLvl,
						cityConfigurationDefence.wallSkinIndex,
						cityConfigurationDefence.towerLvl,
						cityConfigurationDefence.towerAmmoBigLvl,
						cityConfigurationDefence.towerAmmoSmallLvl,
						cityConfigurationDefence.towerAmmo,
						cityConfigurationDefence.catapultLvl,
						cityConfigurationDefence.catapultAmmoBigLvl,
						cityConfigurationDefence.catapultAmmoSmallLvl,
						cityConfigurationDefence.catapultAmmo,
						cityConfigurationDefence.areArchersSecondLevel,
						cityConfigurationDefence.archersAmount,
						cityConfigurationDefence.archersLvl,
						cityConfigurationDefence.allSoldiersStrengthIndex,
						cityConfigurationDefence.arePreSoldiersSecondLevel,
						cityConfigurationDefence.preSoldiersPerCohort,
						cityConfigurationDefence.preSoldiersPreSpawn,
						cityConfigurationDefence.areSoldiersSecondLevel,
						cityConfigurationDefence.soldiersPerCohort,
						cityConfigurationDefence.soldiersSpawnTime
					);

					//OPEN PACK (General Package)
					if (PlayerPrefs.GetInt ("HeroPackageNextDay", 1) == 0 && PlayerPrefsController.heroeLvl [(int)HeroeType.HeroGeneral - 1] < 1 && TutorialController.Instance.GetActualIndex() >= 28)
					{
						// When the general gift is pending, the attack waits until the gift canvas
						// closes through actionAfterClose, and the flag is set to 1 so the gift
						// does not open on the next click.
						UIGeneralGift uiGeneralGift = UIManager.Instance.OpenCanvas (CanvasName.CanvasGeneralGift, true, true).GetComponent<UIGeneralGift> ();
						uiGeneralGift.SetUp (GiftType.General);
						if (uiGeneralGift != null)
							uiGeneralGift.actionAfterClose += uiMapController.ButtonCityAttack;

						PlayerPrefs.SetInt ("HeroPackageNextDay", 1);
					}
					else
						uiMapController.ButtonCityAttack ();
				}
				else
				{
					// In explore mode an unconquered city opens the hint panel instead of an
					// attack.
					uiMapController.ButtonHintPanel();
				}
			}

			if(tutorialController.GetActualIndex() == 25 && cityIndex == 1)
			{
				tutorialController.ActivateStep (26);
			}
			return;
		}
		else if (MapController.mapMode == MapMode.DefendColony)
		{
			if (isConquered == true && UIMapController.ISexplore == false)
			{
				int soldiersStrength = 0;
				bool[] areSoldiersSecondLevel = null;
				int[] soldiersPerCohort = null;
				UnitType[] soldiersUnits = null;
				// Picks the defending army set by saved stars; with three or more stars no case
				// matches, so strength stays 0 and the arrays stay null when passed on.
				switch (PlayerPrefsController.CitiesStars [cityIndex])
				{
					case 0:
						soldiersStrength = cityConfigurationDefence.armySoldiersStrengthIndex_0;
						areSoldiersSecondLevel = cityConfigurationDefence.areArmySoldiersSecondLevel_0;
						soldiersPerCohort = cityConfigurationDefence.armySoldiersPerCohort_0;
						soldiersUnits = cityConfigurationDefence.armySoldiers_0;
						break;
					case 1:
						soldiersStrength = cityConfigurationDefence.armySoldiersStrengthIndex_1;
						areSoldiersSecondLevel = cityConfigurationDefence.areArmySoldiersSecondLevel_1;
						soldiersPerCohort = cityConfigurationDefence.armySoldiersPerCohort_1;
						soldiersUnits = cityConfigurationDefence.armySoldiers_1;
						break;
					case 2:
						soldiersStrength = cityConfigurationDefence.armySoldiersStrengthIndex_2;
						areSoldiersSecondLevel = cityConfigurationDefence.areArmySoldiersSecondLevel_2;
						soldiersPerCohort = cityConfigurationDefence.armySoldiersPerCohort_2;
						soldiersUnits = cityConfigurationDefence.armySoldiers_2;
						break;
				}
				EnemyPrefsController.SetConfigurationDefendColony (
					cityIndex,
					cityTerrain,
					cityFaction,
					cityConfigurationDefence.wallsLvl,
					cityConfigurationDefence.wallSkinIndex,
					PlayerPrefsController.CitiesStars[cityIndex],
					cityConfigurationDefence.towerLvl,
					cityConfigurationDefence.towerAmmoBigLvl,
					cityConfigurationDefence.towerAmmoSmallLvl,
					cityConfigurationDefence.towerAmmo,
					cityConfigurationDefence.catapultLvl,
					cityConfigurationDefence.catapultAmmoBigLvl,
					cityConfigurationDefence.catapultAmmoSmallLvl,
					cityConfigurationDefence.catapultAmmo,
					cityConfigurationDefence.areArchersSecondLevel,
					cityConfigurationDefence.archersAmount,
					cityConfigurationDefence.archersLvl,
					soldiersStrength,
					areSoldiersSecondLevel,
					soldiersPerCohort,
					soldiersUnits
				);
				uiMapController.ButtonCityDefend (this);
			}
		}
	}

	private bool IsPointerOverUIObject()
	{
		// Casts a UI raycast at the mouse position through the current EventSystem; any UI hit
		// counts as covering the map.
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

	public bool CheckGoldbubble() {
		DateTime dateTimeNow = DateTime.Now;
		// Without a stored time, the current time is the default, so elapsed is about zero and the
		// result is false.
		DateTime storedTime = DateTime.Parse (PlayerPrefs.GetString ("CityISConquered" + cityIndex.ToString (), DateTime.Now.ToString ()));
		TimeSpan elapsed = dateTimeNow - storedTime;
		if (elapsed.TotalMinutes >= 3){
			return true;
		}
		else{
			return false;
		}
	}

	void Update(){
		checkTime += Time.deltaTime;
		// Every 180 seconds RefreshGoldbubble shows the bubble for a conquered city in Invasion
		// mode outside explore mode, without checking the three-minute wait.
		if (checkTime >= 180f){
			RefreshGoldbubble ();
			checkTime = 0;
		}
		if (Input.GetMouseButtonDown (0)) {
			if (IsPointerOverUIObject())
			{
				return;
			}
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// Every hit along the ray is checked, so a bubble behind another collider still
			// counts; each hit named GoldBubblt hides all bubbles and starts a claim.
			RaycastHit[] raycastHits = Physics.RaycastAll(ray);
			for (int i = 0; i <= raycastHits.Length - 1; i++){
				hitObject = raycastHits[i].collider.gameObject;
				if (hitObject.name.Equals("GoldBubblt")){
					string parentName = hitObject.transform.parent.name;
					SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
					DisableAllGoldbubble();
					GetGold();
				}
			}

		}

        goldPayoutTimer += Time.deltaTime;
		// Runs one payout step every 0.15 s while a claim is in progress. In the tick where the
		// remainder is down to the leftover, the leftover is added and the counting ends. The
		// top stats are refreshed on every step.
		if (goldPayoutTimer > 0.15f && ISAddGold) {
			goldPayoutTimer = 0;
			if (GetGoldNum >= GoldSubNum){
				GetGoldNum -= GoldSubNum;
				PlayerPrefsController.playerMoney += GoldSubNum;
			}
			if (GetGoldNum <= goldLeftover){
				PlayerPrefsController.playerMoney += goldLeftover;
				ISAddGold = false;
			}

			uiMapController.UpdateTopStats ();
		}
	}

	private void DisableAllGoldbubble(){
		// Finds every CityIcon under the MapAssistants instance, because one claim pays for all
		// cities and so clears all bubbles.
		CityIcon[] cityIcons = MapAssistants.instance.GetComponentsInChildren<CityIcon> ();
		foreach (CityIcon icon in cityIcons) {
			if (icon.Goldbubble != null){
				icon.Goldbubble.SetActive (false);
			}
		}
	}

	public void RefreshGoldbubble() {
		if (isConquered == true && Goldbubble != null) {
			if (UIMapController.ISexplore == false && MapController.mapMode == MapMode.Invasion) {
				
				Goldbubble.SetActive (true);
			} else {
				Goldbubble.SetActive (false);
			}
		}
	}

    public void MapControllerDefend()
    {
		// Hides the bubble only when the map is in DefendColony mode; other modes leave it
		// unchanged.
		if(MapController.mapMode == MapMode.DefendColony)
		{
			if(Goldbubble != null)
				Goldbubble.SetActive (false);
		}
    }

    public void GetGold()
    {
        float goldEarned;
        goldEarned = 0;
		SfxUIController.instance.PlaySound(SfxUI.ClickBuy);
		// Each conquered city adds its minutes since its stored time, capped at 720, multiplied by
		// its level, and its timer then restarts at the current time. For example, a level 2 city
		// stored 30 minutes ago adds 60, and a city stored 20 hours ago counts only 720 minutes.
		for (int i = 0; i < PlayerPrefsController.CitiesConquered.Length; i++) {
			if (PlayerPrefsController.CitiesConquered [i]) {
				DateTime storedTime = DateTime.Parse (PlayerPrefs.GetString ("CityISConquered" + i.ToString (), DateTime.Now.ToString ()));
				TimeSpan elapsed = System.DateTime.Now - storedTime;
				float minites = (float)elapsed.TotalMinutes;
				if (minites >= 720)
					minites = 720;
				goldEarned += (minites * (float)PlayerPrefsController.CitiesLevel [i]);
				PlayerPrefs.DeleteKey ("CityISConquered" + i.ToString());
				PlayerPrefs.SetString ("CityISConquered" + i.ToString(), DateTime.Now.ToString());
			}
		}
        GetGoldNum = (int)goldEarned;		
		// Each bonus is applied to the already truncated total: 60 gold with a bank multiplier of
		// 0.5 gives 90, and the month gift then adds (int)(90 * 0.3) = 27, for 117.
		int bankLevel = BankController.bankLevel;
		if (bankLevel > 0) {
			
			GetGoldNum += (int)(GetGoldNum * ConfigPrefsController.bankMultiplier [bankLevel]);
		}
		if (PlayerPrefsController.MonthGiftBought) {												
			GetGoldNum += (int)(GetGoldNum * 0.3);
		}
			
        // Totals of 10 or more are counted up in ten steps by Update. For example, 237 splits into
        // goldLeftover = 7 and GoldSubNum = 23, giving ten steps of 23 and then the leftover 7,
        // for 237 in total. Smaller totals are paid at once.
        if (GetGoldNum >= 10)
        {
            goldLeftover = GetGoldNum % 10;
            GoldSubNum = (GetGoldNum - goldLeftover) / 10;
            ISAddGold = true;
			uiMapController.GetGoldShow(GetGoldNum);
            return;
        }
        else
        {
            // A claim under 10 skips the stepped payout and updates money and top stats at once.
            PlayerPrefsController.playerMoney += GetGoldNum;
			uiMapController.GetGoldShow(GetGoldNum);
			uiMapController.UpdateTopStats();
        }
    }

	public void MakeShow()
	{
		
		// In explore mode the bubble is hidden, and the text shows whether this city's strength
		// matches a saved Difficulty entry or, failing that, whether a level of 4 or more allows
		// exploring.
		if (UIMapController.ISexplore == true)
		{
						
			if(Goldbubble != null)
				Goldbubble.SetActive(false);
			
			int adventureFound = 0;
			// Scans the Difficulty keys for indices below the UnitsTechMercenary length and stops
			// at the first match.
			for(int i = 0; i < PlayerPrefsController.UnitsTechMercenary.Length; i++)
			{
				if(PlayerPrefs.HasKey("Difficulty" + i.ToString()) )
				{
					if(PlayerPrefs.GetInt("Difficulty" + i.ToString()) == cityStrength)
					{
						adventureFound = 1;
						break;
					}
				}
			}
			
			if(adventureFound == 1)
			{
				if(ISexploreText != null)
				{
					ISexploreText.GetComponent<Text>().text = ScriptLocalization.Get("NORMAL/InTheAdventure");
				}
			}
			else
			{
				if(PlayerPrefsController.CitiesLevel[CityIndex] >= 4)
				{
					if(ISexploreText != null)
					{
						ISexploreText.GetComponent<Text>().text = ScriptLocalization.Get("NORMAL/CanExplore");
					}
				}
				else
				{
					if(ISexploreText != null)
					{
						ISexploreText.GetComponent<Text>().text = "";
					}
				}
			}


		}
		else
		{
			// Outside explore mode the bubble follows the three-minute check and the explore text
			// is cleared.
			if(Goldbubble != null)
				Goldbubble.SetActive(CheckGoldbubble());
			if(ISexploreText != null)
			{
				ISexploreText.GetComponent<Text>().text = "";
			}
		}
	}

}
