/*
 * Abstract ScriptableObject base for named task lists that subclasses set up in Init.
 */
using System;
using UnityEngine;

public abstract class AbstractBuildTaskList : ScriptableObject
{
    public string taskListName = "AbstractBuildTaskList";

    public abstract void Init();

    #region Private methods
    protected static string[] GetVersionNumbers()
    {
        // A version of "1.2.3" gives the parts "1", "2" and "3".
        return Application.version.Split('.');
    }
    #endregion
}
