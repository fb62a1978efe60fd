/*
 * A ScriptableObject asset holding one text field, empty by default.
 */
using UnityEngine;

public class InjectedScriptableObject: ScriptableObject
{
    public string testString = string.Empty;
}
