using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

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

    private string cloudSaveData;

    /// <summary>
    /// Writes data (with none, the current progress, saved first) to the Google Play Games saved game.
    /// </summary>
    public void CloudSaveGame(string data)
    {
        if (data == null)
        {
            PlayerPrefsController.CheckpointSave();
        }
        cloudSaveData = data ?? PlayerPrefsController.CloudSaveWrite();
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(Application.identifier + "_nv", DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseUnmerged, CloudSaveOpened);
    }

    void CloudSaveOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            Debug.Log("Cloud save failed: " + status);
            return;
        }
        SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().WithUpdatedDescription(string.Empty).Build();
        ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, update, System.Text.Encoding.UTF8.GetBytes(cloudSaveData),
            (written, metadata) => Debug.Log("Cloud save: " + written));
    }
}
