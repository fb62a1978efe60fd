using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game: it lives in the first scene beside its components, survives scene loads, loads
/// the save and starts the publisher SDK, and loads BaseScene once every component on it is INITIALIZED.
/// </summary>
public class StationEngine : AbstractStationEngineComponent
{
    public const string FIRST_SCENE = "BaseScene";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        PlayerPrefsController.Load();
        GMGSDKAssist.InitSDK();
        StationInjector.the.SetObject<StationEngine>(this);
    }

    IEnumerator Start()
    {
        AbstractStationEngineComponent[] components = GetComponents<AbstractStationEngineComponent>();
        while (components.Any(component => component != this && component.status != ComponentStatus.INITIALIZED))
        {
            yield return null;
        }

        SetInitialized();
        SceneManager.LoadScene(FIRST_SCENE);
    }

    /// <summary>
    /// Logs a line for the developers.
    /// </summary>
    public void PostDebugInfo(string info)
    {
        Debug.Log("[StationEngine] " + info);
    }

    /// <summary>
    /// Saves the player's progress.
    /// </summary>
    public void AutoSave()
    {
        PlayerPrefsController.CheckpointSave();
    }
}
