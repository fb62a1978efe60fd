/*
 * Forwards SpawnArrow to the WallArcher referenced by wallArcherScript, which must be assigned.
 */
using UnityEngine;

public class WallArcherArrowSpawn : MonoBehaviour
{
	private void Start()
	{
	}

	public void SpawnArrow()
	{
		this.wallArcherScript.SpawnArrow();
	}

	public WallArcher wallArcherScript;
}
