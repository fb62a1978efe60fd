/*
 * Debug command asset holding three panel prefab references set on the asset; Init does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DebugPanelsCommand", menuName = "Debug/Commands/DebugPanelsCommand", order = 100)]
public class DebugPanelsCommand : AbstractCommanderHolder
{
    public override void Init()
    {
        
    }

    public GameObject debugTechTreePrefab;
    public GameObject debugGeneralTreePrefab;
    public GameObject debugCastlePanelPrefab;
}
