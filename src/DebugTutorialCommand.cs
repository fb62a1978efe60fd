/*
 * Debug commands that reset local PlayerPrefs state (all prefs, tutorial step flags, play time),
 * start a cloud save through StationEngine, and overwrite a Google Play Games saved game with
 * caller-supplied text. A cloud clear stores the payload in the static dataString, then opens the
 * snapshot from the network. SaveGameResponse commits that payload with blank metadata, and
 * SavedGameWritten logs the outcome. Both clear commands share this callback chain and differ only
 * in the snapshot name.
 */
using GooglePlayGames;
using UnityEngine;

using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using System.Text;

[CreateAssetMenu(fileName = "DebugTutorialCommand", menuName = "Debug/Commands/DebugTutorialCommand", order = 100)]
public class DebugTutorialCommand : AbstractCommanderHolder
{
    /// <summary>
    /// The cast throws InvalidCastException if the active social platform is not PlayGamesPlatform.
    /// </summary>
    private PlayGamesPlatform activePlatform
    {
        get
        {
            return (PlayGamesPlatform)Social.Active;
        }
    }

    /// <summary>
    /// Holds the payload between the clear command and the asynchronous SaveGameResponse callback
    /// that reads it.
    /// </summary>
    private static string dataString = string.Empty;

    public string tutorialPrefix = "tutorialStep_";
    public int tutorialSteps = 27;

    public override void Init()
    {
    }

    public void CMD_ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public void CMD_SkipAllTutorials()
    {
        SetTutorialSteps(true);
    }

    public void CMD_ResetAllTutorials()
    {
        SetTutorialSteps(false);
    }

    private void SetTutorialSteps(bool value)
    {
        // The bound is inclusive, so the default of 27 writes 28 keys, tutorialStep_0 through
        // tutorialStep_27.
        for (int step = 0; step <= tutorialSteps; step++)
        {
            PlayerPrefs.SetInt(tutorialPrefix + step, value ? 1 : 0);
        }
    }

    public void CMD_SetPlayTime(float value)
    {
        PlayerPrefs.SetFloat("playTime", value);
    }

    public void CMD_ForceCloudSave()
    {
        StationEngine stationEngine = StationInjector.the.InjectInstance<StationEngine>();
        stationEngine.CloudSaveGame(null);
    }

    public void CMD_ClearLegacyCloudSave(string cloudSaveData)
    {
        dataString = cloudSaveData;

        Debug.Log("CLEARING GOOGLE PLAY CLOUD SAVE");

        string saveGameName = Application.identifier;
        // ReadNetworkOnly fetches the snapshot from the server rather than the local cache, so the
        // commit applies to the current cloud copy.
        activePlatform.SavedGame.OpenWithAutomaticConflictResolution(saveGameName, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseUnmerged, SaveGameResponse);
    }

    public void CMD_ClearCloudSave(string cloudSaveData)
    {
        dataString = cloudSaveData;

        Debug.Log("CLEARING GOOGLE PLAY CLOUD SAVE");

        string saveGameName = Application.identifier + "_nv";
        // This snapshot name is the application identifier plus "_nv", kept separate from the
        // legacy one above.
        activePlatform.SavedGame.OpenWithAutomaticConflictResolution(saveGameName, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseUnmerged, SaveGameResponse);
    }

    private void SaveGameResponse(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // An empty payload gives a zero-length byte array.
            byte[] savedData = Encoding.UTF8.GetBytes(dataString);
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // The description and played time are reset so the committed snapshot carries no
            // leftover metadata.
            builder = builder.WithUpdatedDescription(string.Empty);
            builder = builder.WithUpdatedPlayedTime(System.TimeSpan.FromSeconds(0));
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            // The commit replaces the snapshot's contents with savedData and reports through
            // SavedGameWritten.
            activePlatform.SavedGame.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
        }
        else
        {
            Debug.Log("FAILED TO CLEAR GOOGLE PLAY CLOUD SAVE");
        }
    }

    private void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GOOGLE PLAY CLOUD SAVE CLEARED!");
        }
        else
        {
            Debug.Log("FAILED TO CLEAR GOOGLE PLAY CLOUD SAVE");
        }
    }
}
