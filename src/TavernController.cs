/*
 * Runs a timed challenge cycle whose state lives in PlayerPrefs through the int properties and key
 * constants. Awake wires up the time manager, timer and notifications, and TryInitializeTavern
 * starts the cycle once the tavern is unlocked and time is ready. When the timer finishes,
 * AssignChallenge refreshes the shared pool of challenges that can be set. TryRestoreChallenge
 * then rolls a new one or reloads the stored index, hooking OnChallengeCompleted while it runs.
 * The reward and hero methods read weekliesCompleted as a difficulty tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class TavernController : MonoBehaviour {

	[SerializeField] AbstractChallengeCondition citiesChallenge;
	public AbstractChallengeCondition[] challenges;
	public AbstractChallengeCondition challengeSelected;

	public StationSignal challengeCompleted = new StationSignal();

	public StationTimer tavernTimer;

	public TavernUIIcon tavernUIIcon;

	/// <summary>
	/// Static, so the pool is shared by every instance and outlives this object; entries join when
	/// CheckCanBeSet passes and leave only while no challenge is active.
	/// </summary>
	private static List<AbstractChallengeCondition> availableChallenges = new List<AbstractChallengeCondition>();

	/// <summary>
	/// True when the flag was stored as set, or when the daily is won but its reward is unclaimed,
	/// even if the flag is off.
	/// </summary>
	public bool moveToIcon {
		get{
			return PlayerPrefs.GetInt(MOVE_TO_ICON, 0) == 1 || (CheckDailyCompleted() && !CheckClaimedReward());
		}
		set{
			PlayerPrefs.SetInt(MOVE_TO_ICON, value ? 1 : 0);
		}
	}
	/// <summary>
	/// Defaults to 1, and SetNotification schedules only while it equals 1.
	/// </summary>
	public int tavernNotification {
		get{
			return PlayerPrefs.GetInt(tavernNotificationKey, 1);
		}
		set{
			PlayerPrefs.SetInt(tavernNotificationKey, value);
		}
	}

	public int challengesCompleted {
		get{
			return PlayerPrefs.GetInt(challengesCompletedKey, 0);
		}
		set{
			PlayerPrefs.SetInt(challengesCompletedKey, value);
		}
	}
	public int challengeActive{
		get{
			return PlayerPrefs.GetInt(challengeActiveKey, 0);
		}
		set{
			PlayerPrefs.SetInt(challengeActiveKey, value);
		}
	}

	//MANTENED ONLY FOR COMPATIBILITY
	public int LEGACY_currentChallenge{
		get{
			return PlayerPrefs.GetInt(LEGACY_currentChallengeKey, -1);
		}
		set{
			PlayerPrefs.SetInt(LEGACY_currentChallengeKey, value);
		}
	}
	/// <summary>
	/// Index into challenges; the default of -1 means none is stored, which makes
	/// TryRestoreChallenge roll a new one.
	/// </summary>
	public int currentChallenge{
		get{
			return PlayerPrefs.GetInt(currentChallengeKey, -1);
		}
		set{
			PlayerPrefs.SetInt(currentChallengeKey, value);
		}
	}
	public int hasWonDaily{
		get{
			return PlayerPrefs.GetInt(hasWonDailyKey, 0);
		}
		set{
			PlayerPrefs.SetInt(hasWonDailyKey, value);
		}
	}
	public int hasClaimedReward{
		get{
			return PlayerPrefs.GetInt(hasClaimedRewardKey, 0);
		}
		set{
			PlayerPrefs.SetInt(hasClaimedRewardKey, value);
		}
	}
	public int firstTime {
		get{
			return PlayerPrefs.GetInt(firstTimeKey, 0);
		}
		set{
			PlayerPrefs.SetInt(firstTimeKey, value);
		}
	}
	public int hasNewMission{
		get{
			return PlayerPrefs.GetInt(newMissionKey, 0);
		}
		set{
			PlayerPrefs.SetInt(newMissionKey, value);
		}
	}
	public int weekliesCompleted{
		get{
			return PlayerPrefs.GetInt(weekliesCompletedKey, 0);
		}
		set{
			PlayerPrefs.SetInt(weekliesCompletedKey, value);
		}
	}
	public int dailiesCompleted{
		get{
			return PlayerPrefs.GetInt (dailiesCompletedKey, 0);
		}
		set{
			PlayerPrefs.SetInt (dailiesCompletedKey, value);
		}
	}
	/// <summary>
	/// Counts days across weeks: if maxAmountOfDailies were 7, one weekly plus two dailies gives 7
	/// + 2 = 9.
	/// </summary>
	public int challengeWaveIndex {
		get {
			return weekliesCompleted * ConfigPrefsController.maxAmountOfDailies + dailiesCompleted;
		}
	}
	public int currentChallengeWave{
		get{
			return PlayerPrefs.GetInt( currentChallengeWaveKey, 0);
		}
		set{
			PlayerPrefs.SetInt(currentChallengeWaveKey, value);
		}
	}
	public bool newMissionAvailable {
		get{
			return hasNewMission == 1;
		}
	}

	/// <summary>
	/// While this old key exists, TryRestoreChallenge takes the legacy path and then deletes it.
	/// </summary>
	public const string LEGACY_currentChallengeKey = "currentChallenge";
	public const string currentChallengeKey = "fixedCurrentChallenge";
	public const string hasWonDailyKey = "hasWonDaily";
	public const string hasClaimedRewardKey = "hasClaimedReward";
	public const string dailiesCompletedKey = "dailiesCompleted";
	public const string currentChallengeWaveKey = "currentChallengeWave";
	public const string challengesCompletedKey = "challengesCompleted";
	public const string challengeActiveKey = "challengeActive";
	public const string weekliesCompletedKey = "weekliesCompleted";
	public const string firstTimeKey = "firstTime";
	public const string newMissionKey = "newMission";
	public const string tavernNotificationKey = "tavernNotification";
	public const string timerKey = "DailyChallengeTimer";
	public const string MOVE_TO_ICON = "ChallengeMoveToIcon";
	private const int TAVERN_NOTIFICATION_ID = 1;

	/// <summary>
	/// Set and cleared within TryRestoreChallenge, so it only steers one restore.
	/// </summary>
	private bool hasLegacyIndex;

	bool initialized;

	StationTimeManager stationTimeManager;
	StationEngineLocalNotifications stationEngineLocalNotifications;
	StationEngineFirebase stationEngineFirebase;

	void Awake() {
		stationTimeManager = StationInjector.the.InjectInstance<StationTimeManager>();
		if( stationTimeManager != null ) {
			stationTimeManager.onTimeSave.AddCallback( SetNotification );
		}
		stationEngineLocalNotifications = StationInjector.the.InjectInstance<StationEngineLocalNotifications>();
		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
		tavernTimer.onFinish.AddCallback( OnFinish );
		// Initializes now if time is already running, otherwise waits for the time manager to
		// start; without a time manager the tavern is not initialized here.
		if( stationTimeManager != null && stationTimeManager.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED ) {
			TryInitializeTavern();
		} else if( stationTimeManager != null ) {
			stationTimeManager.onTimeManagerStart.AddSingleCallback( TryInitializeTavern );
		}
		StationInjector.the.SetObject<TavernController>( this );
	}

	void SetNotification() {
		// A repeating reminder is kept only while the tavern is unlocked, no challenge is selected
		// and notifications are on; in every other case it is cancelled.
		if( CheckCondition() && !CheckChallengeSelected() && tavernNotification == 1) {
			// Cancelling first makes the new schedule replace any earlier one with this ID.
			stationEngineLocalNotifications.CancelNotification( TAVERN_NOTIFICATION_ID );
			// First fires when the timer runs out, e.g. 3599.6 left rounds to 3600, then repeats
			// every configured timer period.
			int delay = Mathf.RoundToInt(tavernTimer.currentValue);
			int interval = (int)tavernTimer.configuration.time;
			stationEngineLocalNotifications.SetRepeatNotification( delay, interval, I2.Loc.ScriptLocalization.Get("TAVERN/notification_title"), I2.Loc.ScriptLocalization.Get("TAVERN/notification_body"), TAVERN_NOTIFICATION_ID );
		} else {
			stationEngineLocalNotifications.CancelNotification(TAVERN_NOTIFICATION_ID);
		}
	}

	public void TryInitializeTavern() {
		// The initialized flag keeps the timer from being added to the time manager twice; a
		// locked tavern leaves it false so a later call can retry.
		if( !initialized && CheckCondition() ) {
			stationTimeManager.AddExistingTimer( tavernTimer );
			AssignChallenge();
			initialized = true;
		}
	}

	public void AssignChallenge() {
		if( tavernTimer.finished ) {
			SetAvailableChallenges();
			TryRestoreChallenge();
		}
	}

	void OnFinish() {
		hasNewMission = 1;
		AssignChallenge();
		// This local lookup hides the tavernUIIcon field, so the icon refreshed is the injected
		// one.
		var tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
		if (tavernUIIcon != null) {
			tavernUIIcon.UpdateTavernIcon();
		}
	}

	public void SetNewChallenge() {
		currentChallengeWave = PlayerPrefs.GetInt( "playerWave", 0 );

		RollChallenge();
		hasWonDaily = 0;
		hasClaimedReward = 0;
		moveToIcon = true;

		PlayerPrefsController.CheckpointSave();
	}

	void SetAvailableChallenges() {
		for( int i = 0; i < challenges.Length; i++ ) {
			if( challenges[ i ].CheckCanBeSet() ) {
				if( !availableChallenges.Contains( challenges[ i ] ) ) {
					availableChallenges.Add( challenges[ i ] );
				}
			} else {
				// Removal waits until no challenge is active.
				if( availableChallenges.Contains( challenges[ i ] ) && challengeActive == 0 ) {
					availableChallenges.Remove( challenges[ i ] );
				}
			}
		}
	}

	void RollChallenge() {
		// Picks a random pool position (the upper bound is exclusive) and maps it back to its
		// index in challenges, which is what gets stored.
		var selectedIndex = AvailableToChallengeIndex( Random.Range( 0, availableChallenges.Count ) );
		challengeSelected = challenges[ selectedIndex ];

		challengeSelected.Init( true );
		challengeActive = 1;
		currentChallenge = selectedIndex;

	}

	public int AvailableToChallengeIndex(int index) {
		var original = availableChallenges[ index ];
		// Compares references; a pool entry not found in challenges maps to index 0.
		for( int i = 0; i < challenges.Length; i++ ) {
			if( original == challenges[ i ] ) {
				return i;
			}
		}
		return 0;
	}

	void RestoreChallenge(){
		// The legacy path discards the stored choice and restarts at the first challenge, storing
		// its needed value plus one under the saved-value keys.
		if( hasLegacyIndex ) {
			currentChallenge = 0;
			challengeSelected = challenges[currentChallenge];
			challengeSelected.Init(false);
			if(CheckChallengeSelected ()) {
				PlayerPrefs.SetFloat( "ChallengeConditionSavedValue", challengeSelected.GetValueNeeded () +1);
				PlayerPrefs.SetInt( "ChallengeConditionSavedValueInt", challengeSelected.GetValueNeeded () +1);
			}else{
				PlayerPrefs.SetFloat( "ChallengeConditionSavedValue", 0);
				PlayerPrefs.SetInt( "ChallengeConditionSavedValueInt", 0);
			}
		} else {
			challengeSelected = challenges[ currentChallenge ];
			challengeSelected.Init( false );
		}
	}

	public void TryRestoreChallenge() {
		if( challengeSelected != null ) {
			// Clears listeners from the previous challenge so OnChallengeCompleted is not called
			// twice or for an old challenge.
			challengeSelected.onCompleted.RemoveAllCallbacks();
		}
		// The legacy path runs if the old key still exists, or if the selected challenge is
		// citiesChallenge and it can no longer be set.
		if( PlayerPrefs.HasKey( LEGACY_currentChallengeKey ) || (challengeSelected != null && challengeSelected == citiesChallenge && !citiesChallenge.CheckCanBeSet() )) {
			hasLegacyIndex = true;
			PlayerPrefs.DeleteKey( LEGACY_currentChallengeKey );
		}
		if(!hasLegacyIndex) {
			// A new challenge is rolled when none is stored, or when the timer is done and the
			// daily is both won and claimed; otherwise the stored index is reloaded.
			if( this.currentChallenge < 0 || (this.CheckTimerCompleted() && this.CheckDailyCompleted() && this.CheckClaimedReward()) ) {
				SetNewChallenge();
			} else {
				RestoreChallenge();
			}
		} else {
			RestoreChallenge();
		}
		hasLegacyIndex = false;
		// Listens only while the challenge runs.
		if( challengeSelected.running ) {
			challengeSelected.onCompleted.AddCallback( OnChallengeCompleted );
		}
	}

	void OnChallengeCompleted() {
		// questNumber is 1-based, e.g. index 9 reports 10.
		stationEngineFirebase.SendCustomAnalitic("questCompleted", new string[]{"questNumber", "currentWave"}, new string[]{(challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString()});
		moveToIcon = true;
		challengeCompleted.Dispatch();
	}

	public bool CheckCondition()  {
		// Unlocked once the wall level reaches one below the first unlock entry (an entry of 5
		// allows level 4), and only until all weeklies are done.
		return PlayerPrefsController.WallLvl >= (ConfigPrefsController.tavernWallUnlockCondition[0] - 1) && weekliesCompleted < ConfigPrefsController.maxAmountOfWeeklies;
	}
	public bool CheckTimerCompleted() {
		return tavernTimer.finished;
	}
	public bool CheckChallengeCompleted() {
		return challengeSelected != null && challengeSelected.CheckCondition();
	}
	public bool CheckChallengeSelected() {
		return challengeSelected != null;
	}
	public bool CheckChallengeRunning() {
		return challengeSelected != null && challengeSelected.running;
	}
	public bool CheckDailyCompleted() {
		return hasWonDaily == 1;
	}
	public bool CheckClaimedReward() {
		return hasClaimedReward == 1;
	}
	public bool CheckFirstTime() {
		return firstTime == 0;
	}

	public int GetGemReward() {
		// Pays for the latest completed day, dailiesCompleted - 1, and nothing once dailies reach
		// the maximum.
		if(dailiesCompleted < ConfigPrefsController.maxAmountOfDailies) {
			return CalculateGemReward (dailiesCompleted - 1);
		}
		return 0;
	}

	public int CalculateGemReward(int day) {
		int gemReward = 0;
		// A weeklies count outside 0 to 2 leaves the reward at 0.
		switch(weekliesCompleted) {
		case 0: // EASY
			gemReward = ConfigPrefsController.dailiesGemBaseReward[day];
			break;
		case 1: // MEDIUM
			gemReward = (ConfigPrefsController.dailiesGemBaseReward[day] + ConfigPrefsController.dailiesGemMinModifier);
			break;
		case 2: // HARD
			gemReward = (ConfigPrefsController.dailiesGemBaseReward[day] + ConfigPrefsController.dailiesGemMaxModifier);
			break;
		}
		return gemReward;
	}

	public int UnlockTavernHero() {
		var heroIndex = 0;
		switch(weekliesCompleted)
		{
		case 0:
			heroIndex = 5; //GOB
			break;
		case 1:
			heroIndex = 6; //DRIUM
			break;
		case 2:
			heroIndex = 4; //MORK
			break;
		}
		// Sets that hero's level to 1 and saves the characters.
		PlayerPrefsController.heroeLvl[heroIndex] = 1;
		PlayerPrefsController.SaveJustCharacters ();

		return heroIndex;
	}

}
