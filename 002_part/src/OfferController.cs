using UnityEngine;

/// <summary>
/// The limited-time offer: CreateOfferInstance starts one, and its time left counts down.
/// </summary>
public class OfferController : MonoBehaviour
{
    public float offerDuration = 3600f;
    public float timeLeft;

    void Awake()
    {
        StationInjector.the.SetObject<OfferController>(this);
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft = Mathf.Max(0, timeLeft - Time.unscaledDeltaTime);
        }
    }

    public void CreateOfferInstance()
    {
        timeLeft = offerDuration;
        Debug.Log("Offer started: " + timeLeft + " s left");
    }
}
