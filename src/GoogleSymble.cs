/*
 * A scene component whose Awake copies the inspector flags into static fields, while the static
 * isGoogle and isDebug properties return the fixed values true and false.
 */
using UnityEngine;

public class GoogleSymble : MonoBehaviour
{
    public bool configIsGoogle;
    public bool configIsDebug;
    private static bool _isGoogle;
    private static bool _isDebug;

    public void Awake()
    {
        _isGoogle = configIsGoogle;
        _isDebug = configIsDebug;
    }

    public static bool isGoogle
    {
        get
        {
            return true;
        }
    }

    public static bool isDebug
    {
        get
        {
            return false;
        }
    }
}
