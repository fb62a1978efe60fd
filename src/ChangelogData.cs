/*
 * Editor-creatable Unity asset that stores an array of string keys.
 */
using UnityEngine;

/// <summary>
/// Adds this asset type to the editor's create menu under UI.
/// </summary>
[CreateAssetMenu(fileName = "ChangelogData", menuName = "UI/ChangelogXX.XX.XX")]
public class ChangelogData : ScriptableObject
{
    public string[] whatsNewKeys;
}
