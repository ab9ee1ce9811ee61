/*
 * Drives the chest, lucky box, gift box, fish book, weekly fish, more-games and coupon requests
 * against the in-process server. It checks the reply fields, the gift box the replies fill and,
 * where a reply feeds the client, AppController or its LuckyBox. Many rewards do not pay at once:
 * the reply carries isGift 1, and the items sit in the Gifts listing until GiftReceive or
 * GiftReceiveAll takes them. Every test boots a new account and logs in first, and
 * CompleteFishBook1 is the shared setup that fishes map 1 until fish book 1 is filled. Refusals
 * are compared against eServerError members cast to long.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenderex.Network;
using Xunit;

public class RewardTests
{
	static IDictionary ChestEnter()
	{
		return GameWorld.Send((go, cb) => Packet.ChestEnter(0, "", go, cb));
	}

	static IDictionary LuckyBox()
	{
		return GameWorld.Send((go, cb) => Packet.LuckyBox(0, "", go, cb));
	}

	static IDictionary Luxury()
	{
		return GameWorld.Send((go, cb) => Packet.ChestLuxury(0, "", go, cb));
	}

	static IList Gifts()
	{
		// Every listing must succeed, so a failed request fails the test here and not later as a
		// wrong count.
		IDictionary reply = GameWorld.Send((go, cb) => Packet.Gifts(0, "", go, cb));
		Assert.Equal(1000L, GameWorld.Code(reply));
		return (IList)reply["gifts"];
	}

	static IDictionary Weekly(long fishIdx)
	{
		// WeeklyFishesReward takes the GameObject before the fish index, unlike most Packet calls
		// here.
		return GameWorld.Send((go, cb) => Packet.WeeklyFishesReward(0, "", go, fishIdx, cb));
	}

	static IDictionary MoreGamesReward(long idx)
	{
		// MoreGamesReward takes the reward idx before the admit code.
		return GameWorld.Send((go, cb) => Packet.MoreGamesReward(0, idx, "", go, cb));
	}

	static IDictionary BookReward(long fishBookIdx, long grade)
	{
		return GameWorld.Send((go, cb) => Packet.FishBookReward(0, "", fishBookIdx, grade, go, cb));
	}

	/// <summary>
	/// The numbers are given as long literals such as 1L and 100L, which is the type the reply's
	/// number fields hold everywhere in these tests.
	/// </summary>
	static void AssertGift(IDictionary gift, object type, object idx, object count)
	{
		Assert.Equal(type, gift["item_type"]);
		Assert.Equal(idx, gift["item_idx"]);
		Assert.Equal(count, gift["item_count"]);
	}

	/// <summary>Buys hooks in the shop, casts on map 1 and sells each catch (materials are kept) until fish 1, 2 and 3 (fish book 1) are caught, then takes the gifts the catches brought (level-ups).</summary>
	static void CompleteFishBook1()
	{
		for (int i = 0; i < 4; i++)
		{
			// Four hook packs from store row 17, the row the hook store test buys with cash.
			Assert.Equal(1000L, GameWorld.Code(GameWorld.ShopBuy(17)));
		}
		GameWorld.Ground(1);
		HashSet<long> caught = new HashSet<long>();
		// victory starts at 1 and rises with each cast. The loop exits only once fish 1, 2 and 3
		// have all been caught.
		for (long victory = 1; !caught.IsSupersetOf(new long[] { 1, 2, 3 }); victory++)
		{
			IDictionary fish = GameWorld.Throw(victory);
			caught.Add((long)fish["fish_idx"]);
			// Catches of fish_type m go to the tank, and every other catch is sold. Either reply
			// must succeed before the next cast.
			IDictionary kept = (string)fish["fish_type"] == "m"
				? GameWorld.PutIntoTank()
				: GameWorld.Send((go, cb) => Packet.FishingSell(0, "", false, go, cb));
			Assert.Equal(1000L, GameWorld.Code(kept));
		}
		// Taking the level-up gifts here lets later Gifts listings hold only what the test itself
		// causes, as the Assert.Single checks after a book reward rely on.
		GameWorld.ReceiveAll();
	}

	[Fact]
	public void WithNoKeyALuxuryChestOpensForAnAdAndSendsItsRewardAsAGift()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary enter = ChestEnter();
		IDictionary before = LuckyBox();
		IDictionary opened = Luxury();
		IDictionary after = LuckyBox();
		IList gifts = Gifts();

		// A new account holds no key, and no free open is due yet.
		Assert.Equal(0L, enter["luxury"]);
		Assert.False((bool)before["isFreeOpen"]);
		Assert.Equal(1000L, GameWorld.Code(opened));
		// isFree is true for an ad open and for a timed free open alike. Only a key open sets it
		// false, as the next tests show.
		Assert.True((bool)opened["isFree"]);
		Assert.Equal(1L, opened["isGift"]);
		Assert.Equal((long)before["lastFreeAdsCount"] - 1, after["lastFreeAdsCount"]);
		AssertGift((IDictionary)Assert.Single(gifts), opened["type"], opened["idx"], opened["count"]);

		LuckyBox box = GameWorld.App.luckyBox;
		box.recvData(after);
		// The client shows 2 ads left after one was used, so the account starts with 3. That
		// matches the three ad opens that ChestsWithoutAKeyAreRefused allows.
		Assert.Equal(2, box.lastFreeAdsCount);
		Assert.True(box.isAdsOpen());
	}

	/// <summary>The first free open comes luckybox_free_open_interval seconds after the account was made; that time is let pass by moving the stored date back.</summary>
	[Fact]
	public void ALuxuryChestOpensForFreeOnceTheIntervalHasPassed()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long interval = TimeSpan.FromSeconds(TableManager.Instance.GetGlobalInt("luckybox_free_open_interval")).Ticks;
		VirtualLuckyBoxDB db = VirtualLuckyBoxDB.get();
		// The next free date is moved back by one interval, and VirtualDB.update stores the
		// change, so a free open is due at once.
		db.nextFreeOpenDateTick -= interval;
		VirtualDB.update(db);
		IDictionary before = LuckyBox();
		// now and later bracket the open, so the new next date must fall between now + interval
		// and later + interval.
		long now = DateTime.Now.Ticks;
		IDictionary opened = Luxury();
		long later = DateTime.Now.Ticks;
		IDictionary after = LuckyBox();

		Assert.True((bool)before["isFreeOpen"]);
		Assert.Equal(1000L, GameWorld.Code(opened));
		Assert.True((bool)opened["isFree"]);
		Assert.False((bool)after["isFreeOpen"]);
		Assert.InRange((long)after["nextFreeOpenDateTick"], now + interval, later + interval);
		// A timed free open leaves the ad count unchanged.
		Assert.Equal(before["lastFreeAdsCount"], after["lastFreeAdsCount"]);
		AssertGift((IDictionary)Assert.Single(Gifts()), opened["type"], opened["idx"], opened["count"]);

		LuckyBox box = GameWorld.App.luckyBox;
		// The client's isFreeOpen follows whichever reply it was fed last.
		box.recvData(before);
		Assert.True(box.isFreeOpen);
		box.recvData(after);
		Assert.False(box.isFreeOpen);
	}

	[Fact]
	public void ALuxuryChestSpendsAKeyBeforeAnAd()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Shop row 13 gives one luxury key, which ChestEnter reports as luxury 1.
		GameWorld.ShopBuy(13);
		IDictionary withKey = ChestEnter();
		IDictionary opened = Luxury();

		Assert.Equal(1L, withKey["luxury"]);
		Assert.Equal(1000L, GameWorld.Code(opened));
		// The key is spent instead of an ad: isFree is false, the key count is back to 0 and the
		// ad count stays at 3.
		Assert.False((bool)opened["isFree"]);
		Assert.Equal(0L, ChestEnter()["luxury"]);
		Assert.Equal(3L, LuckyBox()["lastFreeAdsCount"]);
		Assert.Single(Gifts());
	}

	/// <summary>Nine keys cost 180 cash in the shop, more than a new player can earn without billing; they are put in the bag.</summary>
	[Fact]
	public void TenLuxuryChestsAtOnceSpendNineKeys()
	{
		GameWorld.Boot();
		GameWorld.Login();
		VirtualUserItemInventoryDB.get().addItem("ticket", 5, 9, "n");
		IDictionary enter = ChestEnter();
		// One continuous open spends all nine keys and yields ten rewards, each sent as a gift.
		IDictionary opened = GameWorld.Send((go, cb) => Packet.ChestContinuousLuxury(0, "", go, cb));
		IList gifts = Gifts();
		IDictionary all = GameWorld.ReceiveAll();

		Assert.Equal(9L, enter["luxury"]);
		Assert.Equal(1000L, GameWorld.Code(opened));
		Assert.Equal(1L, opened["isGift"]);
		IList items = (IList)opened["items"];
		Assert.Equal(10, items.Count);
		Assert.Equal(10, gifts.Count);
		// The gift box lists the gifts in the same order as the reply's items.
		for (int i = 0; i < items.Count; i++)
		{
			IDictionary item = (IDictionary)items[i];
			AssertGift((IDictionary)gifts[i], item["item_type"], item["item_idx"], item["item_count"]);
		}
		// The nine keys are used up, and ReceiveAll leaves the gift box empty.
		Assert.Equal(0L, ChestEnter()["luxury"]);
		Assert.Equal(1000L, GameWorld.Code(all));
		Assert.Empty(Gifts());

		AppController app = GameWorld.App;
		app.RecvGiftReceiveAll(all);
		// The client's gold and cash are taken straight from the ReceiveAll totals.
		Assert.Equal(all["gold"], app.Gold);
		Assert.Equal(all["cash"], app.Cash);
	}

	[Fact]
	public void ChestsWithoutAKeyAreRefused()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// With no keys the ten-chest open is refused, and ads are not used in their place.
		IDictionary ten = GameWorld.Send((go, cb) => Packet.ChestContinuousLuxury(0, "", go, cb));
		// Three ad opens succeed, and the fourth gets the same key error as the ten-chest open.
		for (int ad = 0; ad < 3; ad++)
		{
			Assert.Equal(1000L, GameWorld.Code(Luxury()));
		}
		IDictionary noAdLeft = Luxury();

		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_LUXURY_BOX_KEY, GameWorld.Code(ten));
		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_LUXURY_BOX_KEY, GameWorld.Code(noAdLeft));
		// Only the three ad opens left gifts.
		Assert.Equal(3, Gifts().Count);
	}

	[Fact]
	public void ACompletedFishBookIsAnnouncedOnTheWorldMapUntilTheBookIsRead()
	{
		GameWorld.Boot();
		GameWorld.Login();
		CompleteFishBook1();
		IDictionary fishingGo = GameWorld.Send((go, cb) => Packet.FishingGo(0, "", go, cb));
		IDictionary book = GameWorld.Send((go, cb) => Packet.FishBook(0, "", go, cb));
		IDictionary fishingGoAfter = GameWorld.Send((go, cb) => Packet.FishingGo(0, "", go, cb));

		// FishingGo lists book 1 as newly completed. Reading FishBook clears that, so the next
		// FishingGo lists no book.
		Assert.Equal(new List<object> { 1L }, fishingGo["fishBook"]);
		Assert.Equal(new List<object> { 1L }, book["fish_book"]);
		Assert.Empty((IList)fishingGoAfter["fishBook"]);

		AppController app = GameWorld.App;
		app.RecvFishingGo(fishingGo);
		// The client turns the listed values into longs.
		Assert.Equal(new List<long> { 1 }, app.FishBookList);
	}

	[Fact]
	public void ACompleteFishBookPaysItsGradeReward()
	{
		GameWorld.Boot();
		GameWorld.Login();
		CompleteFishBook1();
		IDictionary map = GameWorld.Send((go, cb) => Packet.FishBookMap(0, "", 1, go, cb));
		IDictionary reward = BookReward(1, 1);
		IDictionary mapAfter = GameWorld.Send((go, cb) => Packet.FishBookMap(0, "", 1, go, cb));
		IList gifts = Gifts();
		// Gold is read before ReceiveAll so that the book's 100 gold can be checked on its own.
		long gold = (long)GameWorld.Game()["gold"];
		IDictionary all = GameWorld.ReceiveAll();

		// Before the claim the map lists no taken reward and at least three fishes.
		Assert.Empty((IList)map["rewards"]);
		Assert.True(((IList)map["fishes"]).Count >= 3);
		Assert.Equal(1000L, GameWorld.Code(reward));
		Assert.Equal(1L, reward["isGift"]);
		// The reward is one gift of currency 1, count 100, and ReceiveAll adds it to gold.
		AssertGift((IDictionary)Assert.Single(gifts), "currency", 1L, 100L);
		// Afterwards the map records grade 1 of book 1 as taken.
		IDictionary taken = (IDictionary)Assert.Single((IList)mapAfter["rewards"]);
		Assert.Equal(1L, taken["fish_book_idx"]);
		Assert.Equal(1L, taken["grade"]);
		Assert.Equal(gold + 100, all["gold"]);

		AppController app = GameWorld.App;
		app.RecvGiftReceiveAll(all);
		Assert.Equal(gold + 100, app.Gold);
	}

	[Fact]
	public void AFishBookRewardIsRefusedTwiceOrForAnIncompleteBook()
	{
		GameWorld.Boot();
		GameWorld.Login();
		CompleteFishBook1();
		// Book 3 is not complete after CompleteFishBook1, so it is refused. Book 1 pays once and
		// is then refused as already paid.
		IDictionary incomplete = BookReward(3, 1);
		IDictionary first = BookReward(1, 1);
		IDictionary again = BookReward(1, 1);

		Assert.Equal((long)eServerError.ERR_CAN_NOT_REWARD, GameWorld.Code(incomplete));
		Assert.Equal(1000L, GameWorld.Code(first));
		Assert.Equal((long)eServerError.ERR_REWARD_ALREADY_PAID, GameWorld.Code(again));
		// The refused claims added no gift.
		Assert.Single(Gifts());
	}

	[Fact]
	public void AWeeklyFishCaughtAtGrade7PaysCash()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IList list = (IList)GameWorld.Send((go, cb) => Packet.WeeklyFishesList(0, "", go, cb))["weeklyFishes"];
		// Takes the first of the ten weekly fishes, all of them unaccomplished on a new account.
		long fish = (long)((IDictionary)list[0])["fish_idx"];
		// Registering the fish at grade 7 sets status 2. The reward then sets status 3, which the
		// later listing shows as rewardCompleted, and pays 10 cash at once (20 → 30).
		IDictionary regist = GameWorld.Send((go, cb) => Packet.WeeklyFishesRegist(0, "", go, fish, 7, cb));
		IDictionary reward = Weekly(fish);
		IList after = (IList)GameWorld.Send((go, cb) => Packet.WeeklyFishesList(0, "", go, cb))["weeklyFishes"];

		Assert.Equal(10, list.Count);
		Assert.All(list.Cast<IDictionary>(), f => Assert.Equal((long)Global.eWeeklyFishesStatus.unaccomplished, f["status"]));
		Assert.Equal(2L, regist["status"]);
		Assert.Equal(1000L, GameWorld.Code(reward));
		Assert.Equal(3L, reward["status"]);
		Assert.Equal(10L, reward["reward_count"]);
		Assert.Equal(30L, reward["cash"]);
		Assert.Equal((long)Global.eWeeklyFishesStatus.rewardCompleted, ((IDictionary)after[0])["status"]);

		GameWorld.App.RecvCommonCurrency(reward);
		Assert.Equal(30L, GameWorld.App.Cash);
	}

	[Fact]
	public void MoreGamesPaysARewardAndStartsItsTimer()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary timer = GameWorld.Send((go, cb) => Packet.MoreGamesTimer(0, "", go, cb));
		IDictionary reward = MoreGamesReward(1);
		IDictionary timerAfter = GameWorld.Send((go, cb) => Packet.MoreGamesTimer(0, "", go, cb));
		IDictionary all = GameWorld.ReceiveAll();

		Assert.Empty((IList)timer["datas"]);
		Assert.Equal(1000L, GameWorld.Code(reward));
		Assert.Equal(1L, reward["isGift"]);
		// The gain per currency letter is measured against the starting 1000 gold, 20 cash and 10
		// hooks. The reply's totals already include the reward, so reward_count must equal the
		// gain in the currency that reward_type names.
		Dictionary<string, long> gained = new Dictionary<string, long>
		{
			{ "g", (long)reward["gold"] - 1000 }, { "c", (long)reward["cash"] - 20 }, { "h", (long)reward["hook"] - 10 },
		};
		Assert.Equal(reward["reward_count"], gained[(string)reward["reward_type"]]);
		// Taking reward 1 starts one timer, carrying the nextDate the reply gave.
		IDictionary data = (IDictionary)Assert.Single((IList)timerAfter["datas"]);
		Assert.Equal(1L, data["idx"]);
		Assert.Equal(reward["nextDate"], data["nextDate"]);

		AppController app = GameWorld.App;
		app.RecvGiftReceiveAll(all);
		Assert.Equal(reward["gold"], app.Gold);
		Assert.Equal(reward["cash"], app.Cash);
		Assert.Equal(reward["hook"], app.Hook);
	}

	[Fact]
	public void ACouponCodeInAnyCaseSendsItsItemsAsGifts()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// The code is lower case here and upper case in the next tests, and both redeem.
		IDictionary coupon = GameWorld.Coupon("welcomeAngler");
		IList gifts = Gifts();
		IDictionary all = GameWorld.ReceiveAll();

		Assert.Equal(1000L, GameWorld.Code(coupon));
		Assert.Equal(1L, coupon["isGift"]);
		// The two gifts come in this order: currency 2 with 30, then currency 1 with 1000. After
		// ReceiveAll, cash goes from 20 to 50 and gold from 1000 to 2000.
		Assert.Equal(2, gifts.Count);
		AssertGift((IDictionary)gifts[0], "currency", 2L, 30L);
		AssertGift((IDictionary)gifts[1], "currency", 1L, 1000L);

		AppController app = GameWorld.App;
		app.RecvGiftReceiveAll(all);
		Assert.Equal(50L, app.Cash);
		Assert.Equal(2000L, app.Gold);
	}

	[Fact]
	public void AGiftTakenAlonePaysOnlyItself()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.Coupon("WELCOMEANGLER");
		// Gifts()[0] is the 30-cash gift, given the order shown in the previous test.
		long cashGift = (long)((IDictionary)Gifts()[0])["idx"];
		IDictionary one = GameWorld.Send((go, cb) => Packet.GiftReceive(0, "", cashGift, go, cb));
		IList left = Gifts();

		Assert.Equal(1000L, GameWorld.Code(one));
		AssertGift((IDictionary)Assert.Single(left), "currency", 1L, 1000L);

		AppController app = GameWorld.App;
		// RecvGiftReceiveAll also reads a single GiftReceive reply: cash rises to 50 while gold
		// stays at 1000.
		app.RecvGiftReceiveAll(one);
		Assert.Equal(50L, app.Cash);
		Assert.Equal(1000L, app.Gold);
	}

	[Fact]
	public void AnUnknownOrUsedCouponCodeIsRefused()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary unknown = GameWorld.Coupon("NOSUCHCODE");
		GameWorld.Coupon("WELCOMEANGLER");
		IDictionary used = GameWorld.Coupon("WELCOMEANGLER");

		Assert.Equal((long)eServerError.ERR_INVALID_COUPON_CODE, GameWorld.Code(unknown));
		Assert.Equal((long)eServerError.ERR_USED_COUPON_CODE, GameWorld.Code(used));
		// Only the one accepted redemption added gifts, which gives two.
		Assert.Equal(2, Gifts().Count);
	}

	[Fact]
	public void RewardsAlreadyTakenAreRefused()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IList weekly = (IList)GameWorld.Send((go, cb) => Packet.WeeklyFishesList(0, "", go, cb))["weeklyFishes"];
		long fish = (long)((IDictionary)weekly[0])["fish_idx"];
		// other is never registered, so its reward is refused as not earned.
		long other = (long)((IDictionary)weekly[1])["fish_idx"];
		GameWorld.Send((go, cb) => Packet.WeeklyFishesRegist(0, "", go, fish, 7, cb));
		Weekly(fish);
		IDictionary weeklyAgain = Weekly(fish);
		IDictionary unaccomplished = Weekly(other);
		MoreGamesReward(1);
		// A second more-games reward while its timer runs gets ERR_CAN_NOT_REWARD, not the
		// already-paid code.
		IDictionary moreGamesAgain = MoreGamesReward(1);
		GameWorld.Coupon("WELCOMEANGLER");
		long gift = (long)((IDictionary)Gifts()[0])["idx"];
		GameWorld.Send((go, cb) => Packet.GiftReceive(0, "", gift, go, cb));
		// A gift that has already been taken no longer exists, so taking it again is refused.
		IDictionary giftAgain = GameWorld.Send((go, cb) => Packet.GiftReceive(0, "", gift, go, cb));

		Assert.Equal((long)eServerError.ERR_REWARD_ALREADY_PAID, GameWorld.Code(weeklyAgain));
		Assert.Equal((long)eServerError.ERR_CAN_NOT_REWARD, GameWorld.Code(unaccomplished));
		Assert.Equal((long)eServerError.ERR_CAN_NOT_REWARD, GameWorld.Code(moreGamesAgain));
		Assert.Equal((long)eServerError.ERR_USER_GIFT_NOT_EXIST, GameWorld.Code(giftAgain));
	}
}
