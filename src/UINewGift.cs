/*
 * A new-player gift panel built on UIGiftBase. Awake registers the panel with StationInjector. A
 * purchase goes through the base OnClickBuy with a callback that stores the bought flag and
 * refreshes the buttons. Closing the panel closes its canvas and runs ActionClose at most once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UINewGift : UIGiftBase
{
    #region 變數宣告與定義

    public Button btnBuy;
    public Button btnBought;

    /// <summary>
    /// One-shot close callback: it is cleared after it runs in OnCloseClick and also cleared on
    /// destroy, so it never runs twice for one assignment.
    /// </summary>
    public Action ActionClose;

    #endregion

    #region Function

    void Awake()
    {
        base.Awake();
        StationInjector.the.SetObject(this);
    }

    void OnDestroy()
    {
        if (ActionClose != null)
        {
            ActionClose = null;
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        UIManager.Instance.CloseCanvas(CanvasName.CanvasNewGift);

        if (ActionClose != null)
        {
            ActionClose();
            ActionClose = null;
        }
    }

    #endregion

    public override void UpdateMsg()
    {
        base.UpdateMsg();

        btnBuy.gameObject.SetActive(true);
        btnBought.gameObject.SetActive(false);
    }

    public void OnClickBuy()
    {
        // The callback runs only when the base purchase flow invokes it. It stores NewGiftBought
        // in player prefs and then redraws the panel.
        OnClickBuy(() => {
            PlayerPrefsController.NewGiftBought = true;
            UpdateMsg();
        });
    }

    public void OnClickBought()
    {
        Debug.LogError("新手礼包已购买！");
    }
}
