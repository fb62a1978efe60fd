/*
 * Base view for a gift offer. SetUp stores the gift type, fetches its data and shows its price.
 * OnClickBuy starts a charge, and on success it runs the caller's callback and then grants the
 * package reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGiftBase : MonoBehaviour
{
    public Text txtTittle;
    public Text txtPrice;

    private GiftType giftType;
    public GiftData data;

    public virtual void Awake() { }

    public void SetUp(GiftType type)
    {
        this.giftType = type;
        data = IAPManager.Instance.GetGiftDataByType(type);
        UpdateMsg();
    }

    public virtual void UpdateMsg()
    {
        // The gift type may have no data, so the price label is left untouched in that case.
        if (data == null){
            return;
        }

        if (txtPrice != null){
            txtPrice.text = PaymentSDK.Instance.GetPrice(data.payId);
        }
    }

    public virtual void OnCloseClick()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickClose);
    }

    public virtual void OnClickBuy(Action paymentCallback) {

        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);

        // A null callback skips the charge entirely, so no purchase starts without one.
        if (paymentCallback != null){

            PaymentSDK.Instance.DoCharge(data.payId, () => {
                if (paymentCallback != null) {
                    paymentCallback();
                }
                IAPManager.Instance.GetPackageReward((int)giftType);
            }, 1);
        }
    }
}
