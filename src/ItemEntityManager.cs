/*
 * Builds a lookup of item definitions, keyed by numeric itemId, from an XML text asset when the
 * scene starts. Lookups go through the static Instance set in Awake.
 */
using System.Collections.Generic;

using UnityEngine;
public class ItemEntityManager : MonoBehaviour 
{
    public static ItemEntityManager Instance;
    public TextAsset Asset_Items = null;
    private Dictionary<int, ItemEntity> itemsPool = new Dictionary<int, ItemEntity>();
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        readItemsXml();
    }

    private void readItemsXml()
    {
        // Clearing first means a repeated load replaces the pool instead of failing on keys that
        // are already present.
        itemsPool.Clear();

        XMLParser xmlParse = new XMLParser();
		XMLNodeList nodeList = xmlParse.Parse(Asset_Items.text).GetNodeList("Items>0>Item");
		for(int i = 0 ; i < nodeList.Count; i++)
		{
			XMLNode itemNode = nodeList[i] as XMLNode;
			ItemEntity entity = new ItemEntity();
			entity.itemId = System.Convert.ToInt32(itemNode.GetValue("itemId>0>_text"));
			entity.name = itemNode.GetValue("name>0>_text");
			entity.id = itemNode.GetValue("id>0>_text");
            // Coin, Gem, the card ids and Level must match exactly. Any id containing Hero or
            // Mercenary matches, so "Hero_3" becomes Hero. An id containing both becomes Hero
            // because that test comes first, and an id that matches nothing leaves type unset.
            if (entity.id == "Coin")
                entity.type = Items.Coin;
            else if (entity.id == "Gem")
                entity.type = Items.Gem;
            else if (entity.id.Contains("Hero"))
                entity.type = Items.Hero;
            else if (entity.id.Contains("Mercenary"))
                entity.type = Items.Mercenary;
            else if (entity.id == "Card_Blue")
                entity.type = Items.BronzeCard;
            else if (entity.id == "Card_Violet")
                entity.type = Items.SilverCard;
            else if (entity.id == "Card_Gold")
                entity.type = Items.GoldCard;
            else if (entity.id == "Level")
                entity.type = Items.Level;
			// A repeated itemId makes Add throw, which stops the remaining items from loading.
			itemsPool.Add(entity.itemId,entity);
		}
    }
    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public ItemEntity GetItemEntity(int itemId)
    {
        if(itemsPool.ContainsKey(itemId))
        {
            return itemsPool[itemId];
        }
        return null;
    }
}
public class ItemsManager : MonoBehaviour 
{

}
