/*
 * Abstract asset base for a named tab that subclasses set up in Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class AbstractCommanderHolder : ScriptableObject
{
    public string tabName = "AbstractCommandHolder";

    public abstract void Init();
}
