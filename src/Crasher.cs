/*
 * Forces the application to crash as soon as this component starts.
 */
using UnityEngine;

public class Crasher : MonoBehaviour
{
    public int crashType;

    void Start()
    {
        Application.ForceCrash(crashType);
    }
}
