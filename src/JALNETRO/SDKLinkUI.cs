using System;
using UnityEngine;

namespace JALNETRO
{
    /// <summary>
    /// The SDK's object "SDKLinkUI" (made by GMGSDK.Init). It receives the rank answers of the Java account
    /// side and hands them to the callback of the latest request.
    /// </summary>
    public class SDKLinkUI : MonoBehaviour
    {
        public static SDKLinkUI Instance;

        public Action<string> uploadRankCB;
        public Action<string> getRanksDataCB;

        void Awake()
        {
            Instance = this;
        }

        public void OnUploadRankScoreResultReceiver(string result)
        {
            if (uploadRankCB != null)
                uploadRankCB(result);
        }

        public void OnGetRankDataResultReceiver(string result)
        {
            if (getRanksDataCB != null)
                getRanksDataCB(result);
        }
    }
}
