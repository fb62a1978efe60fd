/*
 * Looks up adventure settings by level from the advList table of inclusive level ranges, and
 * tracks mercenary availability from unlock flags and stored "AdventureTime" keys. The four range
 * lookups scan advList in order and return the field of the first entry whose minlevel..maxLevel
 * range holds the argument, or 0 when no entry does. Awake publishes the instance in the static
 * self field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdventureData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component has awoken; a second instance overwrites
    /// it.
    /// </summary>
    public static AdventureData self;

    public List<Adventure> advList;

    public List<mercenaryIsAdventure> merIsBool;

    public List<MercenaryState> meridle;
    public List<MercenaryImg> mer;
    private void Awake()
    {
        self = this;
    }
    /// <summary>
    /// Example: with entries 0..4 and 5..9, cityIndex 5 skips the first entry and returns the
    /// second entry's awardCoin; overlapping ranges resolve to the earlier entry.
    /// </summary>
    public int GetCityCoinReward( int cityIndex)
    {
        for (int i = 0; i < advList.Count; i++)
        {
            if (cityIndex >= advList[i].minlevel && cityIndex <= advList[i].maxLevel)
            {
                return advList[i].awardCoin;
            }
        }
        return 0;
    }

    public int GetCityGemReward(int cityindex)
    {
        for(int i = 0;i<advList.Count; i++)
        {
            if(cityindex >= advList[i].minlevel && cityindex <= advList[i].maxLevel)
            {
                return advList[i].awardGem;
            }
        }

        return 0;
    }

    public float GetCityCostTime(int cityindex)
    {
        for (int i = 0; i < advList.Count; i++)
        {
            if (cityindex >= advList[i].minlevel && cityindex <= advList[i].maxLevel)
            {
                return advList[i].adventureTime;
            }
        }

        return 0;
    }

    /// <summary>
    /// Both lists are read with the same index, so UnitsTechMercenary needs at least meridle.Count
    /// entries. The count covers unlocked mercenaries with no stored AdventureTime key, while
    /// IsIdle is set true only for those that have the key.
    /// </summary>
    public int FindMercenaryIdle()
    {
        var idleMercenaryCount = 0;
        for(int i = 0; i < meridle.Count; ++i)
        {
            if (!PlayerPrefsController.UnitsTechMercenary[i])
                meridle[i].IsIdle = false;
            else if (PlayerPrefs.HasKey("AdventureTime" + i))
                meridle[i].IsIdle = true;
            else
            {
                idleMercenaryCount += 1;
                meridle[i].IsIdle = false;
            }                
        }
        return idleMercenaryCount;
    }

    /// <summary>
    /// One table row: an inclusive level range with the rewards, duration and cancel cost used for
    /// levels inside it.
    /// </summary>
    [Serializable]
    public class Adventure
    {
        public int minlevel;
        public int maxLevel;
        public int awardGem;
        public int awardCoin;
        public float adventureTime;
        public int CancelAdventure;
    }

    public class mercenaryIsAdventure
    {
        public bool IsAdventure;
    }

    [Serializable]
    public class MercenaryState
    {
        public bool IsIdle;
    }

    [Serializable]
    public class MercenaryImg
    {
        public Sprite Mercen;
    }

    public int GetCostGems(int id)
    {
        for(int i=0; i<advList.Count; i++)
        {
            if(id >= advList[i].minlevel && id <= advList[i].maxLevel)
            {
                return advList[i].CancelAdventure;
            }
        }

        return 0;
    }


    /// <summary>
    /// Returns index when that mercenary is unlocked and has no stored AdventureTime key, otherwise
    /// -1.
    /// </summary>
    public int MakeMercAdventure(int index)
    {
        if ((PlayerPrefsController.UnitsTechMercenary[index]) && !PlayerPrefs.HasKey("AdventureTime" + index))
        {
            return index;
        }
        else
        {
            return -1;
        }
    }


    /// <summary>
    /// Uses exact float equality, so Time must match an entry's adventureTime exactly; the result
    /// is the list position, not a level.
    /// </summary>
    public int GetAward(float Time)
    {
        for (int i = 0; i < advList.Count; i++)
        {

            if (advList[i].adventureTime == Time)
            {
                return i;
            }
        }
        return -1;
    }

    

}
