/*
 * An asset created from the Game/Configuration menu that holds an array of HeroUnitData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConfigHeroesData", menuName = "Game/Configuration/Config Heroes Data")]
public class ConfigHeroesData : ScriptableObject
{
    public HeroUnitData[] heroes;
}
