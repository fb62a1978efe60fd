/*
 * Debug command asset registered in the create menu; Init does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DebugLocalAB", menuName = "Debug/Commands/DebugLocalAB", order = 100)]
public class DebugLocalAB : AbstractCommanderHolder
{
    public override void Init()
    {

    }
}
