/*
 * Holds, in static fields, the set-up of the city the next battle is fought at. Two entry points
 * fill it: SetConfigurationInvasion for attacking a city and SetConfigurationDefendColony for
 * defending a colony. Each sets isDefendColony, passes the shared city fields (terrain, faction,
 * walls, towers, catapults, archers) through SetCity, then stores its own soldier fields. Fields
 * the chosen path does not touch keep whatever the last call of the other path left, so readers
 * must choose fields by isDefendColony. Nothing is written to PlayerPrefs; the values last only
 * while the process runs.
 */
using UnityEngine;

namespace CoreGame
{
    /// <summary>
    /// The set-up of the city the next battle is fought at, kept for the battle that reads it:
    /// an invasion (or colony upgrade) of an enemy city, or the defence of a colony.
    /// </summary>
    public static class EnemyPrefsController
    {
        /// <summary>
        /// True only after SetConfigurationDefendColony; it tells which group of soldier fields
        /// below is current.
        /// </summary>
        public static bool isDefendColony;
        public static int cityIndex;
        /// <summary>
        /// Set only by an invasion; a colony defence leaves the previous value.
        /// </summary>
        public static int colonyCostIndex;
        public static CityTerrain cityTerrain;
        public static Faction cityFaction;
        public static int wallsLvl;
        public static int wallSkinIndex;
        /// <summary>
        /// Set only by a colony defence; an invasion leaves the previous value.
        /// </summary>
        public static int cityStars;
        public static int towerLvl;
        public static int towerAmmoBigLvl;
        public static int towerAmmoSmallLvl;
        /// <summary>
        /// The ammo arrays are stored by reference, so changes the caller makes to them after the
        /// call show here.
        /// </summary>
        public static TowerAmmoType[] towerAmmo;
        public static int catapultLvl;
        public static int catapultAmmoBigLvl;
        public static int catapultAmmoSmallLvl;
        public static CatapultAmmoType[] catapultAmmo;
        public static bool areArchersSecondLevel;
        public static int archersAmount;
        public static int archersLvl;
        /// <summary>
        /// Set by both paths: from allSoldiersStrengthIndex on an invasion, from soldiersStrength
        /// on a defence.
        /// </summary>
        public static int soldiersStrengthIndex;
        /// <summary>
        /// These pre-spawn and wave soldier fields are filled only by an invasion.
        /// </summary>
        public static bool[] arePreSoldiersSecondLevel;
        public static int[] preSoldiersPerCohort;
        public static UnitType[] preSoldiersPreSpawn;
        public static bool areSoldiersSecondLevel;
        public static int soldiersPerCohort;
        public static float soldiersSpawnTime;
        /// <summary>
        /// These army fields are filled only by a colony defence.
        /// </summary>
        public static bool[] areArmySoldiersSecondLevel;
        public static int[] armySoldiersPerCohort;
        public static UnitType[] armySoldiers;

        public static void SetConfigurationInvasion(int cityIndex, int colonyCostIndex, CityTerrain cityTerrain, Faction cityFaction,
            int wallsLvl, int wallSkinIndex, int towerLvl, int towerAmmoBigLvl, int towerAmmoSmallLvl, TowerAmmoType[] towerAmmo,
            int catapultLvl, int catapultAmmoBigLvl, int catapultAmmoSmallLvl, CatapultAmmoType[] catapultAmmo,
            bool areArchersSecondLevel, int archersAmount, int archersLvl, int allSoldiersStrengthIndex,
            bool[] arePreSoldiersSecondLevel, int[] preSoldiersPerCohort, UnitType[] preSoldiersPreSpawn,
            bool areSoldiersSecondLevel, int soldiersPerCohort, float soldiersSpawnTime)
        {
            // The flag is set before the shared fields so it always matches the path that last
            // ran.
            isDefendColony = false;
            SetCity(cityIndex, cityTerrain, cityFaction, wallsLvl, wallSkinIndex, towerLvl, towerAmmoBigLvl, towerAmmoSmallLvl, towerAmmo,
                catapultLvl, catapultAmmoBigLvl, catapultAmmoSmallLvl, catapultAmmo, areArchersSecondLevel, archersAmount, archersLvl);
            EnemyPrefsController.colonyCostIndex = colonyCostIndex;
            EnemyPrefsController.soldiersStrengthIndex = allSoldiersStrengthIndex;
            EnemyPrefsController.arePreSoldiersSecondLevel = arePreSoldiersSecondLevel;
            EnemyPrefsController.preSoldiersPerCohort = preSoldiersPerCohort;
            EnemyPrefsController.preSoldiersPreSpawn = preSoldiersPreSpawn;
            EnemyPrefsController.areSoldiersSecondLevel = areSoldiersSecondLevel;
            EnemyPrefsController.soldiersPerCohort = soldiersPerCohort;
            EnemyPrefsController.soldiersSpawnTime = soldiersSpawnTime;
            Debug.Log("Invasion set up: city " + cityIndex + ", " + cityFaction + ", walls " + wallsLvl);
        }

