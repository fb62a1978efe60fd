using System;
using UnityEngine;

namespace FENRETEC
{
    /// <summary>
    /// Receives one answer of the Java payment side, which finds this object by its name
    /// (UnitySendMessage): OnSuccess(goodsId) or OnFail("goodsId|message"). The object is destroyed after it.
    /// </summary>
    public class U3DPayCallback : MonoBehaviour
    {
        public Action<string> OnSuccessEvt;
        public Action<string, string> OnFailEvt;

        public void OnSuccess(string goodsId)
        {
            Destroy(gameObject);
            if (OnSuccessEvt != null)
                OnSuccessEvt(goodsId);
        }

        public void OnFail(string data)
        {
            Destroy(gameObject);
            string[] parts = (data ?? "").Split(new[] { '|' }, 2);
            if (OnFailEvt != null)
                OnFailEvt(parts[0], parts.Length > 1 ? parts[1] : "");
        }
    }
}
