using System;
using UnityEngine;

/// <summary>
/// A ScriptableObject and the key it is set under in the injector.
/// </summary>
[Serializable]
public class KeyedScriptableObject
{
    public string key;
    public ScriptableObject scriptableObject;
}
