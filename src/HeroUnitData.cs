/*
 * Holds one hero's design-time stats, localization keys and prefab name as a ScriptableObject
 * asset, and combines them with saved progress to answer runtime questions. The saved level is
 * read from PlayerPrefsController.heroeLvl at heroIndex. Each stat getter passes its base value
 * and a level to ConfigPrefsController, which returns the scaled value.
 */
using UnityEngine;
using I2.Loc;

[CreateAssetMenu(fileName = "HeroData", menuName = "Game/Units/Hero Data")]
public class HeroUnitData : ScriptableObject
{
    private const string HEROES_PREFIX = "Soldiers/Heroes/";

    public HeroeType heroType;
    public UnitType cohortType;

    public int baseHealthPoints;
    public int baseAttack;
    public int baseRangedAttack;
    public int baseDefence;

    public bool rangedHero;

    public int purchasePrice;

    public string keyHeroName;

    public string keyHeroPowerDescription;

    public string[] keyHeroPowerValues;

    public string nameHeroPrefab;

    public bool pucharseable = true;

    /// <summary>
    /// Slot in the saved level array. heroType is offset by one, so an enum value of 3 reads slot
    /// 2.
    /// </summary>
    public int heroIndex { get { return (int)heroType - 1; } }
    public int currentLevel { get { return PlayerPrefsController.heroeLvl[heroIndex]; } }


    /// <summary>
    /// A saved level of 0 means locked.
    /// </summary>
    public bool heroUnlocked { get { return currentLevel > 0; } }
    public bool maxLevel { get { return currentLevel >= ConfigPrefsController.heroesMaxLevel; } }
    private string _name = string.Empty;
    /// <summary>
    /// The name is looked up again on every read, so a language change takes effect without
    /// reloading the asset.
    /// </summary>
    public string unitName { get { _name = ScriptLocalization.Get(keyHeroName); return _name; } }

    private string _description = string.Empty;
        /// <summary>
        /// When values are set, they fill the placeholders of the localized text. For example, the
        /// text "Heals {0} HP" with values ["20"] gives "Heals 20 HP". Otherwise the text is
        /// returned unchanged.
        /// </summary>
        public string powerDescription { get { if(keyHeroPowerValues != null && keyHeroPowerValues.Length > 0) _description = string.Format(ScriptLocalization.Get(keyHeroPowerDescription), keyHeroPowerValues);  else _description = ScriptLocalization.Get(keyHeroPowerDescription);  return _description; } }

    public GameObject LoadHeroPrefab()
    {
        return Resources.Load<GameObject>(HEROES_PREFIX + nameHeroPrefab); 
    }

	/// <summary>
	/// The default of -1 uses the saved level. Any other level is used as given, for example to
	/// preview the next level. The other three stat getters follow the same rule.
	/// </summary>
	public float GetHeroHealth( int level = -1)
	{
		if (level == -1) {
			level = currentLevel;
		}
		return ConfigPrefsController.GetUnitsRomanHeroHealth(baseHealthPoints, level);
	}
	public float GetHeroAttack(int level = -1)
	{
		if (level == -1) {
			level = currentLevel;
		}
        return ConfigPrefsController.GetUnitsRomanHeroAttack(baseAttack, level);
	}
	public float GetHeroRangedAttack(int level = -1)
	{
		if (level == -1) {
			level = currentLevel;
		}
		return ConfigPrefsController.GetUnitsRomanHeroRangedAttack(baseRangedAttack, level);
	}
	public float GetHeroDefence(int level = -1)
	{
		if (level == -1) {
			level = currentLevel;
		}
		return ConfigPrefsController.GetUnitsRomanHeroDefence(baseDefence, level);
	}

	public int GetHeroUpgradePrice(int level = -1)
	{
        return ConfigPrefsController.GetHeroPrice(heroIndex);
	}
}
