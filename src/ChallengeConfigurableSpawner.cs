/*
 * Spawns the enemy units of one challenge wave over time. Start loads the wave config chosen by
 * the tavern's challenge index, reports its unit count to ChallengeGameManager and loads the
 * prefabs, so TavernController and ChallengeGameManager must already be registered with
 * StationInjector. Update then releases the next unit each time the wave timer passes that unit's
 * scheduled moment. It fetches the unit's data through a resource path built from faction, level
 * and type. The spawner registers itself with StationInjector in Awake and removes itself in
 * OnDestroy.
 */
using UnityEngine;

public class ChallengeConfigurableSpawner : MonoBehaviour
{
    public ChallengeWaveConfig waveConfiguration;
    ChallengeGameManager challengeGameManager;

    public float zOffset = 0.5f;
    private string factionPrefix;
    private GameObject meleePrefab;
    private GameObject mountedPrefab;
    private GameObject siegePrefab;

    /// <summary>
    /// Index of the next unit to spawn; it also selects that unit's type and level, so it must only
    /// advance after the unit is configured.
    /// </summary>
    private int lastSpawnIndex;
    public float waveSpawnCounter;


    private TavernController tavernController;

    public const string CHALLENGE_PREFIX = "Challenge/";
    private const string SOLDIER_BASE_PATH = "Challenge/ChallengeEnemySoldierBase";
    private const string MOUNTED_BASE_PATH = "Challenge/ChallengeEnemyMountedBase";
    private const string SIEGE_PREFIX_PATH = "Challenge/ChallengeEnemySiege";

    private const string SOLDIER_DATA_PREFIX = "Challenge/SoldierData/";

    public const string WAVE_CONFIGURATION_PREFIX = "Challenge/WaveConfig/ChallengeWaveConfig_";

    private const string ITALIAN_FOLDER = "Italian/";
    private const string GALLIC_FOLDER = "Gaul/";
    private const string IBERIAN_FOLDER = "Iberian/";
    private const string CARTHAGINIAN_FOLDER = "Carthaginian/";

    private const string BASIC_FOLDER = "Basic/";
    private const string ADVANCED_FOLDER = "Advanced/";

    private const string SOLDIER_NAME = "Soldier";
    private const string SOLDIER_SHIELDED_NAME = "ShieldedSoldier";
    private const string MOUNTED_NAME = "Mounted";
    private const string SIEGE_NAME = "Siege";

    /// <summary>
    /// True once the timer passes the wave duration; the timer keeps running after the last unit
    /// has spawned.
    /// </summary>
    public bool waveSpawnOver
    {
        get { return waveSpawnCounter > waveConfiguration.duration; }
    }

    void Awake()
    {
        StationInjector.the.SetObject<ChallengeConfigurableSpawner>(this);
    }

    void Start()
    {
        tavernController = StationInjector.the.InjectInstance<TavernController>();
        waveConfiguration = GetWaveConfiguration();
        lastSpawnIndex = 0;
        waveSpawnCounter = 0;

        factionPrefix = GetFactionPrefix();

        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        challengeGameManager.StartWave(waveConfiguration.unitCount);

        meleePrefab = Resources.Load<GameObject>(SOLDIER_BASE_PATH);
        mountedPrefab = Resources.Load<GameObject>(MOUNTED_BASE_PATH);
        // The siege prefab is chosen per faction, by appending the enum's integer value to the
        // path.
        siegePrefab = Resources.Load<GameObject>(SIEGE_PREFIX_PATH + (int)waveConfiguration.faction);
    }

    private ChallengeWaveConfig GetWaveConfiguration()
    {
        return Resources.Load<ChallengeWaveConfig>(WAVE_CONFIGURATION_PREFIX + tavernController.challengeWaveIndex);
    }

