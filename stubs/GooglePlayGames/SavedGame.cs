// Stand-in for the Google Play Games plugin's saved-game API (GooglePlayGames.BasicApi.SavedGame). Nobody
// is signed in, so every request answers AuthenticationError and no game.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadNetworkOnly }

    public enum ConflictResolutionStrategy { UseUnmerged }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public string description;
        public TimeSpan? playedTime;

        public struct Builder
        {
            SavedGameMetadataUpdate update;

            public Builder WithUpdatedDescription(string description) { update.description = description; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { update.playedTime = playedTime; return this; }
            public SavedGameMetadataUpdate Build() { return update; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class SavedGameClient : ISavedGameClient
    {
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("[PlayGames] open saved game " + filename + ": not signed in");
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("[PlayGames] commit saved game: not signed in");
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }
    }
}
