/*
 * Loads the store gem packs and gift packages from two XML text assets, serves them by id or type,
 * and grants their contents to the saved player data. Awake publishes the component through the
 * static Instance, and Start parses the assets, so both lists stay empty until Start has run.
 * Rewards are granted through GetPackageReward, for a gift's parsed items, or through GetRewards,
 * for ready-made reward records. Both update PlayerPrefsController values, draw cards from the
 * CardsController taken from StationInjector, and then pass the reward list to RewardManager for
 * display. OpenGift picks the canvas that presents each gift type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The numeric values match the id attribute of the gift entries, and GetGiftDataByType relies on
/// this.
/// </summary>
public enum GiftType
{
	Month = 0,//月卡
	General = 1,//通用
    New = 2,
    Gem = 3,//宝石术
	Advance = 4,//高级
}

public class IAPManager : MonoBehaviour {
    public static IAPManager Instance;

	public TextAsset Asset_StoreGems = null;
	public TextAsset Asset_GiftDatas = null;
	private List<StoreGem> lstStoreGems = new List<StoreGem>();
	private List<GiftData> lstGiftDatas = new List<GiftData>();

   
    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
		readXml();
	}
	private void readXml()
	{
		XMLParser xmlParse = new XMLParser();
		// Each StoreGem node under the StoreGems root becomes one entry, kept in file order. Gift
		// packages are read the same way below.
		XMLNodeList nodeList = xmlParse.Parse(Asset_StoreGems.text).GetNodeList("StoreGems>0>StoreGem");
		for( int i = 0 ; i < nodeList.Count; i++)
		{
			StoreGem storeGem = StoreGem.LoadStoreGem(nodeList[i] as XMLNode);
			lstStoreGems.Add(storeGem);
		}

		nodeList = xmlParse.Parse(Asset_GiftDatas.text).GetNodeList("GiftDatas>0>GiftData");
		for( int i = 0 ; i < nodeList.Count; i++)
		{
			GiftData giftData = GiftData.LoadGiftData(nodeList[i] as XMLNode);
			lstGiftDatas.Add(giftData);
		}
	}

	public List<StoreGem> GetStoreGems()
	{
		return lstStoreGems;
	}

	public StoreGem GetStoreGemById(int id)
	{
		// Returns null when no pack has this id.
		return lstStoreGems.Find( (v) => { return v.id == id; } );
	}

	/// <summary>
	/// One reward entry of a gift, parsed from text of the form key,count,icon.
	/// </summary>
	public class Item
	{
		public int count = 0;
		public string key = "";
		public string icon = "";
		/// <summary>
		/// Missing trailing fields keep their defaults, so "Coin,500" gives key Coin, count 500 and
		/// an empty icon. A count that is not an integer makes Convert.ToInt32 throw.
		/// </summary>
		public Item(string str)
		{
			string[] parts = str.Split(new Char[] { ',' });
            if (parts != null)
            {
                if (parts.Length > 0)
                {
                    key = parts[0];
                }

                if (parts.Length > 1)
                {
                    count = Convert.ToInt32(parts[1]);
                }

                if (parts.Length > 2)
                {
                    icon = parts[2];
                }
            }
		}

		/// <summary>
		/// Entries are separated by '|', so "Gem,100|Coin,500" gives two items. A null string gives
		/// an empty list, but an empty string still gives one item with an empty key and a count of
		/// 0.
		/// </summary>
		public static List<Item> LoadList(string str)
		{
			List<Item> items = new List<Item>();
            if (str != null)
            {
				foreach( string entry in str.Split(new Char[] { '|' }))
                {
                    items.Add(new Item(entry));
                }
            }
             
			return items;
		}
	}

	public List<GiftData> GetGiftDatas()
	{
		return lstGiftDatas;
	}

	public GiftData GetGiftDataByType(GiftType type)
	{
		// Matches on the gift's numeric id, so GiftType.Advance finds the gift whose id is 4.
		// Returns null when none matches.
		return lstGiftDatas.Find( (v) => { return v.id == (int)type; } );
	}

	/// <summary>
	/// index is a position in the gift list, not a gift id. An index past the end grants nothing
	/// and shows no reward. Keys outside the handled set are skipped and left out of the shown
	/// rewards.
	/// </summary>
	public void GetPackageReward(int index)
	{
		List<RewardData> rewardDatas = new List<RewardData>();
		if(index < lstGiftDatas.Count)
		{
			for(int i = 0; i < lstGiftDatas[index].items.Count; i++)
			{
				IAPManager.Item item = lstGiftDatas[index].items[i];
				switch(item.key)
				{
					case "Gem":
						PlayerPrefsController.playerGems += item.count;
						RewardData rewardGem = new RewardData ();
						rewardGem.item = Items.Gem;
						rewardGem.number = item.count;
						rewardDatas.Add (rewardGem);

						break;
					case "Coin":
						PlayerPrefsController.playerMoney += item.count;
						RewardData rewardMoney = new RewardData ();
						rewardMoney.item = Items.Coin;
						rewardMoney.number = item.count;
						rewardDatas.Add (rewardMoney);
						break;
					case "CopperCard":
						RewardData rewardCopperCard = new RewardData ();
						rewardCopperCard.item = Items.BronzeCard;
						rewardCopperCard.number = item.count;
						rewardDatas.Add (rewardCopperCard);
                            // Draws one bronze card per unit of count and appends its grade and
                            // effect to the two parallel saved card lists, saving after each draw.
                            // The gold and silver cases do the same with their own grade.
                            CardsController cardsController = StationInjector.the.InjectInstance<CardsController>();
                        for (int j = 0; j < item.count; j++)
                        {
                            CardBase cardBase = cardsController.DrawCard(ChestGrade.Bronze);
						    //卡牌属性保存
						    PlayerPrefsController.cardGradeArray.Add(cardBase.CardGrade);
						    PlayerPrefsController.cardEffectArray.Add(cardBase.CardEffect);
						    PlayerPrefsController.SaveCards();
                        }
						break;
					case "GoldCard":
						RewardData rewardGoldCard = new RewardData ();
						rewardGoldCard.item = Items.GoldCard;
						rewardGoldCard.number = item.count;
						rewardDatas.Add (rewardGoldCard);
						CardsController cardsControllerGold = StationInjector.the.InjectInstance<CardsController>();
						for (int j = 0; j < item.count; j++)
						{
							CardBase cardBase = cardsControllerGold.DrawCard(ChestGrade.Gold);
							//卡牌属性保存
							PlayerPrefsController.cardGradeArray.Add(cardBase.CardGrade);
							PlayerPrefsController.cardEffectArray.Add(cardBase.CardEffect);
							PlayerPrefsController.SaveCards();
						}
						break;
					case "SilverCard":
						RewardData rewardSliverCard = new RewardData ();
						rewardSliverCard.item = Items.SilverCard;
						rewardSliverCard.number = item.count;
						rewardDatas.Add (rewardSliverCard);
						CardsController cardsControllerSilver = StationInjector.the.InjectInstance<CardsController>();
						for (int j = 0; j < item.count; j++)
						{
							CardBase cardBase = cardsControllerSilver.DrawCard(ChestGrade.Silver);
							//卡牌属性保存
							PlayerPrefsController.cardGradeArray.Add(cardBase.CardGrade);
							PlayerPrefsController.cardEffectArray.Add(cardBase.CardEffect);
							PlayerPrefsController.SaveCards();
						}
						break;
					// For a hero entry, count holds the hero slot index, not an amount. The hero
					// is raised to level 1 only while still locked, so a hero that is already
					// owned keeps its level.
					case "Hero":
						RewardData rewardHero = new RewardData ();
						rewardHero.item = Items.Hero;
						rewardHero.number = item.count;
						rewardDatas.Add (rewardHero);
						if(PlayerPrefsController.heroeLvl[item.count] < 1)
						{
							PlayerPrefsController.heroeLvl[item.count] = 1;
							PlayerPrefsController.SaveJustCharacters();
						}
						
						break;
					default:
						break;
				}
			}

			// Runs once, after all items have been applied, and lists every granted entry.
			RewardManager.instance.CreateReward(rewardDatas);
		}
	}
    
	/// <summary>
	/// Applies each reward record and then shows the same list through RewardManager. number is an
	/// amount for gems, coins and cards, a slot index for heroes and mercenaries, and a level for
	/// Level.
	/// </summary>
	public void GetRewards(List<RewardData> datas)
	{
		for(int i = 0; i < datas.Count; i++)
		{
			Items reward = datas[i].item;
			switch (reward) {
			case Items.Gem:
				PlayerPrefsController.playerGems += datas[i].number;
				break;
			case Items.Coin:
				PlayerPrefsController.playerMoney += datas[i].number;
				break;
			case Items.BronzeCard:
				CardsController cardsController = StationInjector.the.InjectInstance<CardsController>();
				for (int j = 0; j < datas[i].number; j++) 
				{
					CardBase cardBase = cardsController.DrawCard(ChestGrade.Bronze);
					PlayerPrefsController.cardGradeArray.Add (cardBase.CardGrade);
					PlayerPrefsController.cardEffectArray.Add (cardBase.CardEffect);
					PlayerPrefsController.SaveCards ();
				}
				break;
			case Items.GoldCard:
				CardsController cardsControllerGold = StationInjector.the.InjectInstance<CardsController>();
				for (int j = 0; j < datas[i].number; j++) 
				{
					CardBase cardBase = cardsControllerGold.DrawCard(ChestGrade.Gold);
					PlayerPrefsController.cardGradeArray.Add (cardBase.CardGrade);
					PlayerPrefsController.cardEffectArray.Add (cardBase.CardEffect);
					PlayerPrefsController.SaveCards ();
				}
				break;
			case Items.SilverCard:
				CardsController cardsControllerSilver = StationInjector.the.InjectInstance<CardsController>();
				for (int j = 0; j < datas[i].number; j++) 
				{
					CardBase cardBase = cardsControllerSilver.DrawCard(ChestGrade.Silver);
					PlayerPrefsController.cardGradeArray.Add (cardBase.CardGrade);
					PlayerPrefsController.cardEffectArray.Add (cardBase.CardEffect);
					PlayerPrefsController.SaveCards ();
				}
				break;
			case Items.UpdateTheWard:
				CardsController cardsControllerIconupdate = StationInjector.the.InjectInstance<CardsController>();
				for (int j = 0; j < datas[i].number; j++) 
				{
					// Cards for this reward come from UpdateTheAward instead of a draw by chest
					// grade.
					CardBase cardBase = cardsControllerIconupdate.UpdateTheAward ();
					PlayerPrefsController.cardGradeArray.Add (cardBase.CardGrade);
					PlayerPrefsController.cardEffectArray.Add (cardBase.CardEffect);
					PlayerPrefsController.SaveCards ();
				}
				break;
			case Items.Hero:
				if (PlayerPrefsController.heroeLvl [datas [i].number] < 1) {
					PlayerPrefsController.heroeLvl [datas [i].number] = 1;
					PlayerPrefsController.SaveJustCharacters ();
				}
				break;
			case Items.Mercenary:
				// Unlocks the mercenary only if it is not yet unlocked, and then saves just the
				// character data.
				if (!PlayerPrefsController.UnitsTechMercenary [datas [i].number]) {
					PlayerPrefsController.UnitsTechMercenary[datas[i].number] = true;
					PlayerPrefsController.SaveJustCharacters ();
				}
				break;
			case Items.Level:
				PlayerPrefsController.SaveLevelUp (datas [i].number);
				break;
			default:
				break;
			
			}
		}
        RewardManager.instance.CreateReward(datas); 

	}
    /// <summary>
    /// Opens the canvas that matches the gift type and sets it up with that type. Any other value
    /// opens nothing. The Month gift ignores isworld and always passes true.
    /// </summary>
    public void OpenGift(GiftType type,bool isworld = false)
    {
		if(type == GiftType.Month)
		{
	        UIMonthGift uiGift = UIManager.Instance.OpenCanvas(CanvasName.CanvasMonthGift,true,true).GetComponent<UIMonthGift>();
	        uiGift.SetUp(type);
		}
		else if(type == GiftType.General)
		{
			UIGeneralGift uiGift = UIManager.Instance.OpenCanvas(CanvasName.CanvasGeneralGift,true,isworld).GetComponent<UIGeneralGift>();
			uiGift.SetUp(type);
		}
        else if (type == GiftType.New)
        {
            UINewGift uiGift = UIManager.Instance.OpenCanvas(CanvasName.CanvasNewGift, true, isworld).GetComponent<UINewGift>();
            uiGift.SetUp(type);
        }
        else if (type == GiftType.Gem)
        {
            UIGemGift uiGift = UIManager.Instance.OpenCanvas(CanvasName.CanvasGemGift, true, isworld).GetComponent<UIGemGift>();
            uiGift.SetUp(type);
        }
		else if (type == GiftType.Advance)
		{
			UIAdvanceGift uiGift = UIManager.Instance.OpenCanvas(CanvasName.CanvasAdvanceGift, true, isworld).GetComponent<UIAdvanceGift>();
			uiGift.SetUp(type);
		}
    }
}
