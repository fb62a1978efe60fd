/*
 * Shows a monthly gift pack's state and handles buying it and collecting from it daily, using
 * values stored through PlayerPrefsController. UpdateMsg switches between a buy view and an owned
 * view, where either the collect or the collected button appears, with the remaining days shown
 * when above zero. Buying and collecting both stamp the collect date with today's local date
 * string and refresh the view. Collecting also grants gems taken from the first data item plus a
 * fixed 5000 coins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class UIMonthGift : UIGiftBase
{
    public Button btnBuy;
    public Button btnCollect;
    public Button btnCollected;
    public Text txtLeftDays;
    public GameObject TextPrice;
    public Text DayNum;
    public Text Day;
    void Awake()
    {
        base.Awake();

        // Registers this instance under the UIMonthGift type after the base setup.
        StationInjector.the.SetObject<UIMonthGift>(this);
    }

    // Use this for initialization
    void Start()
    {
        UpdateMsg();
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
        UIManager.Instance.CloseCanvas(CanvasName.CanvasMonthGift);
    }

    public override void UpdateMsg()
    {
        base.UpdateMsg();
        bool isBought = PlayerPrefsController.MonthGiftBought;
        bool isCollectToday = PlayerPrefsController.MonthGiftCollectToday();
        int leftDays = PlayerPrefsController.MonthGiftLeftDays;
        if (isBought)
        {
            btnBuy.gameObject.SetActive(false);
            // The collect button shows when MonthGiftCollectToday() returns true, and the
            // collected button shows when it returns false.
            btnCollect.gameObject.SetActive(isCollectToday);
            TextPrice.SetActive(false);
            btnCollected.gameObject.SetActive(!isCollectToday);
            // For example, leftDays 12 shows "12" in DayNum; zero or a negative value hides all
            // three day labels.
            if (leftDays > 0)
            {
                txtLeftDays.gameObject.SetActive(true);
                txtLeftDays.text = I2.Loc.ScriptLocalization.Get("NORMAL/Month_GiftDayNums");
                Day.text = I2.Loc.ScriptLocalization.Get("NORMAL/MonthGift_Days");
                DayNum.text = leftDays.ToString();
            }
            else
            {
                txtLeftDays.gameObject.SetActive(false);
                Day.gameObject.SetActive(false);
                DayNum.gameObject.SetActive(false);
            }
        }
        else
        {
            btnBuy.gameObject.SetActive(true);
            TextPrice.SetActive(true);
            btnCollect.gameObject.SetActive(false);
            btnCollected.gameObject.SetActive(false);
            txtLeftDays.gameObject.SetActive(false);
            Day.gameObject.SetActive(false);
            DayNum.gameObject.SetActive(false);
        }
    }

    public void OnClickBuy()
    {
        // Passes this callback to the base OnClickBuy overload; when it runs, it marks the pack
        // bought, stamps the date, refreshes the view and closes the window.
        OnClickBuy(() =>
        {
            PlayerPrefsController.MonthGiftBought = true;
            PlayerPrefsController.MonthGiftCollectPrevDate = TimeManager.GetLocalTimeFormat();
            UpdateMsg();
            UIManager.Instance.CloseCanvas(CanvasName.CanvasMonthGift);
        });
    }

    public void OnClickCollect()
    {
        // The date is stamped and the view refreshed before the rewards are granted.
        PlayerPrefsController.MonthGiftCollectPrevDate = TimeManager.GetLocalTimeFormat();
        UpdateMsg();
        List<RewardData> rewards = new List<RewardData>();
        RewardData gemReward = new RewardData();
        gemReward.item = Items.Gem;
        // Reads the gem count from the first entry of data.items, so at least one entry must
        // exist.
        gemReward.number = data.items[0].count;
        rewards.Add(gemReward);
        RewardData coinReward = new RewardData();
        coinReward.item = Items.Coin;
        // The coin amount is fixed here rather than read from data.
        coinReward.number = 5000;
        rewards.Add(coinReward);
        IAPManager.Instance.GetRewards(rewards);

    }

    public void OnClickCollected()
    {
        Debug.LogError("包月礼包已领取！");
    }
}
