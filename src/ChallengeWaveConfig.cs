/*
 * Holds the data for one challenge wave, and the wave's unit count is simply the number of entries
 * in positions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChallengeWaveConfig", menuName = "Game/Challenge/Wave Config")]
public class ChallengeWaveConfig : ScriptableObject
{
	public Faction faction;
	public float duration = 60f;
	public float[] positions;
	public ChallengeEnemyLevel[] enemyLevel;
	public ChallengeEnemyType[] enemyType;
	public float dificulty = 1f;

	public int unitCount
	{
		get { return positions.Length; }
	}
}
