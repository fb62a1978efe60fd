using System;
using UnityEngine;

namespace JALNETRO
{
    /// <summary>
    /// Receives one string answer of the Java side ("OnResult"). On its own callback object it destroys the
    /// object after the answer; on the shared SDKLinkUI object it removes only itself.
    /// </summary>
    public class OnStringResult : MonoBehaviour
    {
        public Action<string> callback;

        public void OnResult(string result)
        {
            if (GetComponent<SDKLinkUI>() != null)
                Destroy(this);
            else
                Destroy(gameObject);
            if (callback != null)
                callback(result);
        }
    }
}
