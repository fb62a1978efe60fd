/*
 * Holds one city's defence setup as public fields set in the Unity inspector. These cover wall,
 * tower, catapult and archer levels with their ammo, bonus ammo levels for an invasion,
 * pre-spawned and spawned soldiers, and a strength index for each army. The class has no logic of
 * its own.
 */
using UnityEngine;

using CITY_Enumerators;


public class CityConfigurationDefence : MonoBehaviour
{
    /// <summary>
    /// Empty, so adding the component does nothing on its own.
    /// </summary>
    void Start()
    {
    }

    public int wallSkinIndex; //LVL WALLS

    /// <summary>
    /// Header attributes only group fields in the inspector and change nothing at runtime.
    /// </summary>
    [Header("LEVEL GENERAL CONFIG")]
    public int wallsLvl = 1;
    public int towerLvl = 1;
    public TowerAmmoType[] towerAmmo;
    public int catapultLvl = 1;
    public CatapultAmmoType[] catapultAmmo;

    //ENEMY BALLISTAS LVL (IN WALLS)
    public int archersLvl = 1;
    public bool areArchersSecondLevel = false;
    public int archersAmount;

    [Header("-------------------INVASION-------------------")]

    [Header("INVASION CONFIG")]

    //Towers Bonus Level
    public int towerAmmoBigLvl = 1;
    public int towerAmmoSmallLvl = 1;

    //Armed Catapults Bonus Level
    public int catapultAmmoBigLvl = 1;
    public int catapultAmmoSmallLvl = 1;

    //PRE SPAWN SOLDIERS IN WALLS
    [Header("SOLDIERS PRE SPAWNED")]
    public bool[] arePreSoldiersSecondLevel;
    public int[] preSoldiersPerCohort;
    public UnitType[] preSoldiersPreSpawn;

    //CURRENT LVL OF STRENGTH TO THE SOLDIERS
    public int allSoldiersStrengthIndex = 1; //(0 - 1 - 2)
    public int soldiersPerCohort = 1;
    public float soldiersSpawnTime = 1f;

    [Header("SOLDIERS SPAWN")]
    public bool areSoldiersSecondLevel = false;
    /// <summary>
    /// Armies 0, 1 and 2 each have the same trio of arrays: a second-level flag, a count per cohort
    /// and a unit type. The suffix tells them apart and matches the ARMY headers below.
    /// </summary>
    public bool[] areArmySoldiersSecondLevel_0;
    public int[] armySoldiersPerCohort_0;
    public UnitType[] armySoldiers_0;
    public bool[] areArmySoldiersSecondLevel_1;
    public int[] armySoldiersPerCohort_1;
    public UnitType[] armySoldiers_1;
    public bool[] areArmySoldiersSecondLevel_2;
    public int[] armySoldiersPerCohort_2;
    public UnitType[] armySoldiers_2;

    [Header("-------------------DEFENCE-------------------")]
    [Header("ARMY 0 (INVASION / DEFENCE)")]
    public int armySoldiersStrengthIndex_0 = 1; //(0 - 1 - 2)


    [Header("ARMY 1 (INVASION / DEFENCE)")]
    public int armySoldiersStrengthIndex_1 = 1; //(0 - 1 - 2)


    [Header("ARMY 2 (INVASION / DEFENCE)")]
    public int armySoldiersStrengthIndex_2 = 1; //(0 - 1 - 2)


}
