/*
 * Loads soldier, barrack and wall configuration from three XML text assets into in-memory lists
 * when the component starts, and answers lookups against them through a static Instance set in
 * Awake. Soldier units are filtered by exact level, faction, cohort type, sub-type and hero flag,
 * while barracks and walls are chosen by a "low-high" level range string. Wall archer prefabs come
 * from two inspector arrays indexed by a 1-based level. Instance is set in Awake but the lists are
 * filled in Start, so lookups made before Start find empty lists and return empty results or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfsManager : MonoBehaviour
{
    public static ConfsManager Instance;

    public TextAsset Asset_SoldierUnit;
    public TextAsset Asset_Barrack;
    public TextAsset Asset_Wall;

    public GameObject[] WallArchersPlayer;
    public GameObject[] WallArchersZombies;

    List<SoldierUnit> lstSoldierUnits = new List<SoldierUnit>();
    List<BarrackConf> lstBarracks = new List<BarrackConf>();
    List<WallEntity> lstWalls = new List<WallEntity>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        readXml();
    }

    /// <summary>
    /// One parser serves all three assets. Each loop turns every matched child element into an
    /// entry through that type's own Load method, in document order, which is the order the range
    /// lookups below search.
    /// </summary>
    void readXml()
    {
        XMLParser parser = new XMLParser();
        XMLNodeList nodeList = parser.Parse(Asset_SoldierUnit.text).GetNodeList("SoldierUnits>0>SoldierUnit");
        for (int i = 0; i < nodeList.Count; i++)
        {
            SoldierUnit soldierUnit = SoldierUnit.Load(nodeList[i] as XMLNode);
            lstSoldierUnits.Add(soldierUnit);
        }

        nodeList = parser.Parse(Asset_Barrack.text).GetNodeList("Barracks>0>Barrack");
        for (int i = 0; i < nodeList.Count; i++)
        {
            BarrackConf barrack = BarrackConf.Load(nodeList[i] as XMLNode);
            lstBarracks.Add(barrack);
        }

        nodeList = parser.Parse(Asset_Wall.text).GetNodeList("Walls>0>Wall");
        for (int i = 0; i < nodeList.Count; i++)
        {
            WallEntity wall = WallEntity.Load(nodeList[i] as XMLNode);
            lstWalls.Add(wall);
        }
    }
    /// <summary>
    /// Returns a new list, empty when no unit matches all five fields at once.
    /// </summary>
    public List<SoldierUnit> GetSoldiersUnit(int level, int faction, int cohortType, int subType, bool isHero)
    {
        return lstSoldierUnits.FindAll(v => v.level == level && v.faction == faction && v.cohortType == cohortType && v.subType == subType && v.isHero == isHero);
    }
    /// <summary>
    /// Level is 1-based, so level 3 reads element 2; null comes back when the chosen array is
    /// missing or shorter than level.
    /// </summary>
    public GameObject GetWallArcher(bool playerFaction, int level)
    {
        if (playerFaction)
        {
            if (WallArchersPlayer != null && WallArchersPlayer.Length >= level)
            {
                return WallArchersPlayer[level - 1];
            }
        }
        else
        {
            if (WallArchersZombies != null && WallArchersZombies.Length >= level)
            {
                return WallArchersZombies[level - 1];
            }
        }

        return null;
    }
    /// <summary>
    /// wallLevel holds an inclusive range such as "1-5", so a saved WallLvl of 3 matches it. The
    /// first matching barrack in list order wins; null comes back when none matches or a range
    /// fails to convert, and in the second case the error is logged.
    /// </summary>
    public BarrackConf GetBarrackByWallLevel()
    {
        BarrackConf barrack = null;
        try
        {
            for (int i = 0; i < lstBarracks.Count; i++)
            {
                string[] levelRange = lstBarracks[i].wallLevel.Split('-');
                if (PlayerPrefsController.WallLvl >= System.Convert.ToInt32(levelRange[0]) && PlayerPrefsController.WallLvl <= System.Convert.ToInt32(levelRange[1]))
                {
                    barrack = lstBarracks[i];
                    break;
                }
            }

        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }


        return barrack;
    }
    /// <summary>
    /// Same inclusive range rule as the barrack lookup, but the level comes from the caller and the
    /// faction must also match; level 7 with a range of "6-10" for that faction returns that entry.
    /// </summary>
    public WallEntity GetWallEntity(int wallLevel, Faction faction)
    {
        WallEntity wall = null;
        try
        {
            for (int i = 0; i < lstWalls.Count; i++)
            {
                string[] levelRange = lstWalls[i].wallLevel.Split('-');
                if (wallLevel >= System.Convert.ToInt32(levelRange[0]) && wallLevel <= System.Convert.ToInt32(levelRange[1]) && faction == lstWalls[i].faction)
                {
                    wall = lstWalls[i];
                    break;
                }
            }

        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }


        return wall;
    }
    /// <summary>
    /// Unlike GetWallEntity, this compares the exact level field rather than the range string, and
    /// returns null when no wall has that level and faction.
    /// </summary>
    public WallEntity GetWallEntityEnemy(int level, Faction faction)
    {
        return lstWalls.Find(v => v.level == level && v.faction == faction);
    }
}
