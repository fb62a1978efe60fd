/*
 * Offers a free coin or gem reward in return for watching a video ad. SetUp stores the item and
 * fills the title, description, reward count and images; for any other item the switch leaves them
 * unchanged. OnVideoClick passes videoCallback to ADMgr.ShowAdAndVideo. That callback grants coins
 * or gems through IAPManager, calls backCall when the card compose panel is showing, or opens a
 * bronze chest for BronzeCard, and then closes the canvas. Both the video and close buttons invoke
 * UIController.instance.freeGem when it is set.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIVideoGift : MonoBehaviour
{
    public static UIVideoGift Instance;
    public GetGoldCall backCall;
    
    Items item;
    int amount;
    
    public Text txtTittle;
    public Text txtDesc;
    public Text textRewardNumber;
    public Image imageRewardBig;
    public Image imageRewardSmall;
    public Sprite[] spritesRewardBig;
    public Sprite[] spritesRewardSmall;

    void Awake()
    {
        Instance = this;
        StationInjector.the.SetObject<UIVideoGift>(this);
    }

    public void SetUp(Items item,int amount)
    {
        this.item = item;
        this.amount = amount;
        updateMsg();
    }
    
    void updateMsg()
    {
        switch (item)
        {
            case Items.Coin:
                txtTittle.text = TranslationsManager.Instance.GetTranslationByKey("UI/FREECOIN");
                txtDesc.text = TranslationsManager.Instance.GetTranslationByKey("SHOP/watchads");
                // The displayed count is GameCenter.Instance.Video_Gift_Coin, the same value
                // videoCallback grants for coins.
                textRewardNumber.text = GameCenter.Instance.Video_Gift_Coin.ToString();
                // Each item gets its own size for the big image. Coin uses sprite index 0 and gem
                // uses index 1, so both sprite arrays need at least two entries.
                imageRewardBig.GetComponent<RectTransform>().sizeDelta = new Vector2(407, 284);
                imageRewardBig.sprite = spritesRewardBig[0];
                imageRewardSmall.sprite = spritesRewardSmall[0];
                break;
            case Items.Gem:
                txtTittle.text = TranslationsManager.Instance.GetTranslationByKey("UI/FREEDIAMOND");
                txtDesc.text = TranslationsManager.Instance.GetTranslationByKey("SHOP/watchads");
                textRewardNumber.text = GameCenter.Instance.Video_Gift_Gem.ToString();
                imageRewardBig.GetComponent<RectTransform>().sizeDelta = new Vector2(510, 295);
                imageRewardBig.sprite = spritesRewardBig[1];
                imageRewardSmall.sprite = spritesRewardSmall[1];
                break;
        }
    }

    //点击视频
    public void OnVideoClick()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickDefault);
        // freeGem below is invoked as soon as this request call returns, independently of whether
        // videoCallback has run.
        ADMgr.ShowAdAndVideo(ADPos.Video_Gift, videoCallback, "");

        if (UIController.instance.freeGem != null)
        {
            UIController.instance.freeGem();
        }
    }
    
    //关闭
    public virtual void OnCloseClick()
    {
        SfxUIController.instance.PlaySound(SfxUI.ClickClose);
        UIManager.Instance.CloseCanvas(CanvasName.CanvasVideoGift, true, true);
        if (UIController.instance.freeGem != null)
        {
            UIController.instance.freeGem();
        }
    }
    
    /// <summary>
    /// Reads the item stored by SetUp, so SetUp must have been called before the ad completes.
    /// </summary>
    void videoCallback()
    {
        if (item == Items.Coin)
        {
            List<RewardData> rewardDatas = new List<RewardData>();
            RewardData rewardData = new RewardData();
            rewardData.item = Items.Coin;
            rewardData.number = GameCenter.Instance.Video_Gift_Coin;
            rewardDatas.Add(rewardData);
            IAPManager.Instance.GetRewards(rewardDatas);
            // backCall runs only when the inventory menu exists and its card compose panel is
            // active; otherwise the reward is granted without it.
            if (UIInventoryMenu.instance != null && UIInventoryMenu.instance.CardComposePanel != null&& UIInventoryMenu.instance.CardComposePanel.activeSelf)
            {
                backCall();                
            }
        }
        else if (item == Items.Gem)
        {
            List<RewardData> rewardDatas = new List<RewardData>();
            RewardData rewardData = new RewardData();
            rewardData.item = Items.Gem;
            rewardData.number = GameCenter.Instance.Video_Gift_Gem;
            rewardDatas.Add(rewardData);
            IAPManager.Instance.GetRewards(rewardDatas);
            if (UIInventoryMenu.instance != null &&  UIInventoryMenu.instance.CardComposePanel != null && UIInventoryMenu.instance.CardComposePanel.activeSelf)
            {
                backCall();
            }
        }
        else if(item == Items.BronzeCard)
        {
            // The canvas is opened first and its ChestController is looked up; if it has none, the
            // chest canvas stays open uninitialized.
            ChestController chestController = UIManager.Instance.OpenCanvas(CanvasName.BronzeChest, true, false).GetComponent<ChestController>();
            if (chestController != null)
            {
                chestController.Initialize(CanvasName.BronzeChest, 2);
            }            
        }
        // Reached for every item, including one that matched no branch, so the gift window always
        // closes here.
        UIManager.Instance.CloseCanvas(CanvasName.CanvasVideoGift, true, true);
    }
    
    /// <summary>
    /// Signature for backCall: no arguments and no result.
    /// </summary>
    public delegate void GetGoldCall();
}