    /// <summary>
    /// Rewinds the schedule and destroys every spawned unit, which works because units are
    /// instantiated as children of this transform; the config and the manager's wave state are left
    /// as they are.
    /// </summary>
    public void ResetWave()
    {
        lastSpawnIndex = 0;
        waveSpawnCounter = 0;

        foreach(Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private string GetFactionPrefix()
    {
        switch (waveConfiguration.faction)
        {
            case Faction.Italian:
                return ITALIAN_FOLDER;
            case Faction.Gallic:
                return GALLIC_FOLDER;
            case Faction.Iberian:
                return IBERIAN_FOLDER;
            case Faction.Carthaginian:
                return CARTHAGINIAN_FOLDER;
            default:
                return string.Empty;
        }
    }

    void Update()
    {
        // Nothing spawns while no config is loaded, or once the manager reports the wave finished.
        if(waveConfiguration != null && !challengeGameManager.waveFinished)
        {
            waveSpawnCounter += Time.deltaTime;
            
            // At most one unit spawns per frame, so if several are due they come out on
            // consecutive frames.
            if (lastSpawnIndex < waveConfiguration.positions.Length && 
                waveSpawnCounter > GetNextSpawnTime())
            {
                ChallengeEnemyType spawnType = GetSpawnType();
                ChallengeEnemyData enemyData = GetEnemyFactionData();
                GameObject instance = Instantiate(GetInstancePrefab(spawnType), transform);

                ChallengeEnemyBehaviour challengeEnemyBehaviour = instance.GetComponent<ChallengeEnemyBehaviour>();
                challengeEnemyBehaviour.enemyData = enemyData;
                challengeEnemyBehaviour.faction = waveConfiguration.faction;
                challengeEnemyBehaviour.enemyLevel = GetSpawnLevel();
                challengeEnemyBehaviour.dificulty = waveConfiguration.dificulty;
                // Siege units get no death delay; all others get 0.4 s.
                challengeEnemyBehaviour.deathDelay = (spawnType != ChallengeEnemyType.Siege) ? 0.4f : 0;

                // Translate works in local space, spreading units in depth by up to zOffset either
                // way.
                instance.transform.Translate(0, 0, Random.Range(-zOffset, zOffset));

                lastSpawnIndex++;
            }
        }
    }

    private ChallengeEnemyData GetEnemyFactionData()
    {
        // With the Gallic faction, the Basic level and the Soldier type, the path is
        // Challenge/SoldierData/Gaul/Basic/Soldier; an unmatched enum value adds an empty segment.
        return (ChallengeEnemyData)Resources.Load(SOLDIER_DATA_PREFIX + factionPrefix +  GetUnitLevelPath() + GetUnitNamePath());
    }

    private string GetUnitLevelPath()
    {
        switch (GetSpawnLevel())
        {
            case ChallengeEnemyLevel.Basic:
                return BASIC_FOLDER;
            case ChallengeEnemyLevel.Advanced:
                return ADVANCED_FOLDER;
            default:
                return string.Empty;
        }
    }

    private string GetUnitNamePath()
    {
        switch (GetSpawnType())
        {
            case ChallengeEnemyType.Soldier:
                return SOLDIER_NAME;
            case ChallengeEnemyType.SoldierShield:
                return SOLDIER_SHIELDED_NAME;
            case ChallengeEnemyType.Mounted:
                return MOUNTED_NAME;
            case ChallengeEnemyType.Siege:
                return SIEGE_NAME;
            default:
                return string.Empty;
        }
    }

    private GameObject GetInstancePrefab(ChallengeEnemyType spawnType)
    {
        // Plain and shielded soldiers share the melee prefab and differ only through their enemy
        // data.
        switch (spawnType)
        {
            case ChallengeEnemyType.Soldier:
                return meleePrefab;
            case ChallengeEnemyType.SoldierShield:
                return meleePrefab;
            case ChallengeEnemyType.Mounted:
                return mountedPrefab;
            case ChallengeEnemyType.Siege:
                return siegePrefab;
            default:
                return null;
        }
    }

    private ChallengeEnemyType GetSpawnType()
    {
        // enemyType and enemyLevel must hold at least as many entries as positions, since all
        // three are read at the same index.
        return waveConfiguration.enemyType[lastSpawnIndex];
    }

    private ChallengeEnemyLevel GetSpawnLevel()
    {
        return waveConfiguration.enemyLevel[lastSpawnIndex];
    }

    private float GetNextSpawnTime()
    {
        // positions hold percentages of the wave duration, so 25 in a 60 s wave spawns at 15 s.
        // Entries are consumed in order, so a smaller value after a larger one spawns as soon as
        // its predecessor has.
        return (waveConfiguration.positions[lastSpawnIndex] / 100f) * waveConfiguration.duration;
    }

    void OnDestroy()
    {
        StationInjector.the.RemoveObject<ChallengeConfigurableSpawner>(false);
    }
}
