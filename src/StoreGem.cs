/*
 * Turns XML nodes into store gem packs and gift packages by reading their attributes. IAPManager
 * calls the matching loader for each node it parses.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class StoreGem {
	public int id = 0;
	public int count = 0;
	public float price = 0;
	public int payId = 0;

	/// <summary>
	/// Price is parsed with the invariant culture, so "0.99" reads the same on any device.
	/// </summary>
	public static StoreGem LoadStoreGem(XMLNode node)
	{
		StoreGem storeGem = new StoreGem();

		// Attribute text that is not a number makes Convert throw.
		storeGem.id = Convert.ToInt32( node.GetValue( "@id" ) );
		storeGem.count = Convert.ToInt32( node.GetValue( "@count" ) );
		storeGem.price = (float)Convert.ToDouble( node.GetValue( "@price" ), System.Globalization.CultureInfo.InvariantCulture );
		storeGem.payId = Convert.ToInt32( node.GetValue( "@payId" ) );


		return storeGem;
	}
}


/// <summary>
/// One purchasable gift package. Its id corresponds to a GiftType value, and items holds its parsed
/// contents.
/// </summary>
public class GiftData
{
	public int id = 0;
	public float priceDollar = 0;
	public float priceRMB = 0;
	public int payId = 0;
	public string name = "";
	public string desc = "";
	public List<IAPManager.Item> items = null;

	public static GiftData LoadGiftData(XMLNode node)
	{
		GiftData giftData = new GiftData();

		giftData.id = Convert.ToInt32( node.GetValue( "@id" ) );
		// Both prices use the invariant culture, like the gem price.
		giftData.priceDollar = (float)Convert.ToDouble( node.GetValue( "@dollarPrice" ), System.Globalization.CultureInfo.InvariantCulture );
		giftData.priceRMB = (float)Convert.ToDouble( node.GetValue( "@RMBPrice" ), System.Globalization.CultureInfo.InvariantCulture );
		giftData.payId = Convert.ToInt32( node.GetValue( "@payId" ) );
		giftData.name = node.GetValue( "@name" );
		giftData.desc = node.GetValue( "@desc" );
		// The items attribute uses the key,count,icon entries separated by '|' that
		// IAPManager.Item.LoadList reads.
		giftData.items = IAPManager.Item.LoadList(node.GetValue( "@items" ));

		return giftData;
	}
}
