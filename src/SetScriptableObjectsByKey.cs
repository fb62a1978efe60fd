/*
 * Registers each keyed ScriptableObject with StationInjector under its key on Awake and, when
 * removeOnDestroy is set, removes those keys again on destroy.
 */
using UnityEngine;

public class SetScriptableObjectsByKey : MonoBehaviour
{
	public KeyedScriptableObject[] objectsToSet;

	public bool removeOnDestroy = true;

	private void Awake()
	{
		foreach (KeyedScriptableObject keyedScriptableObject in objectsToSet)
		{
			StationInjector.the.SetObject(keyedScriptableObject.key, keyedScriptableObject.scriptableObject);
		}
	}

	private void OnDestroy()
	{
		if (removeOnDestroy)
		{
			foreach (KeyedScriptableObject keyedScriptableObject in objectsToSet)
			{
				// The second argument is true only for entries whose scriptableObject reference is
				// non-null.
				StationInjector.the.RemoveObject(keyedScriptableObject.key, keyedScriptableObject.scriptableObject != null);
			}
		}
	}
}
