/*
 * Serves store listings from the table manager. readItemsByType returns a category's item indexes,
 * minus the buy-once items already recorded in the user's payment log. readStoreItemByItemIdx
 * turns one table row into a StoreGoods, but only after checking that the row exists and that the
 * player's level allows the purchase.
 */
using System.Collections.Generic;
using System.Linq;

public class VirtualStoresDAO
{
	/// <summary>
	/// Store row plus payment fields; readStoreItemByItemIdx fills only the row fields, so region,
	/// store, payment_id, receipt and signature stay null.
	/// </summary>
	public class StoreGoods
	{
		public long idx;
		public string item_type;
		public string package_type;
		public long package_idx;
		public long item_count;
		public long bonus_count;
		public long store_price;
		public long vip_exp;
		public long limit_level;
		public long max_buy_count;
		public long remove_ads;
		public long only_once;

		// payment infos
		public string region;
		public string store;
		public string payment_id;
		public string receipt;
		public string signature;
	}
	
	public List<long> readItemsByType(int uidx, string itemType)
	{
		var stores = SingletonMonoBehaviour<TableManager>.Instance.GetStores(itemType);
		var result = stores.Select(store => store.Idx).ToList();
		
		// 한번만 구매 가능합니다 아이템
		var collection = VirtualLogUserPaymentDB.get();
		// A null buy-once list leaves the full category listing unfiltered.
		if (null != collection.buyOnlyOnces)
		{
			foreach (var buyOnlyOnceItemIdx in collection.buyOnlyOnces)
			{
				// 이미 구매한 항목이 result 의 항목이라면, result에서 항목을 제거한다.
				if (result.Exists(x => x.Equals(buyOnlyOnceItemIdx)))
				{
					// List.Remove deletes one matching occurrence for each buy-once entry.
					result.Remove(buyOnlyOnceItemIdx);
				}
			}
		}
		
		return result;
	}

	public StoreGoods readStoreItemByItemIdx(int uidx, long itemIdx, int gameLevel, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		TBStore store = SingletonMonoBehaviour<TableManager>.Instance.GetStore(itemIdx);
		if (null == store)
		{
			error = eServerError.ERR_NOT_EXIST_ITEM_IN_STORE;
			return null;
		}

		// Equal levels pass: a row with LimitLevel 10 is sold to a level-10 player and refused at
		// level 9.
		if (store.LimitLevel > gameLevel)
		{
			error = eServerError.ERR_CAN_NOT_BUY_BY_LIMIT_LEVEL;
			return null;
		}
		
		// vip_exp is set to 0 here rather than taken from the table row.
		return new StoreGoods()
		{
			idx = store.Idx
			, item_type = store.ItemType
			, package_type = store.PackageType
			, package_idx = store.PackageIdx
			, item_count = store.ItemCount
			, bonus_count = store.Bonus
			, store_price = store.StorePrice
			, vip_exp = 0
			, limit_level = store.LimitLevel
			, max_buy_count = store.MaxBuyCount
			, remove_ads = store.RemoveAds
			, only_once = store.OnlyOnce
		};
	}
}
