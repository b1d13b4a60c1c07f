// Stand-in for the Soomla store SDK: the catalogue types, the local virtual economy (balances
// kept in PlayerPrefs) and billing. There is no billing service here: a purchase for money always
// answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}

	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

		public string ProductId;
		public Consumable consumable;
		public double Price;
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode = "USD";

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			this.consumable = consumable;
			Price = price;
			MarketPriceAndCurrency = price.ToString("0.00", CultureInfo.InvariantCulture) + " " + MarketCurrencyCode;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>Bought once, kept for good.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	/// <summary>OnMarketPurchase is raised by no billing here; only a test raises it, to play a paid purchase.</summary>
	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	public static class SoomlaStore
	{
		static IStoreAssets catalogue;

		/// <summary>Takes the catalogue, then reports the goods sold for money with the catalogue's price.</summary>
		public static void Initialize(IStoreAssets assets)
		{
			catalogue = assets;
			var items = new List<MarketItem>();
			foreach (VirtualGood good in assets.GetGoods())
				if (good.PurchaseType is PurchaseWithMarket market) items.Add(market.MarketItem);
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		/// <summary>Nothing was ever paid, so there is nothing to restore.</summary>
		public static void RestoreTransactions() { StoreEvents.OnRestoreTransactionsFinished(true); }

		internal static PurchasableVirtualItem Find(string itemId)
		{
			// Only goods are searched here, so a currency or currency pack id is not found, though
			// the SDK finds any catalogue item. An unknown id throws ArgumentException here, where
			// the SDK throws VirtualItemNotFoundException.
			foreach (VirtualGood good in catalogue.GetGoods())
				if (good.ItemId == itemId) return good;
			throw new ArgumentException("no item " + itemId);
		}
	}

	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("soomla_balance_" + itemId, 0); }

		public static void GiveItem(string itemId, int amount)
		{
			PlayerPrefs.SetInt("soomla_balance_" + itemId, GetItemBalance(itemId) + amount);
			PlayerPrefs.Save();
		}

		/// <summary>A price in a virtual currency that the balance covers.</summary>
		public static bool CanAfford(string itemId)
		{
			var price = SoomlaStore.Find(itemId).PurchaseType as PurchaseWithVirtualItem;
			return price != null && GetItemBalance(price.TargetItemId) >= price.Amount;
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.Find(itemId);
			if (item.PurchaseType is PurchaseWithMarket)
			{
				Host.Print("store unpaid " + itemId);
				return;
			}
			var price = (PurchaseWithVirtualItem)item.PurchaseType;
			// A balance that is too low returns here with nothing bought and no error. The SDK
			// throws InsufficientFundsException in that case.
			if ((item is LifetimeVG && GetItemBalance(itemId) > 0) || !CanAfford(itemId)) return;
			GiveItem(price.TargetItemId, -price.Amount);
			GiveItem(itemId, 1);
		}
	}
}
