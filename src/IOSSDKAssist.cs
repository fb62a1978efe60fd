/*
 * An empty MonoBehaviour with only an empty public constructor and no state.
 */
using UnityEngine;

public class IOSSDKAssist : MonoBehaviour
{
    public IOSSDKAssist()
    {
    }
}
