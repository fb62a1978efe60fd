/*
 * Gift popup tied to one hero slot. In Start it checks the stored hero level and, if that level is
 * above zero, disables buying and hides the price. The purchase callback closes the canvas and
 * then runs the optional actionAfterClose, clearing it afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIGeneralGift : UIGiftBase {

    /// <summary>
    /// Index into heroeLvl, with a default of 4; it must be within that array.
    /// </summary>
    public int index = 4;
    
    public Button buyButton;
    public GameObject alreadyBuy;
    public GameObject canBuy;
    public Action actionAfterClose;

    void Awake() 
    {
        base.Awake();
        StationInjector.the.SetObject (this);
    }

    void Start()
    {
        // A level above zero counts as already owned. For example, if heroeLvl[4] is 1, the button
        // stops being interactable, alreadyBuy is shown, and canBuy and the price are hidden.
        if (PlayerPrefsController.heroeLvl[this.index] > 0)
        {
            this.buyButton.interactable = false;
			this.alreadyBuy.SetActive(true);
			this.canBuy.SetActive(false);
            this.txtPrice.gameObject.SetActive(false);
        }
        else
        {
            this.buyButton.interactable = true;
			this.alreadyBuy.SetActive(false);
			this.canBuy.SetActive(true);
            this.txtPrice.gameObject.SetActive(true);
        }
    }

    public override void OnCloseClick() 
    {
        base.OnCloseClick();
        UIManager.Instance.CloseCanvas(CanvasName.CanvasGeneralGift);
    }
        
    public override void UpdateMsg() 
    {
        base.UpdateMsg();
    }

    private void OnDestroy()
    {
        // The caller's callback reference is dropped when the popup is destroyed.
        if(this.actionAfterClose != null)
        {
            this.actionAfterClose = null;
        }
    }

    public void OnClickBuy()
    {
        this.OnClickBuy(delegate () {
            UIManager.Instance.CloseCanvas(CanvasName.CanvasGeneralGift);
            
            // The null check lets the popup be used with no follow-up action. Clearing the action
            // after the call stops it from running again if this callback fires a second time.
            if(this.actionAfterClose != null)
            {
                this.actionAfterClose();
                this.actionAfterClose = null;
            }
        });
    }
}
