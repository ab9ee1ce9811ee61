/*
 * Exercises the item shop, the gold and hook stores paid in cash, real-money buys through
 * PurchaseManager, bag room checks for store packages, and the ad rewards, including the client
 * path through UIAdHelper and AdManager. Ok sends a request and fails the test unless it returns
 * 1000, and Entry picks one row by idx from a named list in a reply. Most tests feed the reply to
 * AppController and check its gold, cash or hooks against the starting 1000, 20 and 10. They also
 * check them against GameWorld.Game's stored values, so client and server must agree.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Zenderex.Network;
using Xunit;

public class ShopTests
{
	static IDictionary Ok(Action<GameObject, GameServer.OnRecvCallBack> request)
	{
		IDictionary reply = GameWorld.Send(request);
		Assert.Equal(1000L, GameWorld.Code(reply));
		return reply;
	}

	static IDictionary Entry(IDictionary reply, string list, long idx)
	{
		// Single throws unless exactly one row has that idx.
		return ((IList)reply[list]).Cast<IDictionary>().Single(e => (long)e["idx"] == idx);
	}

	/// <summary>Shows a rewarded ad through UIAdHelper, as the gold and hook stores do, and runs frames until it calls the store back: the input block is up meanwhile and down after.</summary>
	static void WatchRewardedAd(Action<UIAdHelper, Action> show)
	{
		// AdManager asks AppController whether the net is reachable: made here, so it is kept from starting.
		_ = GameWorld.App;
		SingletonMonoBehaviour<AdManager>.Instance.initialize(false);
		PlayerLoop.RunFrame();
		UIAdHelper helper = new GameObject("ads").AddComponent<UIAdHelper>();
		// The helper is given its own block sprite, whose active state is the input block checked
		// below.
		helper.m_allBlock = new GameObject("block").AddComponent<UISprite>();
		bool done = false;
		show(helper, () => done = true);
		Assert.True(helper.m_allBlock.gameObject.activeSelf);
		// Allows up to 100 frames for the ad to finish and call the store back.
		Assert.True(PlayerLoop.RunUntil(() => done, 100));
		Assert.False(helper.m_allBlock.gameObject.activeSelf);
	}

	static void AssertNextDate(string date, string interval)
	{
		// The seconds from now to the given date must fall between the table interval minus 60 and
		// plus 1. For an interval of 600, that is 540 to 601.
		double seconds = (DateTime.Parse(date) - DateTime.Now).TotalSeconds;
		int expected = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt(interval);
		Assert.InRange(seconds, expected - 60, expected + 1);
	}

	[Fact]
	public void ItemShopSellsATableItemForGold()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Item shop row 1 is a fish_line stack.
		IDictionary line = Entry(Ok((go, cb) => Packet.Shop(0, "", go, cb)), "shop", 1);
		Assert.Equal("fish_line", line["item_type"]);
		IDictionary buy = Ok((go, cb) => Packet.ShopBuy(0, "", (long)line["idx"], go, cb));
		long stored = (long)GameWorld.Game()["gold"];
		AppController app = GameWorld.App;
		app.RecvShopBuy(buy);
		Assert.Equal(1000L - (long)line["price"], app.Gold);
		Assert.Equal(stored, app.Gold);
		// The line stack grows from the default 100 by the row's item_count.
		Assert.Equal(100L + (long)line["item_count"], app.GetEquipItem("fish_line").ItemCount);
	}

	[Fact]
	public void TheGoldStoreSellsGoldForCash()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Gold store row 15 costs cash and pays gold.
		IDictionary gold = Entry(Ok((go, cb) => Packet.StoreGold(0, "", go, cb)), "golds", 15);
		IDictionary bought = Ok((go, cb) => Packet.ShopBuy(0, "", (long)gold["idx"], go, cb));
		IDictionary stored = GameWorld.Game();
		AppController app = GameWorld.App;
		app.RecvCommonCurrency(bought);
		Assert.Equal(1000L + (long)gold["item_count"], app.Gold);
		Assert.Equal(20L - (long)gold["price"], app.Cash);
		Assert.Equal(stored["gold"], app.Gold);
		Assert.Equal(stored["cash"], app.Cash);
	}

	[Fact]
	public void TheHookStoreSellsHooksForCash()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Hook store row 17 costs cash and pays hooks.
		IDictionary hook = Entry(Ok((go, cb) => Packet.ShopHook(0, "", go, cb)), "hooks", 17);
		IDictionary bought = Ok((go, cb) => Packet.ShopBuy(0, "", (long)hook["idx"], go, cb));
		IDictionary stored = GameWorld.Game();
		AppController app = GameWorld.App;
		app.RecvCommonCurrency(bought);
		Assert.Equal(10L + (long)hook["item_count"], app.Hook);
		Assert.Equal(20L - (long)hook["price"], app.Cash);
		Assert.Equal(stored["hook"], app.Hook);
		Assert.Equal(stored["cash"], app.Cash);
	}

	[Fact]
	public void RealMoneyBuysEndUnpaidAndTheServerRefusesAReceiptThatDoesNotVerify()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// goods holds plain longs, and goods[0] is passed as the product index.
		IList goods = (IList)Ok((go, cb) => Packet.StoreCash(0, "", go, cb))["goods"];
		PurchaseManager purchases = SingletonMonoBehaviour<PurchaseManager>.Instance;
		purchases.Init();
		PlayerLoop.RunFrames(3);
		// Twice: the end of an unpaid purchase frees the store for the next one.
		for (int buy = 0; buy < 2; buy++)
		{
			bool? paid = null;
			long reported = -1;
			// The callback does not run inside BuyProduct. Within five frames it reports unpaid
			// with idx 0.
			purchases.BuyProduct((long)goods[0], (success, idx) => { paid = success; reported = idx; });
			Assert.Null(paid);
			Assert.True(PlayerLoop.RunUntil(() => paid != null, 5));
			Assert.False(paid.Value);
			Assert.Equal(0L, reported);
		}
		// AppSettings holds no store key, so the receipt check throws: the server grants nothing and sends no reply.
		IDictionary payment = null;
		// The receipt and signature here are fixed test values. No reply comes within five frames,
		// and cash stays at 20.
		Packet.InappPayment(0, "", "", "g", (long)goods[0], "gem_100", "{\"orderId\":\"1\"}", "c2lnbmF0dXJl", new GameObject("caller"), json => payment = json);
		PlayerLoop.RunFrames(5);
		Assert.Null(payment);
		Assert.Equal(20L, GameWorld.Game()["cash"]);
	}

	[Fact]
	public void ABuyAnsweredAtOnceBeforeTheProductListLeavesTheNextBuyOpen()
	{
		GameWorld.Boot();
		GameWorld.Login();
		PurchaseManager purchases = SingletonMonoBehaviour<PurchaseManager>.Instance;
		purchases.Init();
		bool? early = null, later = null;
		// Buying right after Init, before any frame has run, is answered unpaid inside the call
		// itself.
		purchases.BuyProduct(1, (success, idx) => early = success);
		Assert.False(early);
		PlayerLoop.RunFrames(3);
		// The early answer leaves the store free, so this buy is answered unpaid within five
		// frames.
		purchases.BuyProduct(2, (success, idx) => later = success);
		Assert.True(PlayerLoop.RunUntil(() => later != null, 5));
		Assert.False(later.Value);
	}

	/// <summary>Asks for room for a store package the way UIPurchasePackageController does before a purchase: its item types and indexes.</summary>
	static long FreeSpaceFor(long storeIdx)
	{
		TableManager tables = SingletonMonoBehaviour<TableManager>.Instance;
		CS_EnoughInventoryFreeSpaceItems items = new CS_EnoughInventoryFreeSpaceItems();
		// Sends one entry per package item, with its type and index, and returns the reply code.
		foreach (TBPackageItem packageItem in tables.GetPackageItemList(tables.GetStore(storeIdx).PackageIdx))
		{
			items.items.Add(new CS_EnoughInventoryFreeSpaceItems.Item { itemType = packageItem.ItemType, itemIdx = packageItem.ItemIdx });
		}
		return GameWorld.Code(GameWorld.Send((go, cb) => Packet.EnoughInventoryFreeSpace(0, "", items, go, cb)));
	}

	/// <summary>The event package (TB_STORE 6) holds gold, which takes no slot, and chest keys, which take one unless some are owned.</summary>
	[Fact]
	public void APackageNeedsABagSlotForEachItemNotOwned()
	{
		GameWorld.Boot();
		GameWorld.Login();
		VirtualUserGameDB user = VirtualUserGameDB.get();
		// Setting bag_size to the lobby's item count leaves no free slot, so the package is
		// refused with 2041.
		user.bag_size = (int)(long)GameWorld.Lobby()["user_item_count"];
		Assert.Equal(2041L, FreeSpaceFor(6));
		// One free slot is enough for the package.
		user.bag_size += 1;
		Assert.Equal(1000L, FreeSpaceFor(6));
		// The key from row 13 fills that slot, yet the package still fits because a key is now
		// owned.
		Assert.Equal(1000L, GameWorld.Code(GameWorld.ShopBuy(13)));
		Assert.Equal(user.bag_size, (long)GameWorld.Lobby()["user_item_count"]);
		Assert.Equal(1000L, FreeSpaceFor(6));
	}

	[Fact]
	public void AWatchedAdGivesGoldAndStartsItsInterval()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary store = Ok((go, cb) => Packet.StoreGold(0, "", go, cb));
		AppController app = GameWorld.App;
		WatchRewardedAd((helper, done) => helper.showGoldReward(done));

		// The gold gained lies between the store's min and max ad gold, and the stored gold
		// agrees.
		Assert.InRange(app.Gold - 1000L, (long)store["min_ads_gold"], (long)store["max_ads_gold"]);
		Assert.Equal(GameWorld.Game()["gold"], app.Gold);
		AssertNextDate(app.adsNextGoldDate, "ads_bonus_gold_interval");
	}

	[Fact]
	public void AWatchedHookAdGivesHooksStartsItsIntervalAndLiftsTheInputBlock()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary store = Ok((go, cb) => Packet.ShopHook(0, "", go, cb));
		AppController app = GameWorld.App;
		WatchRewardedAd((helper, done) => helper.showHookReward(done));

		// The hooks gained lie between the store's min and max ad hooks.
		Assert.InRange(app.Hook - 10L, (long)store["min_ads_hook"], (long)store["max_ads_hook"]);
		Assert.Equal(GameWorld.Game()["hook"], app.Hook);
		AssertNextDate(app.adsNextHookDate, "ads_bonus_hook_interval");
	}

	[Fact]
	public void TheFreeGiftGivesTheCurrencyItNames()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary reward = Ok((go, cb) => Packet.AdsFreeGift(0, "", go, cb));
		long count = (long)reward["reward_count"];
		AppController app = GameWorld.App;
		app.RecvCommonCurrency(reward);
		// gained holds the changes in gold, cash and hooks. IndexOf on "gch" maps reward_type g, c
		// or h to index 0, 1 or 2, and the sum check shows that no other currency moved.
		long[] gained = { app.Gold - 1000, app.Cash - 20, app.Hook - 10 };
		Assert.Equal(count, gained["gch".IndexOf((string)reward["reward_type"])]);
		Assert.Equal(count, gained.Sum());
	}

	[Fact]
	public void TheLevelUpAdSendsTheLevelRewardToTheGiftBox()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary reply = Ok((go, cb) => Packet.AdsLevelUp(0, "", go, cb));
		// This reward goes to the gift box, so the currencies only move once the gifts are
		// received.
		Assert.Equal(1L, reply["isGift"]);
		// ViewControllerManager.requestAllGifts then receives every gift
		IDictionary gifts = Ok((go, cb) => Packet.GiftReceiveAll(0, "", go, cb));
		AppController app = GameWorld.App;
		app.RecvGiftReceiveAll(gifts);
		// The level reward takes gold from 1000 to 1500 and hooks from 10 to 15.
		Assert.Equal(1500L, app.Gold);
		Assert.Equal(15L, app.Hook);
	}

	[Fact]
	public void TheRouletteAdPaysTheRowItStopsOn()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary spin = Ok((go, cb) => Packet.AdsRoulette(0, "", false, go, cb));
		// selectRowId names the roulette table row the spin landed on.
		TBRoulette row = SingletonMonoBehaviour<TableManager>.Instance.GetRoulette((long)spin["selectRowId"]);
		Assert.Equal(row.ItemCount, (long)spin["reward_count"]);
		AssertNextDate((string)spin["adsNextRouletteDate"], "ads_bonus_roulette_interval");
		AppController app = GameWorld.App;
		app.RecvCommonCurrency(spin);
		long[] gained = { app.Gold - 1000, app.Cash - 20, app.Hook - 10 };
		// Only the row's own currency rises, and by exactly the row's ItemCount.
		Assert.Equal(row.ItemCount, gained["gch".IndexOf(row.ItemType)]);
	}

	[Fact]
	public void ShopBuyRefusesWhatCannotBePaidOrIsNotSold()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Row 14 is refused for gold with 1000 held, and row 16 for cash with 20 held. Rows 99 and
		// 19 both come back as ERR_ITEM_NOT_EXIST.
		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_GOLD, GameWorld.Code(GameWorld.ShopBuy(14)));
		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_CASH, GameWorld.Code(GameWorld.ShopBuy(16)));
		Assert.Equal((long)eServerError.ERR_ITEM_NOT_EXIST, GameWorld.Code(GameWorld.ShopBuy(99)));
		Assert.Equal((long)eServerError.ERR_ITEM_NOT_EXIST, GameWorld.Code(GameWorld.ShopBuy(19)));
		IDictionary game = GameWorld.Game();
		// No refused buy changed gold or cash.
		Assert.Equal(1000L, game["gold"]);
		Assert.Equal(20L, game["cash"]);
	}

	[Fact]
	public void AdRewardsAskedBeforeTheirIntervalAreRefusedButARouletteRetryIsNot()
	{
		GameWorld.Boot();
		GameWorld.Login();
		Ok((go, cb) => Packet.AdsGoldReward(0, "", go, cb));
		Ok((go, cb) => Packet.AdsHookReward(0, "", go, cb));
		Ok((go, cb) => Packet.AdsRoulette(0, "", false, go, cb));
		long gold = (long)GameWorld.Game()["gold"];
		long early = (long)eServerError.ERR_NOT_YET_WHATCH_ADS_TIME;
		// Each ad reward succeeds once. Asking again at once gets ERR_NOT_YET_WHATCH_ADS_TIME and
		// pays nothing.
		Assert.Equal(early, GameWorld.Code(GameWorld.Send((go, cb) => Packet.AdsGoldReward(0, "", go, cb))));
		Assert.Equal(early, GameWorld.Code(GameWorld.Send((go, cb) => Packet.AdsHookReward(0, "", go, cb))));
		Assert.Equal(early, GameWorld.Code(GameWorld.Send((go, cb) => Packet.AdsRoulette(0, "", false, go, cb))));
		Assert.Equal(gold, GameWorld.Game()["gold"]);
		// The roulette call with its flag set to true is accepted even though the interval is
		// still running.
		Ok((go, cb) => Packet.AdsRoulette(0, "", true, go, cb));
	}
}
