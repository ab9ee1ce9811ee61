using System;
using System.Collections;
using Zenderex.Network;
using Xunit;

public class TankTests
{
	static IDictionary Aquariums()
	{
		return GameWorld.Send((go, cb) => Packet.Aquariums(0, "", go, cb));
	}

	static IDictionary Tank(IDictionary reply, int i)
	{
		// Throws when the player has fewer than i + 1 tanks.
		return (IDictionary)((IList)reply["aquariums"])[i];
	}

	static IDictionary Fishes(long userAquariumIdx)
	{
		return GameWorld.Send((go, cb) => Packet.WaterTankFishes(0, "", userAquariumIdx, go, cb));
	}

	[Fact]
	public void ACaughtFishGoesIntoTheTankAndGrows()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary before = Aquariums();
		IDictionary fish = GameWorld.CatchIntoTank();
		IDictionary after = Aquariums();
		IDictionary fishes = Fishes((long)Tank(after, 0)["idx"]);

		Assert.Equal(1L, Tank(before, 0)["aquarium_idx"]);
		// cur_scale counts the fish in a tank; the start tank begins empty.
		Assert.Equal(0L, Tank(before, 0)["cur_scale"]);
		Assert.Equal(1L, Tank(after, 0)["cur_scale"]);
		IDictionary inTank = (IDictionary)((IList)fishes["fishes"])[0];
		Assert.Equal(fish["fish_grade_idx"], inTank["fish_grade_idx"]);
		Assert.Equal(fish["size"], inTank["size"]);
		// grow_time is in minutes and sum_time in seconds, so a grow_time of 3 gives 180.
		Assert.Equal((long)fish["grow_time"] * 60, inTank["sum_time"]);
		// diff_time counts the seconds still left to grow; just after the catch it is above zero
		// and at most sum_time.
		Assert.InRange((long)inTank["diff_time"], 1L, (long)inTank["sum_time"]);

