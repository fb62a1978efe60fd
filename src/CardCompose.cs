/*
 * Runs the card fusion panel, where three identical cards are merged into one card of the next
 * grade. Opening the panel or picking a grade tab rebuilds a scrollable list of owned cards for
 * that grade, grouped by effect with a count on each. Clicking a listed card moves one copy into
 * the first free slot, and returning a slot adds that copy back to the list. When all three slots
 * match in grade and effect, a confirm box shows a coin or gem price that depends on the grade.
 * Paying it plays the fusion animation and rewrites the saved card lists, consuming the three slot
 * cards instead of returning them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardCompose : MonoBehaviour
{
    /// <summary>
    /// Parent of the instantiated card list items built by ShowCard.
    /// </summary>
    public RectTransform Cardcontent;
    public UIInventoryMenu uIInventoryMenu;
    private CardsController cardsController;
    private MainController mainController;
    private UIController uIController;
    private SfxUIController sfxUIController;
    private UpgradesController upgradesController;
    public CardGrade nowCardGrad;
    /// <summary>
    /// CardGradeIndex, not this field, drives the tab selection.
    /// </summary>
    private int cardGrade;
    public Button[] buttonGrade;
    public Transform transformMin;
    public Transform transformMax;
    public Sprite BtnIn;
    public Sprite BtnOut;
    public Image[] btnimg;
    public GameObject IShaveCardText;

    /// <summary>
    /// cardNowGrade, cardNow and cardNowEffect are parallel lists: entry i describes the i-th
    /// listed card group (grade, owned count, effect).
    /// </summary>
    public List<CardGrade> cardNowGrade = new List<CardGrade>();
    public List<int> cardNow = new List<int>();
    public List<CardEffect> cardNowEffect = new List<CardEffect>();
    public List<CardUI> cardScripts = new List<CardUI>();
    /// <summary>
    /// Indexed by slot; AddIsHaveCard, composeCardGrade, composeCardEffect and composeCardUi use
    /// the same slot index and must be at least as long.
    /// </summary>
    public Image[] composeSprite;//合成面板上的三个图片getin
    public Sprite overSprite;//合成面板上的背景图片
    public List<GameObject> cardArray = new List<GameObject>();
    public CardGrade[] composeCardGrade;//合成卡牌的等级
    public CardEffect[] composeCardEffect;//合成的卡牌效果
    /// <summary>
    /// Index of the selected grade tab into buttonGrade and gradeRect.
    /// </summary>
    private int CardGradeIndex = 0;
    public bool CanCompose = false;//是否可以合成了
    public bool[] AddIsHaveCard;//当前格子是否有卡
    public RectTransform[] gradeRect;
    public GameObject BlueSelect;
    /// <summary>
    /// Holds the list item each slot's card came from, so ReturnCard can restore that item's count.
    /// </summary>
    public CardUI[] composeCardUi;//合成需要的卡牌,用于判断当前合成需要的卡牌数量
    public GameObject RemindPanel;//不能合成面板提醒
    public GameObject remindText;//悬浮面板提醒
    public Image ComposeIMG;//合成面板按钮
    public Sprite CanComposeIMG;//可以合成面板按钮
    public Sprite CannotComposeIMG;//不可以合成面板按钮
    public Text GemText;//宝石文本
    public Text CoinText;//金币文本
    public GameObject RemindIMG;//合成确认面板
    public GameObject GemIMG;//宝石图片
    public GameObject CoinIMG;//金币图片
    public Text CostText;//合成花费文本
    /// <summary>
    /// composeCost and composeCostID are set by IntRemindImg and read by ComposeCardCost; an ID of
    /// 0 means coins, 1 means gems.
    /// </summary>
    public int composeCost;//合成花费的数量
    public int composeCostID;//合成花费的货币类型

    void OnEnable()
    {
        // While the panel is enabled, the video gift callback refreshes the coin and gem labels;
        // OnDisable removes the handler so a disabled panel is not updated.
        if (UIVideoGift.Instance!=null)
        {
            UIVideoGift.Instance.backCall += UpdatePlayerMoney;
        }    
    }
    void OnDisable()
    {
        if (UIVideoGift.Instance != null)
        {
            UIVideoGift.Instance.backCall -= UpdatePlayerMoney;
        }
    }

    //打开合成面板
    public void OpenPanel(MainController mainController, UIController uiController, SfxUIController sfxUIController, CardsController cardsController)
    {
        this.mainController = mainController;
        // UpgradesController is read from the same object as MainController.
        this.upgradesController = mainController.GetComponent<UpgradesController>();
        this.uIController = uiController;
        this.sfxUIController = sfxUIController;
        this.cardsController = cardsController;
        nowCardGrad = CardGrade.Iron;
        CardGradeIndex = 0;
        // UpdatePanel empties the slots before it rebuilds the card list for Iron.
        UpdatePanel();
        CanCompose = false;
        RemindPanel.SetActive(false);
        // A hint left showing when the panel closed (its hide coroutine stopped) is hidden.
        remindText.SetActive(false);
        //默认的合成图片设置为背景色
        for (int i = 0; i < composeSprite.Length; i++)
        {
            composeSprite[i].sprite = overSprite;
        }
        //初始选中的是第一个格子
        BlueSelect.transform.SetParent(gradeRect[0]);
        BlueSelect.transform.localPosition = Vector3.zero;
        ComposeIMG.sprite = CannotComposeIMG;
        // Money labels are refreshed on every open because the saved totals may have changed while
        // the panel was closed.
        UpdatePlayerMoney();
        //隐藏合成确认面板
        RemindIMG.SetActive(false);
    }
    //查询当前等级卡牌的数量
    public void FindNowGradeCard(CardGrade cardgrade)
    {
        nowCardGrad = cardgrade;
        int count = cardNowEffect.Count;
        for (int i = 0; i < cardsController.CardsArray.Count; i++)
        {
            if (cardsController.CardsArray[i].CardGrade == cardgrade)
            {
                // Linear search for an existing group with this effect; -1 means a new group is
                // added.
                int index = -1;
                for (int j = 0; j < cardNowEffect.Count; j++)
                {
                    if (cardNowEffect[j] == cardsController.CardsArray[i].CardEffect)
                    {
                        index = j;
                        break;
                    }
                }
                if (index >= 0)
                {
                    int cardnumber = cardNow[index];
                    cardnumber += 1;
                    cardNow[index] = cardnumber;
                }
                else
                {
                    cardNowEffect.Add(cardsController.CardsArray[i].CardEffect);
                    cardNow.Add(1);
                    cardNowGrade.Add(cardgrade);
                }
            }
        }
    }
    //设置玩家的金币和钻石数量|读取
    public void UpdatePlayerMoney() {
        // The custom format adds thousands separators and still prints 0 for zero: 1234567 shows
        // as "1,234,567".
        GemText.text = PlayerPrefsController.playerGems.ToString("###,###,##0");
        // playerMoney is cast to int before formatting, so any fractional part is cut off.
        CoinText.text = ((int)PlayerPrefsController.playerMoney).ToString("###,###,##0");
    }
    //合成名字的悬浮面板显示
    public void MakeShow() {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        // Returning while the hint is visible keeps a second coroutine from starting, so the hint
        // always hides 1.5 seconds after the first tap.
        if (remindText.activeSelf)
        {
            return;
        }
        remindText.SetActive(true);
        StartCoroutine(waitShow());
    }
    //显示等待
    private IEnumerator waitShow() {
        yield return new WaitForSeconds(1.5f);
        remindText.SetActive(false);
    }
    //玩家选择卡牌
    public void selectCardGrade(int index)
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        switch (index)
        {
            case 0:
                nowCardGrad = CardGrade.Iron;
                break;
            case 1:
                nowCardGrad = CardGrade.Tin;
                break;
            case 2:
                nowCardGrad = CardGrade.Bronze;
                break;
            case 3:
                nowCardGrad = CardGrade.Silver;
                break;
            case 4:
                nowCardGrad = CardGrade.Gold;
                break;
        }
        CardGradeIndex = index;
        UpdatePanel();
    }

    //清理面板上的卡牌数据
    public void ClearCard()
    {
        if (cardsController!=null)
        {
            // Called before the list is rebuilt so that CardsArray, which FindNowGradeCard reads,
            // is refreshed first.
            cardsController.UpdateCards();
        }
        if (cardArray.Count > 0)
        {
            for (int i = 0; i < cardArray.Count; i++)
            {
                // Destroys the instantiated list items; cardScripts holds components on those same
                // objects and is cleared with them.
                Destroy(cardArray[i].gameObject);
            }
            cardArray.Clear();
            cardScripts.Clear();
        }
        cardNowEffect.Clear();
        cardNow.Clear();
        cardNowGrade.Clear();
    }
    //更新合成面板|主要更新当前查询的选项
    public void UpdatePanel()
    {
        // An empty buttonGrade array skips the entire rebuild, including the slot returns.
        if (buttonGrade.Length>0)
        {
            for (int i = 0; i < buttonGrade.Length; i++)
            {
                // All tabs are enabled, then the selected one is disabled, so the active grade
                // cannot be picked again.
                buttonGrade[i].interactable = true;
            }
            BlueSelect.transform.SetParent(gradeRect[CardGradeIndex]);
            BlueSelect.transform.localPosition = Vector3.zero;
            buttonGrade[CardGradeIndex].interactable = false;
            // The list is rebuilt at full counts, so cards placed in the slots go back first.
            for (int i = 0; i < AddIsHaveCard.Length; i++) ReturnCard(i);
            ClearCard();
            FindNowGradeCard(nowCardGrad);
            ShowCard();
        }
    }
    //展示卡片
    public void ShowCard()
    {
        for (int i = 0; i < cardNowEffect.Count; i++)
        {
            // Each group loads the prefab for its effect and grade from Resources, so the grouped
            // lists must be filled before this runs.
            GameObject cardObj = Instantiate(Resources.Load(cardsController.GetCardPath(cardNowEffect[i], cardNowGrade[i]))) as GameObject;
            cardObj.GetComponent<RectTransform>().SetParent(Cardcontent);
            CardUI cardUI = cardObj.GetComponent<CardUI>();
            bool useButton = true;
            // Passes i as the item's index into the parallel lists, together with the owned count
            // that the item shows and changes.
            cardUI.Initialize(uIInventoryMenu, i, cardNowEffect[i], cardNowGrade[i], cardNow[i], useButton, Cardcontent, 0.8f, transformMin, transformMax);//生成Over卡牌UI
            cardArray.Add(cardObj);
            cardScripts.Add(cardUI);
        }
        if (cardNowEffect.Count>0)
        {
            IShaveCardText.SetActive(false);
        }
        else
        {
            IShaveCardText.SetActive(true);          
        }
    }
    //关闭合成面板
    public void ClosePanel()
    {
        // Returns slots 0 to 2 before hiding, so the counts of any placed cards go back to their
        // list items. This assumes three slots.
        for (int i = 0; i < 3; i++)
        {
            ReturnCard(i);
        }
        gameObject.SetActive(false);
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        // Closing the fusion panel shows the inventory window again.
        uIInventoryMenu.windowPanel.SetActive(true);
    }
    //给合成面板设置图片
    public void SetSpriteInAdd(CardUI cardui, Sprite needAddSprite, CardGrade cardGrade, CardEffect cardEffect) 
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        for (int i = 0; i < composeSprite.Length; i++)
        {
            //查询哪一个位置没有卡牌
            if (AddIsHaveCard[i]==false)
            {
                composeSprite[i].sprite = needAddSprite;
                composeCardEffect[i] = cardEffect;
                composeCardGrade[i] = cardGrade;
                AddIsHaveCard[i] = true;
                composeCardUi[i] = cardui;
                // A count above 1 is decremented. A count of exactly 1 drops to 0 and the item is
                // hidden. A count already at 0 is left unchanged, yet the slot is still filled.
                if (composeCardUi[i].nowhaveCard>1)
                {
                    composeCardUi[i].nowhaveCard -= 1;
                    composeCardUi[i].textCounter.text = composeCardUi[i].nowhaveCard.ToString("###,##0");
                }
                else if (composeCardUi[i].nowhaveCard == 1)
                {
                    composeCardUi[i].nowhaveCard -= 1;
                    composeCardUi[i].textCounter.text = composeCardUi[i].nowhaveCard.ToString("###,##0");
                    composeCardUi[i].gameObject.SetActive(false);                   
                }
                break;
            }
        }
        // Fusion is allowed only when at least three slots are filled; grade and effect are
        // checked later, in ComposeCard.
        int filledSlotCount = 0;
        for (int i = 0; i < AddIsHaveCard.Length; i++)
        {
            if (AddIsHaveCard[i])
            {
                filledSlotCount++;
            }
        }
        if (filledSlotCount>=3)
        {
            CanCompose = true;
            ComposeIMG.sprite = CanComposeIMG;
        }
        else
        {
            CanCompose = false;
            ComposeIMG.sprite = CannotComposeIMG;
        }
        
    }
    //玩家合成卡牌
    public void ComposeCard()
    {
        if (CanCompose)
        {
            // All three slots must share both grade and effect. For example, Iron MeleeDamage
            // three times opens the price box, while two Iron and one Tin show the mismatch
            // warning instead.
            if (composeCardGrade[1] == composeCardGrade[2] && composeCardGrade[1] == composeCardGrade[0]
            && composeCardEffect[1] == composeCardEffect[0] && composeCardEffect[1] == composeCardEffect[2])
            {
                IntRemindImg(composeCardGrade[0]);
            }
            else
            {
                RemindPanel.SetActive(true);
            }
        }
    }
    //合成成功播发动画后合成卡牌
    public void ComposeCardIn()
    {
        // The upgrade runs before the slots are reset. Slots are cleared without calling
        // ReturnCard, so the three cards stay consumed. composeCardUi keeps its references, but
        // AddIsHaveCard being false keeps ReturnCard from crediting them.
        CardUplevel(composeCardGrade[0],composeCardEffect[0]);
        for (int i = 0; i < composeSprite.Length; i++)
        {
            composeSprite[i].sprite = overSprite;
            AddIsHaveCard[i] = false;
        }
        CanCompose = false;
        ComposeIMG.sprite = CannotComposeIMG;
    }
    //判断钱是否能够支持合成
    public void ComposeCardCost() {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        //设置播放视频后不回调此方法
        if (UIVideoGift.Instance != null)
        {
            // The handler is removed before payment so that it is never added twice. It is added
            // back only when funds are short, which lets a rewarded video refresh the labels.
            // After a successful payment it stays removed until OnEnable runs again.
            UIVideoGift.Instance.backCall -= UpdatePlayerMoney;
        }        
        if (composeCostID == 0)//金币合成判定
        {
            // Coin path: for example, an Iron fusion costs 500, so 600 coins leave 100.
            if (PlayerPrefsController.playerMoney >= composeCost)
            {
                PlayerPrefsController.playerMoney -= composeCost;
                ComposeCardIn();
                UpdatePlayerMoney();
                CloseComposeRemindPanel();
            }
            else
            {
                // Lack of funds raises a notice and leaves the slots and the confirm box as they
                // were.
                NotificationManager.RaiseItemLack(Items.Coin, composeCost, "");          
                if (UIVideoGift.Instance != null) UIVideoGift.Instance.backCall += UpdatePlayerMoney;
            }
        }
        else if (composeCostID == 1)//宝石合成判定
        {
            if (PlayerPrefsController.playerGems >= composeCost)
            {
                PlayerPrefsController.playerGems -= composeCost;
                ComposeCardIn();
                UpdatePlayerMoney();
                CloseComposeRemindPanel();
            }
            else
            {
                NotificationManager.RaiseItemLack(Items.Gem, composeCost, "");
                if (UIVideoGift.Instance != null) UIVideoGift.Instance.backCall += UpdatePlayerMoney;
            }
        }
    }
    //合成面板判断卡牌等级
    public void IntRemindImg(CardGrade grade)
    {       
        RemindIMG.SetActive(true);
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        int cost = 0;
        int costid = 0;
        switch (grade)//根据面板卡牌等级判定需要花费的钱
        {
            case CardGrade.Iron:
                cost = 500;
                costid = 0;
                break;
            case CardGrade.Tin:
                cost = 1500;
                costid = 0;
                break;
            case CardGrade.Bronze:
                cost = 10;
                costid = 1;
                break;
            case CardGrade.Silver:
                cost = 50;
                costid = 1;
                break;
        }
        // The stored cost and currency are what ComposeCardCost charges, so this box must be shown
        // before payment.
        CostText.text = cost.ToString();
        composeCost = cost;
        composeCostID = costid;
        if (costid == 0)
        {
            CoinIMG.SetActive(true);
            GemIMG.SetActive(false);
        }
        else
        {
            CoinIMG.SetActive(false);
            GemIMG.SetActive(true);
        }
    }
    //关闭合成确认面板
    public void CloseComposeRemindPanel() {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        RemindIMG.SetActive(false);
    }
    //关闭卡片不同时候的警告面板提示
    public void CloseRemainPanel()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        RemindPanel.SetActive(false);
    }
    //放回已经添加到合成里的卡牌
    public void ReturnCard(int cardindex)
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        // Only a slot that holds a card gives it back, once; a composed card is not returned.
        bool hadCard = AddIsHaveCard[cardindex];
        AddIsHaveCard[cardindex] = false;
        composeSprite[cardindex].sprite = overSprite;
        ComposeIMG.sprite = CannotComposeIMG;
        CanCompose = false;
        if (hadCard && composeCardUi[cardindex] != null)
        {
            // An item whose count is above 0 was still visible and only needs its count raised. At
            // 0 it was hidden by SetSpriteInAdd and is shown again.
            if (composeCardUi[cardindex].nowhaveCard>0)
            {
                composeCardUi[cardindex].nowhaveCard += 1;
                composeCardUi[cardindex].textCounter.text = composeCardUi[cardindex].nowhaveCard.ToString("###,##0");
            }
            else
            {
                composeCardUi[cardindex].nowhaveCard += 1;
                composeCardUi[cardindex].textCounter.text = composeCardUi[cardindex].nowhaveCard.ToString("###,##0");
                composeCardUi[cardindex].gameObject.SetActive(true);
            }
            // Clearing the reference keeps the same slot from crediting its card twice.
            composeCardUi[cardindex] = null;
        }        
    }
    //调用合成卡牌动画界面
    public void CardUplevel(CardGrade cardGradeup,CardEffect CardEffectup)
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        // Opens the fusion animation canvas with the source grade and effect; the saved data is
        // changed right after, without waiting for the animation.
        GameObject cardMix = UIManager.Instance.OpenCanvas(CanvasName.CardsMix, true, false);
        CardsMixAnimation cardsmix = cardMix.GetComponent<CardsMixAnimation>();
        cardsmix.Initialize(uIInventoryMenu, CardEffectup, cardGradeup);
        ReplaceCardsFused(CardEffectup,cardGradeup);
    }
    //替换合并的卡牌
    void ReplaceCardsFused(CardEffect cardEffect, CardGrade cardGrade)
    {
        CardGrade fused_CardGrade = new CardGrade();
        // Tin is mapped straight to Bronze; every other grade moves to the next enum value.
        if (cardGrade != CardGrade.Tin)
            fused_CardGrade = cardGrade + 1;
        else
            fused_CardGrade = CardGrade.Bronze;

        // Each pass removes the first matching entry from both parallel saved lists; if fewer than
        // three match, only those found are removed.
        for (int h = 0, nCardsUsed = 3; h < nCardsUsed; h++)
        {
            for (int i = 0; i < PlayerPrefsController.cardEffectArray.Count; i++)
            {
                if (PlayerPrefsController.cardEffectArray[i] == cardEffect && PlayerPrefsController.cardGradeArray[i] == cardGrade)
                {
                    PlayerPrefsController.cardEffectArray.RemoveAt(i);
                    PlayerPrefsController.cardGradeArray.RemoveAt(i);
                    break;
                }
            }
        }
        PlayerPrefsController.cardEffectArray.Add(cardEffect);
        PlayerPrefsController.cardGradeArray.Add(fused_CardGrade);
        // Persists the changed lists so that CardsArray shows the new card on the next
        // UpdateCards.
        PlayerPrefsController.SaveCards();
    }
}
