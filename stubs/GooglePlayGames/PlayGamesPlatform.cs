// Stand-in for the Google Play Games plugin's sign-in and saved games (GooglePlayGames.PlayGamesPlatform).
// There is no Play Games account on this machine: the player is never signed in, every Authenticate
// answers false and every saved-game request answers with a failure status (SavedGame.cs).
using System;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.ISocialPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        /// <summary>How many sign-ins were tried (for the host).</summary>
        public static int attempts;

        /// <summary>Makes this platform the one Social.Active answers with.</summary>
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = instance;
            return instance;
        }

        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        /// <summary>Tries to sign the player in; callback(true) when signed in.</summary>
        public void Authenticate(Action<bool> callback)
        {
            attempts++;
            UnityEngine.Debug.Log("[PlayGames] sign-in failed: no Google Play Games account");
            callback(false);
        }
    }
}