		AppController app = GameWorld.App;
		app.RecvAquariums(before);
		// AquariumSpace counts free slots: 5 in the empty start tank, then 4 once one fish is in.
		Assert.Equal(5L, app.AquariumSpace);
		app.RecvAquariums(after);
		Assert.Equal(4L, app.AquariumSpace);
	}

	[Fact]
	public void BuyingATankPaysItsPriceAndListsIt()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Without the coupon the starting 20 cash cannot pay for tank 3 (see the refusal test);
		// the coupon leaves exactly the price.
		GameWorld.RedeemCoupon();
		IDictionary bought = GameWorld.Send((go, cb) => Packet.AquariumBuy(0, "", 3, go, cb));

		Assert.Equal(1000L, GameWorld.Code(bought));
		Assert.Equal(0L, bought["cash"]);
		Assert.Equal(3L, Tank(bought, 1)["aquarium_idx"]);
		Assert.Equal(2, ((IList)Aquariums()["aquariums"]).Count);

		AppController app = GameWorld.App;
		app.RecvAquariumBuy(bought);
		Assert.Equal(0L, app.Cash);
		// Free slots add up over all tanks: 5 in the start tank and 5 in the new one.
		Assert.Equal(10L, app.AquariumSpace);
	}

	[Fact]
	public void ExtendingATankAddsFiveSlotsForItsPrice()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long tank = (long)Tank(Aquariums(), 0)["idx"];
		IDictionary extended = GameWorld.Send((go, cb) => Packet.AquariumExtend(0, "", tank, go, cb));

		Assert.Equal(1000L, GameWorld.Code(extended));
		// Extending costs all 1000 starting gold, so a second extend is refused.
		Assert.Equal(0L, extended["gold"]);
		Assert.Equal(10L, Tank(Aquariums(), 0)["scale"]);

		AppController app = GameWorld.App;
		app.RecvAquariumExtend(extended);
		Assert.Equal(0L, app.Gold);
		Assert.Equal(10L, app.AquariumSpace);
	}

	[Fact]
	public void SellingAGrowingFishPaysItsBasePriceAndFreesItsSlot()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary fish = GameWorld.CatchIntoTank();
		long gold = (long)GameWorld.Game()["gold"];
		long tank = (long)Tank(Aquariums(), 0)["idx"];
		IDictionary inTank = (IDictionary)((IList)Fishes(tank)["fishes"])[0];
		IDictionary sold = GameWorld.Send((go, cb) => Packet.WaterTankFishSell(0, "", (long)inTank["user_fish_idx"], go, cb));

		// A fish that is still growing sells for its grade's base Gold, not its max reward.
		long price = TableManager.Instance.GetFishGrade((long)fish["fish_grade_idx"]).Gold;
		Assert.Equal(1000L, GameWorld.Code(sold));
		Assert.Equal(gold + price, sold["gold"]);
		Assert.Empty((IList)sold["fishes"]);
		Assert.Equal(0L, Tank(Aquariums(), 0)["cur_scale"]);

		GameWorld.App.RecvCommonCurrency(sold);
		Assert.Equal(gold + price, GameWorld.App.Gold);
	}

	/// <summary>Lets a fish's grow time pass: moves its stored catch and grown dates back by that time and marks the record for the next save.</summary>
	static void Age(VirtualUserWaterTankDB.WaterTank fish)
	{
		// Shifting both dates back by the grow span keeps the span, and puts max_date where
		// created was. A fish caught at 12:00 with max 12:30 becomes 11:30 to 12:00. ToString and
		// Parse both use the current culture.
		TimeSpan grow = DateTime.Parse(fish.max_date) - DateTime.Parse(fish.created);
		fish.created = (DateTime.Parse(fish.created) - grow).ToString();
		fish.max_date = (DateTime.Parse(fish.max_date) - grow).ToString();
		VirtualDB.update(VirtualUserWaterTankDB.get());
	}

	/// <summary>A fish is grown once grow_time minutes of the wall clock (DateTime.Now) have passed since its catch; the sale pays its max reward and keeps the growing one.</summary>
	[Fact]
	public void SellingTheGrownFishKeepsTheGrowingOnes()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.CatchIntoTank();
		GameWorld.CatchIntoTank();
		// The first fish caught; the second stays growing.
		VirtualUserWaterTankDB.WaterTank grown = VirtualUserWaterTankDB.get().waterTanks[0];
		Age(grown);
		IDictionary game = GameWorld.Game();
		IDictionary tanks = Aquariums();
		long tank = (long)Tank(tanks, 0)["idx"];
		IDictionary inTank = (IDictionary)((IList)Fishes(tank)["fishes"])[0];
		IDictionary sold = GameWorld.Send((go, cb) => Packet.WaterTankFishSellMax(0, "", tank, go, cb));

		TBFishGrade grade = TableManager.Instance.GetFishGrade(grown.fish_grade_idx);
		// A max reward typed "c" pays cash, any other type pays gold.
		bool inCash = grade.MaxRewardType == "c";
		IDictionary maxFish = (IDictionary)Assert.Single((IList)tanks["max_fish"]);
		Assert.Equal(tank, maxFish["user_aquarium_idx"]);
		Assert.Equal(1L, maxFish["max_count"]);
		// diff_time 0 marks the aged fish as grown.
		Assert.Equal(0L, inTank["diff_time"]);
		Assert.Equal(1000L, GameWorld.Code(sold));
		Assert.Equal((long)game["gold"] + (inCash ? 0 : grade.MaxRewardAmount), sold["gold"]);
		Assert.Equal((long)game["cash"] + (inCash ? grade.MaxRewardAmount : 0), sold["cash"]);
		// The fish left in the tank has to be the growing one.
		Assert.NotEqual(grown.idx, ((IDictionary)Assert.Single((IList)sold["fishes"]))["user_fish_idx"]);
		Assert.Equal(1L, Tank(Aquariums(), 0)["cur_scale"]);

		AppController app = GameWorld.App;
		app.RecvCommonCurrency(sold);
		Assert.Equal(sold["gold"], app.Gold);
		Assert.Equal(sold["cash"], app.Cash);
	}

	[Fact]
	public void BuyingOrExtendingWithTooLittleCurrencyIsRefused()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long tank = (long)Tank(Aquariums(), 0)["idx"];
		IDictionary goldTank = GameWorld.Send((go, cb) => Packet.AquariumBuy(0, "", 2, go, cb));
		IDictionary cashTank = GameWorld.Send((go, cb) => Packet.AquariumBuy(0, "", 3, go, cb));
		// The first extend uses all the gold, so the second must fail for lack of gold.
		GameWorld.Send((go, cb) => Packet.AquariumExtend(0, "", tank, go, cb));
		IDictionary extendAgain = GameWorld.Send((go, cb) => Packet.AquariumExtend(0, "", tank, go, cb));

		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_GOLD, GameWorld.Code(goldTank));
		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_CASH, GameWorld.Code(cashTank));
		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_GOLD, GameWorld.Code(extendAgain));
		IDictionary tanks = Aquariums();
		Assert.Single((IList)tanks["aquariums"]);
		// Only the first extend took effect: 5 slots became 10.
		Assert.Equal(10L, Tank(tanks, 0)["scale"]);
		IDictionary game = GameWorld.Game();
		Assert.Equal(0L, game["gold"]);
		Assert.Equal(20L, game["cash"]);
	}

	[Fact]
	public void ATankNotOwnedIsRefused()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary extended = GameWorld.Send((go, cb) => Packet.AquariumExtend(0, "", 99, go, cb));
		IDictionary fishes = Fishes(99);

		Assert.Equal((long)eServerError.ERR_USER_AQUARIUM_NOT_EXIST, GameWorld.Code(extended));
		Assert.Equal((long)eServerError.ERR_USER_AQUARIUM_NOT_EXIST, GameWorld.Code(fishes));
		Assert.Equal(1000L, GameWorld.Game()["gold"]);
	}

	[Fact]
	public void AFullTankRefusesTheCatchAndKeepsItOnTheLine()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Five catches fill the start tank's 5 slots.
		for (int i = 0; i < 5; i++)
		{
			GameWorld.CatchIntoTank();
		}
		GameWorld.HookFish();
		IDictionary full = GameWorld.PutIntoTank();
		// The refused fish stays on the line, so it can still be sold.
		IDictionary sold = GameWorld.Send((go, cb) => Packet.FishingSell(0, "", false, go, cb));

		Assert.Equal((long)eServerError.ERR_USER_AQUARIUM_NOT_ENOUGH_SPACE, GameWorld.Code(full));
		Assert.Equal(5L, Tank(Aquariums(), 0)["cur_scale"]);
		Assert.Equal(1000L, GameWorld.Code(sold));
	}
}
