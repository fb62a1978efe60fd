// Stands in for the Google Play Games plugin for Unity (sign-in and saved games). Plain stand-in: the
// player is never signed in, so every saved-game request answers with a failure status.
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>Makes this platform the one Social.Active answers with.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ISavedGameClient SavedGame { get; } = new SavedGameClient();
    }
}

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

    /// <summary>Nobody is signed in: each request answers AuthenticationError and no game.</summary>
    class SavedGameClient : ISavedGameClient
    {
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("[GooglePlayGames] open saved game " + filename + ": not signed in");
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("[GooglePlayGames] commit saved game: not signed in");
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }
    }
}
