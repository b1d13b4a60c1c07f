/*
 * Describes the Soomla store catalogue as static currency, goods and category objects that the
 * IStoreAssets getters hand out. The coin price and the category point to items by id strings, so
 * those ids must stay equal to the constants below.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store.PrinceBounce
{
	public class PBStoreAssets : IStoreAssets
	{

		public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads_product";
		public const string NO_ADS_COINS_PRODUCT_ID = "no_ads_coins";
		public const string COIN_CURRENCY_ITEM_ID = "currency_coin";


		public int GetVersion() {
			return 1;
		}


		/** Virtual Currencies **/

		public static VirtualCurrency 
		COIN_CURRENCY = new VirtualCurrency(
			"Coins",
			"Collect them ingame",
			PBStoreAssets.COIN_CURRENCY_ITEM_ID
		);


		/** Virtual Goods **/

		public static VirtualGood 
		NO_ADS_LTVG = new LifetimeVG(
			"No Ads",															// name
			"No More Ads!",														// description
			PBStoreAssets.NO_ADS_LIFETIME_PRODUCT_ID,							// product id
			new PurchaseWithMarket(new MarketItem(PBStoreAssets.NO_ADS_LIFETIME_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 3.48))
		);

		/// <summary>
		/// The coin price names the currency by id, so this good only resolves while COIN_CURRENCY
		/// keeps the same item id.
		/// </summary>
		public static VirtualGood 
		NO_ADS_COINS = new LifetimeVG(
			"No Ads",															// name
			"No More Ads!",														// description
			PBStoreAssets.NO_ADS_COINS_PRODUCT_ID,								// product id
			new PurchaseWithVirtualItem(										// purchase type
				PBStoreAssets.COIN_CURRENCY_ITEM_ID,							// Virtual Currency id
				50000															// Virtual Currency amount
			)
		);

		/** Categories **/
		
		public static VirtualCategory 
		GENERAL_CATEGORY = new VirtualCategory (
			"General",
			new List<string> (new string[] {
				PBStoreAssets.NO_ADS_LIFETIME_PRODUCT_ID,
				PBStoreAssets.NO_ADS_COINS_PRODUCT_ID
			})
		);

		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{ 
				COIN_CURRENCY
			};
		}

		/// <summary>
		/// Each call builds a new array around the same static instances.
		/// </summary>
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{ 
				NO_ADS_LTVG, NO_ADS_COINS
			};
		}
		
		/// <summary>
		/// No currency packs are offered, so an empty array is returned rather than null.
		/// </summary>
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{};
		}
		
		/// <summary>
		/// The single category holds both no-ads goods by their ids.
		/// </summary>
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{
				GENERAL_CATEGORY
			};
		}
	}
}
