/*
 * Central lookup and playback point for battle sound effects: callers pick a clip by faction and
 * cohort, tower side or hero type, then pass it to Play, which checks the sfx toggle and scales by
 * battle-ranged, battle and master volumes. The static Instance points at the last-awakened
 * controller, whose own AudioSource backs the single-argument Play.
 */
using UnityEngine;

public class SfxBattleController : MonoBehaviour
{
	public static SfxBattleController Instance;

	private AudioSource m_AudioSource;

	public AudioClip[] sfx_Attack_HumanSoldier;

	public AudioClip[] sfx_Attack_Zombies;

	public AudioClip[] sfx_Die_HumanSoldier;

	public AudioClip[] sfx_Die_Zombies;

	public AudioClip sfx_Attack_WallSoldierHuman;

	public AudioClip sfx_Attack_WallZombies;

	public AudioClip sfx_Attack_TowerHuman;

	public AudioClip sfx_Attack_TowerZombies;

	public AudioClip sfx_Attack_HugeZombie;

	public AudioClip sfx_Attack_Car;

	public AudioClip sfx_Bomb_Luntai;

	public AudioClip[] sfx_Heroes_Attack;

	public AudioClip sfx_Zombies_Arrive;

	public AudioClip sfx_Bomb_WallZombies;

	private void Awake()
	{
		Instance = this;
		m_AudioSource = base.transform.GetComponent<AudioSource>();
	}

	public AudioClip GetClipCohortAttack(Faction faction, CohortType cohortType, CohortSubType subType)
	{
		AudioClip result = null;
		if (faction == Faction.Human)
		{
			if (cohortType == CohortType.Siege)
			{
				// Siege cohorts use the same clips for both factions: Mounted gets the huge-zombie
				// attack, every other subtype the car attack.
				result = ((subType != CohortSubType.Mounted) ? sfx_Attack_Car : sfx_Attack_HugeZombie);
			}
			else
			{
				// The subtype's enum value indexes the array directly, so the array's order and
				// length must match CohortSubType.
				result = sfx_Attack_HumanSoldier[(int)subType];
			}
		}
		else if (cohortType == CohortType.Siege)
		{
			result = ((subType != CohortSubType.Mounted) ? sfx_Attack_Car : sfx_Attack_HugeZombie);
		}
		else
		{
			result = sfx_Attack_Zombies[(int)subType];
		}
		return result;
	}

	public AudioClip GetClipCohortDie(Faction faction, CohortType cohortType, CohortSubType subType)
	{
		AudioClip result = null;
		if (faction == Faction.Human)
		{
			// Siege units have no death clip, so null is returned and Play skips it.
			if (cohortType != CohortType.Siege)
			{
				result = sfx_Die_HumanSoldier[(int)subType];
			}
		}
		else if (cohortType != CohortType.Siege)
		{
			result = sfx_Die_Zombies[(int)subType];
		}
		return result;
	}

	public AudioClip GetClipWallArcherAttack(Faction faction)
	{
		if (faction == Faction.Human)
		{
			return sfx_Attack_WallSoldierHuman;
		}
		return sfx_Attack_WallZombies;
	}

	public AudioClip GetTowerAttack(bool humanTower)
	{
		if (humanTower)
		{
			return sfx_Attack_TowerHuman;
		}
		return sfx_Attack_TowerZombies;
	}

	public AudioClip GetHeroAttack(HeroeType heroType)
	{
		// Hero types are offset by one: enum value 1 maps to element 0, and value 3 plays
		// sfx_Heroes_Attack[2].
		return sfx_Heroes_Attack[(int)(heroType - 1)];
	}

	public void Play(AudioSource audioSource, AudioClip audioClip)
	{
		if (PlayerPrefsController.isSfx && !(audioSource == null) && !(audioClip == null))
		{
			// Example: ranged 0.5, battle 0.8 and master 1 play the one-shot at volume 0.4.
			audioSource.PlayOneShot(audioClip, AudioPrefsController.volumeBattleRanged * AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster);
		}
	}

	public void Play(AudioClip audioClip)
	{
		if (PlayerPrefsController.isSfx && !(m_AudioSource == null) && !(audioClip == null))
		{
			m_AudioSource.PlayOneShot(audioClip, AudioPrefsController.volumeBattleRanged * AudioPrefsController.volumeBattle * AudioPrefsController.volumeMaster);
		}
	}
}