        public static void SetConfigurationDefendColony(int cityIndex, CityTerrain cityTerrain, Faction cityFaction, int wallsLvl,
            int wallSkinIndex, int cityStars, int towerLvl, int towerAmmoBigLvl, int towerAmmoSmallLvl, TowerAmmoType[] towerAmmo,
            int catapultLvl, int catapultAmmoBigLvl, int catapultAmmoSmallLvl, CatapultAmmoType[] catapultAmmo,
            bool areArchersSecondLevel, int archersAmount, int archersLvl, int soldiersStrength,
            bool[] areSoldiersSecondLevel, int[] soldiersPerCohort, UnitType[] soldiersUnits)
        {
            isDefendColony = true;
            SetCity(cityIndex, cityTerrain, cityFaction, wallsLvl, wallSkinIndex, towerLvl, towerAmmoBigLvl, towerAmmoSmallLvl, towerAmmo,
                catapultLvl, catapultAmmoBigLvl, catapultAmmoSmallLvl, catapultAmmo, areArchersSecondLevel, archersAmount, archersLvl);
            // The defence's areSoldiersSecondLevel parameter goes to areArmySoldiersSecondLevel;
            // the field named areSoldiersSecondLevel keeps its invasion value.
            EnemyPrefsController.cityStars = cityStars;
            EnemyPrefsController.soldiersStrengthIndex = soldiersStrength;
            EnemyPrefsController.areArmySoldiersSecondLevel = areSoldiersSecondLevel;
            EnemyPrefsController.armySoldiersPerCohort = soldiersPerCohort;
            EnemyPrefsController.armySoldiers = soldiersUnits;
            Debug.Log("Colony defence set up: city " + cityIndex + ", " + cityStars + " stars, strength " + soldiersStrength);
        }

        /// <summary>
        /// Stores the city fields both entry points share, in the same way for each.
        /// </summary>
        static void SetCity(int cityIndex, CityTerrain cityTerrain, Faction cityFaction, int wallsLvl, int wallSkinIndex,
            int towerLvl, int towerAmmoBigLvl, int towerAmmoSmallLvl, TowerAmmoType[] towerAmmo,
            int catapultLvl, int catapultAmmoBigLvl, int catapultAmmoSmallLvl, CatapultAmmoType[] catapultAmmo,
            bool areArchersSecondLevel, int archersAmount, int archersLvl)
        {
            // Fields are named through the class because the parameters carry the same names and
            // would otherwise hide them.
            EnemyPrefsController.cityIndex = cityIndex;
            EnemyPrefsController.cityTerrain = cityTerrain;
            EnemyPrefsController.cityFaction = cityFaction;
            EnemyPrefsController.wallsLvl = wallsLvl;
            EnemyPrefsController.wallSkinIndex = wallSkinIndex;
            EnemyPrefsController.towerLvl = towerLvl;
            EnemyPrefsController.towerAmmoBigLvl = towerAmmoBigLvl;
            EnemyPrefsController.towerAmmoSmallLvl = towerAmmoSmallLvl;
            EnemyPrefsController.towerAmmo = towerAmmo;
            EnemyPrefsController.catapultLvl = catapultLvl;
            EnemyPrefsController.catapultAmmoBigLvl = catapultAmmoBigLvl;
            EnemyPrefsController.catapultAmmoSmallLvl = catapultAmmoSmallLvl;
            EnemyPrefsController.catapultAmmo = catapultAmmo;
            EnemyPrefsController.areArchersSecondLevel = areArchersSecondLevel;
            EnemyPrefsController.archersAmount = archersAmount;
            EnemyPrefsController.archersLvl = archersLvl;
        }
    }
}
