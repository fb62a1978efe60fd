using UnityEngine;
#if UNITY_ANDROID
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#elif UNITY_IOS
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#endif

public class JoyIdHelper : MonoBehaviour {
}
