using UnityEngine;

namespace JALNETRO
{
    /// <summary>
    /// The object the Java account side answers by name (its GameObject name is handed to initAPI). It hands
    /// the answers on to the game's SDKCallback.
    /// </summary>
    public class SDKCallbackInf : MonoBehaviour
    {
        public SDKCallback callback;

        /// <summary>
        /// A CD-key answer for getCDKey(cdkey).
        /// </summary>
        public void OnGotServerData(string data)
        {
            if (callback != null)
                callback.OnGotServerData(data, IUser.parseRewardItems(data));
        }
    }
}
