/*
 * A scene component holding the static payment callbacks that PaymentSDK runs; its Start
 * initialises PaymentSDK.
 */
using System;
using UnityEngine;
public class PaymentUnityManager : MonoBehaviour
{
    public static Action SuccessCallback;
    public static Action FailCallback;

    private string resultStr;

    // Use this for initialization
    void Start()
    {
        PaymentSDK.Instance.InitPaymentSDK();
    }

}
