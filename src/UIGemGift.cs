/*
 * Gem gift popup built on UIGiftBase that registers itself with StationInjector. It shows the buy
 * or bought button according to the stored GemGiftBought flag. The purchase callback sets that
 * flag, refreshes the buttons and closes the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class UIGemGift : UIGiftBase 
{
    public Button btnBuy;
    public Button btnBought;

    void Awake() {
        base.Awake();
        StationInjector.the.SetObject (this);
    }

    public override void OnCloseClick() {
        base.OnCloseClick();
        UIManager.Instance.CloseCanvas (CanvasName.CanvasGemGift);
    }
        
    public override void UpdateMsg() {
        base.UpdateMsg ();
        bool bought = PlayerPrefsController.GemGiftBought;
        // Exactly one of the two buttons is active at a time.
        this.btnBuy.gameObject.SetActive (!bought);
        this.btnBought.gameObject.SetActive (bought);
    }

    public void OnClickBuy() {
        // The callback passed to the base purchase flow records the purchase.
        this.OnClickBuy (delegate () {
            PlayerPrefsController.GemGiftBought = true;
            this.UpdateMsg();
            UIManager.Instance.CloseCanvas(CanvasName.CanvasGemGift);
        });
    }

    public void OnClickBought() {
        Debug.LogError ("钻石礼包已购买！");
    }
}
