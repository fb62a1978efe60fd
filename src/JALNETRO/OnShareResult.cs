using System;
using UnityEngine;

namespace JALNETRO
{
    /// <summary>
    /// Receives the answer of a Facebook share ("OnResult" with "true"/"false") and destroys its object.
    /// </summary>
    public class OnShareResult : MonoBehaviour
    {
        public Action<bool> callback;

        public void OnResult(string result)
        {
            Destroy(gameObject);
            if (callback != null)
                callback(result == "true" || result == "1");
        }
    }
}
