/*
 * Debug commands that change the live offer controller's remaining time, force an offer instance,
 * or store a wave count in PlayerPrefs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DebugOfferCommand", menuName = "Debug/Commands/DebugOfferCommand", order = 100)]
public class DebugOfferCommand : AbstractCommanderHolder
{
    private OfferController offerController;
    public override void Init()
    {
        StationInjector.the.LiveReferenceDelegation<OfferController>(SetOfferController);
    }
    
    void SetOfferController(object instance)
    {
        offerController = (OfferController) instance;
    }
    
    public void CMD_SetOfferTime(float time)
    {
        offerController.timeLeft = time;
    }


    public void CMD_SetOfferWavesCount(int waves)
    {
        // Writes the offerWave key directly and never touches offerController, so this command
        // does not need the controller to be set.
        PlayerPrefs.SetInt("offerWave", waves);
    }

    public void CMD_ForceOffer()
    {
        offerController.CreateOfferInstance();
    }
}
