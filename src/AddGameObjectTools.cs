/*
 * Holds inspector data only: a kind, parent objects, a prefab, a scale and a position.
 */
using UnityEngine;

public class AddGameObjectTools : MonoBehaviour
{
	public enum Type
	{
		CohortSoldier
	}

	public Type type;

	public GameObject[] Parents;

	public GameObject objPrefab;

	public Vector3 scale = Vector3.one;

	public Vector3 pos = Vector3.zero;
}
