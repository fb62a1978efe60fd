// Stand-in for the Google Play Games plugin's sign-in (GooglePlayGames.PlayGamesPlatform). There is no Play
// Games account on this machine: the player is never signed in, and every Authenticate answers false.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        /// <summary>How many sign-ins were tried (for the host).</summary>
        public static int attempts;

        /// <summary>Tries to sign the player in; callback(true) when signed in.</summary>
        public void Authenticate(Action<bool> callback)
        {
            attempts++;
            UnityEngine.Debug.Log("[PlayGames] sign-in failed: no Google Play Games account");
            callback(false);
        }
    }
}
