/*
 * A ScriptableObject with no logic and no asset-menu entry, holding build settings such as store
 * identifiers and the bundle version code.
 */
using UnityEngine;

[System.Serializable]
public class ConfigBuildSystem : ScriptableObject
{
    public string defaultBuildName;
    public string googleApplicationIdentifier;
    public string amazonApplicationIdentifier;
    public bool androidBuildAPKByFilter;
    public int bundleVersionCode;
    public string debugTasksPath;
    public string releaseTasksPath;
}
