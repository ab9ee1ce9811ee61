/*
 * Drives the bag, gear, enchant, evolution and auto-play requests against the server that
 * GameWorld boots in-process, then checks the reply fields and, for several jobs, what
 * AppController shows after it is fed the same reply. Every test begins with GameWorld.Boot and
 * GameWorld.Login, so each one runs on a new account: 1000 gold, 20 cash and a five-item bag with
 * a rod equipped. The private helpers send a fresh ItemBag or MaterialsAll request on every call,
 * so each assertion sees the server's state at that moment and not an earlier listing. Where a
 * test writes to a stored row directly, the next request it sends sees the change.
 */
using System.Collections;
using Zenderex.Network;
using Xunit;

/// <summary>Bag, gear and auto play: each job from its Packet call on the virtual server to the reply and AppController.</summary>
public class GearTests
{
	/// <summary>
	/// User index sent with every request in this class, alongside an empty admit code; the
	/// requests still go through, as the 1000 codes asserted below show.
	/// </summary>
	const long U = 0;

	static IDictionary Bag()
	{
		return GameWorld.Send((go, cb) => Packet.ItemBag(U, "", go, cb));
	}

	/// <summary>
	/// Scans a newly fetched bag for the row with this user_item_idx. A null result means the
	/// server no longer holds the item, which the sell and use tests assert after the item is
	/// consumed.
	/// </summary>
	static IDictionary Item(long userItemIdx)
	{
		foreach (IDictionary item in (IList)Bag()["items"])
		{
			if ((long)item["user_item_idx"] == userItemIdx) return item;
		}
		return null;
	}

	/// <summary>
	/// Returns the first row of the given item_type in the server's listing order, or 0 when there
	/// is none. Take the index before buying a second item of the same type if the first one is the
	/// one wanted, as the equip test does.
	/// </summary>
	static long Idx(string itemType)
	{
		foreach (IDictionary item in (IList)Bag()["items"])
		{
			if ((string)item["item_type"] == itemType) return (long)item["user_item_idx"];
		}
		return 0;
	}

	static IList Materials()
	{
		// Lists every evolution material the account holds. The list is empty until something is
		// added, and materials that are used up stay listed with count 0, as the evolution test
		// shows.
		return (IList)GameWorld.Send((go, cb) => Packet.MaterialsAll(U, "", go, cb))["materials"];
	}

	/// <summary>
	/// type is sent exactly as given. The tests pair n with gold, p with a premium ticket and m
	/// with a master ticket, as the ticket counts and the refusal codes below show.
	/// </summary>
	static IDictionary Enchant(string type, long userItemIdx, string itemType)
	{
		return GameWorld.Send((go, cb) => Packet.ItemEnchant(U, "", type, userItemIdx, itemType, go, cb));
	}

	/// <summary>The stored tool row, for states no request reaches in a test (wear, a top-level rod).</summary>
	static VirtualInventoryItem Tool(long userItemIdx)
	{
		// Find returns null for an unknown idx, so callers must pass an index that exists in the
		// bag.
		return VirtualUserToolInventoryDB.get().items.Find(i => i.idx == userItemIdx);
	}

	[Fact]
	public void BagListsTheDefaultGearAndGrowsForCash()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary bag = Bag();
		Assert.Equal(5, ((IList)bag["items"]).Count);
		Assert.Equal("y", Item(Idx("rod"))["equipped"]);
		Assert.Equal(20L, bag["bag_size"]);
		// The second |-separated field of extend_price is the cash that one extension costs. Here
		// the 20 starting cash goes to 0 while the bag grows from 20 to 25 slots.
		Assert.Equal("20", ((string)bag["extend_price"]).Split('|')[1]);
		Assert.Empty(Materials());

		Assert.Equal(25L, GameWorld.Send((go, cb) => Packet.BagExtend(U, "", go, cb))["bag_size"]);
		Assert.Equal(25L, Bag()["bag_size"]);
		Assert.Equal(0L, GameWorld.Game()["cash"]);
		// With 0 cash the second extension is refused with 2006, and the bag size stays at 25.
		Assert.Equal(2006L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.BagExtend(U, "", go, cb))));
		Assert.Equal(25L, Bag()["bag_size"]);
	}

	[Fact]
	public void EquippingASecondRodTakesTheFirstOff()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long first = Idx("rod");
		// Shop row 4 yields a rod, which becomes the bag's second rod item.
		long second = (long)GameWorld.ShopBuy(4)["user_item_idx"];
		IDictionary reply = GameWorld.Send((go, cb) => Packet.ItemEquip(U, "", second, "rod", go, cb));
		Assert.Equal(1000L, GameWorld.Code(reply));
		Assert.Equal("y", Item(second)["equipped"]);
		Assert.Equal("n", Item(first)["equipped"]);

		// Feeding the same equip reply to AppController switches its equipped rod too, so the
		// client follows the server without a new bag listing.
		GameWorld.App.RecvItemEquippedChange(reply);
		Assert.Equal(second, GameWorld.App.GetEquipTool("rod").Idx);
	}

	[Fact]
	public void SellingPaysTheSellPriceAndRemovesTheItem()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long spareRod = (long)GameWorld.ShopBuy(4)["user_item_idx"];
		// After the rod bought with shop row 4 is sold, gold is 100. Selling the default ground
		// bait then adds another 100 (100 → 200), and both items leave the bag.
		Assert.Equal(100L, GameWorld.Send((go, cb) => Packet.ItemSell(U, "", spareRod, "rod", go, cb))["gold"]);
		long groundBait = Idx("ground_bait");
		IDictionary reply = GameWorld.Send((go, cb) => Packet.ItemSell(U, "", groundBait, "ground_bait", go, cb));
		Assert.Equal(200L, reply["gold"]);
		Assert.Null(Item(spareRod));
		Assert.Null(Item(groundBait));

		GameWorld.App.RecvItemSell(reply);
		Assert.Equal(200L, GameWorld.App.Gold);
	}

	[Fact]
	public void AnExpTicketRaisesTheLevel()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// The coupon comes first because shop row 14 is refused for gold when only the starting
		// 1000 is held, as ShopTests shows.
		GameWorld.RedeemCoupon();
		long ticket = (long)GameWorld.ShopBuy(14)["user_item_idx"];
		IDictionary reply = GameWorld.Send((go, cb) => Packet.ItemUseExp(U, "", ticket, go, cb));
		// One ticket lifts a new account from level 1 to level 3, resets exp to 0, sets the next
		// threshold to 350 and is used up.
		Assert.Equal(3L, reply["level"]);
		Assert.Equal(0L, reply["exp"]);
		Assert.Equal(350L, reply["max_exp"]);
		Assert.Null(Item(ticket));

		AppController app = GameWorld.App;
		app.RecvItemUseExp(reply);
		Assert.Equal(3L, app.Level);
		Assert.Equal(350L, app.MaxExp);
	}

	[Fact]
	public void AMaterialTicketBoughtInTheItemShopBecomesAnEvolutionMaterial()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary bought = GameWorld.ShopBuy(20);
		Assert.Equal(1000L, GameWorld.Code(bought));
		// the item shop's detail screen uses a bought ticket at once when its shop row names a type-8 ticket
		Assert.Equal(8, TableManager.Instance.GetTicket(TableManager.Instance.GetShop((long)bought["item_idx"]).ItemIdx).Type);
		long ticket = (long)bought["user_item_idx"];
		// Using the ticket turns it into one unit of material 10001 and removes it from the bag.
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemUseMaterial(U, "", ticket, go, cb))));
		IDictionary material = (IDictionary)Assert.Single(Materials());
		Assert.Equal(10001L, material["material_idx"]);
		Assert.Equal(1L, material["material_count"]);
		Assert.Null(Item(ticket));
	}

	[Fact]
	public void RepairRefillsAWornRodForGold()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long rod = Idx("rod");
		// Wear is set to 40 on the stored row, since no request lowers it.
		Tool(rod).item_count = 40;
		IDictionary reply = GameWorld.Send((go, cb) => Packet.ToolRepair(U, "", rod, "rod", go, cb));
		// Repairing from 40 back to 100 costs 60 gold here (1000 → 940), and the bag listing
		// agrees with the reply.
		Assert.Equal(940L, reply["gold"]);
		Assert.Equal(100L, reply["item_count"]);
		Assert.Equal(100L, Item(rod)["item_count"]);

		AppController app = GameWorld.App;
		// AppController takes both gold and durability from the repair reply alone.
		app.RecvToolRepair(reply);
		Assert.Equal(940L, app.Gold);
		Assert.Equal(100L, app.GetEquipTool("rod").Durability);
	}

	[Fact]
	public void EnchantsStepToolsUpForGoldOrTickets()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.RedeemCoupon();
		// The coupon funds shop rows 11 and 12, which give one premium and one master enchant
		// ticket, as the ticket listing then shows.
		GameWorld.ShopBuy(11);
		GameWorld.ShopBuy(12);
		IDictionary tickets = GameWorld.Send((go, cb) => Packet.ToolEnchantTicket(U, "", go, cb));
		Assert.Equal(1L, tickets["premium"]);
		Assert.Equal(1L, tickets["master"]);
		long rod = Idx("rod");
		long reel = Idx("reel");

		// Seed 1 draws 25 first: under every rate these rows have.
		UnityEngine.Random.InitState(1);
		// Each success moves the tool's item_idx up one step. The rod goes from 1 to 2 for gold,
		// which also sets its item_count to 110.
		Assert.Equal("s", Enchant("n", rod, "rod")["enchant"]);
		Assert.Equal(2L, Item(rod)["item_idx"]);
		Assert.Equal(110L, Item(rod)["item_count"]);
		UnityEngine.Random.InitState(1);
		// The premium ticket takes the rod from item 2 to item 3.
		Assert.Equal("s", Enchant("p", rod, "rod")["enchant"]);
		Assert.Equal(3L, Item(rod)["item_idx"]);
		UnityEngine.Random.InitState(1);
		// The master ticket takes the reel to item 2.
		Assert.Equal("s", Enchant("m", reel, "reel")["enchant"]);
		Assert.Equal(2L, Item(reel)["item_idx"]);

		tickets = GameWorld.Send((go, cb) => Packet.ToolEnchantTicket(U, "", go, cb));
		Assert.Equal(0L, tickets["premium"]);
		Assert.Equal(0L, tickets["master"]);
		// Both tickets are spent, and gold ends at 1500 after the coupon, the two ticket buys and
		// the gold enchant.
		Assert.Equal(1500L, GameWorld.Game()["gold"]);
	}

	[Fact]
	public void EvolutionTurnsATopLevelRodIntoTheNextRod()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long rod = Idx("rod");
		// Item 5 is written to the stored rod, and the next line checks that the table level for
		// item 5 allows evolution.
		Tool(rod).item_idx = 5;
		Assert.True(UIHelper.isEnablItemEvolution(TableManager.Instance.GetRodEnchant(5).Level));
		VirtualUserEvolutionMaterialDB materials = VirtualUserEvolutionMaterialDB.get();
		// Three units of 10001 and one of 10002 are stocked, and the materials listing for this
		// rod shows both kinds.
		materials.addItem(10001, 3);
		materials.addItem(10002, 1);
		Assert.Equal(2, ((IList)GameWorld.Send((go, cb) => Packet.Materials(U, "", rod, go, cb))["materials"]).Count);

		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemEvolution(U, "", rod, go, cb))));
		// Evolving moves the rod to item 6 with item_count 150. It also uses up every stocked
		// unit, so both material rows are left at 0.
		Assert.Equal(6L, Item(rod)["item_idx"]);
		Assert.Equal(150L, Item(rod)["item_count"]);
		foreach (IDictionary material in Materials())
		{
			Assert.Equal(0L, material["material_count"]);
		}
	}

	[Fact]
	public void ReBuyingALineAddsAShopStackForGold()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Buy-info for fish_line item 1 quotes the price that the buy then charges: 500 gold,
		// taking 1000 to 500, while the line stack grows from 100 to 200.
		IDictionary info = GameWorld.Send((go, cb) => Packet.ItemBuyInfo(U, "", 1, "fish_line", go, cb));
		Assert.Equal("g", info["price_type"]);
		Assert.Equal(500L, info["price"]);
		IDictionary reply = GameWorld.Send((go, cb) => Packet.ItemBuy(U, "", 1, "fish_line", go, cb));
		Assert.Equal(500L, reply["gold"]);
		Assert.Equal(200L, reply["item_count"]);
		Assert.Equal(200L, Item(Idx("fish_line"))["item_count"]);

		AppController app = GameWorld.App;
		app.RecvItemBuy(reply);
		Assert.Equal(500L, app.Gold);
		Assert.Equal(200L, app.GetEquipItem("fish_line").ItemCount);
	}

	[Fact]
	public void AutoPlayHasTimeLeftAndKeepsItsSettingsAcrossARestart()
	{
		// Boot returns the saved state as a string, and Boot(data) restarts from it. This restart
		// is how the test shows that the two settings flipped below survive.
		string data = GameWorld.Boot();
		GameWorld.Login();
		// Auto play already has time left right after login.
		Assert.True((long)GameWorld.Send((go, cb) => Packet.ItemClearCount(U, "", go, cb))["time_pass"] > 0);

		Assert.False(SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase);
		Assert.True(SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut);
		SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase = true;
		SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut = false;
		GameWorld.Boot(data);
		Assert.True(SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase);
		Assert.False(SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut);
	}

	[Fact]
	public void WithoutGoldNothingIsRepairedEnchantedOrBought()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Two buys of the same shop row 3 spend all 1000 starting gold.
		GameWorld.ShopBuy(3);
		GameWorld.ShopBuy(3);
		Assert.Equal(0L, GameWorld.Game()["gold"]);
		long rod = Idx("rod");
		Tool(rod).item_count = 40;
		// Repair, the gold enchant and the line rebuy are each refused with 2005 and leave
		// durability 40, item 1 and the 100-line stack unchanged.
		Assert.Equal(2005L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ToolRepair(U, "", rod, "rod", go, cb))));
		Assert.Equal(2005L, GameWorld.Code(Enchant("n", rod, "rod")));
		Assert.Equal(2005L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemBuy(U, "", 1, "fish_line", go, cb))));
		Assert.Equal(40L, Item(rod)["item_count"]);
		Assert.Equal(1L, Item(rod)["item_idx"]);
		Assert.Equal(100L, Item(Idx("fish_line"))["item_count"]);
	}

	[Fact]
	public void WithoutTicketsOrMaterialsNothingIsEnchantedEvolvedOrUsed()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long rod = Idx("rod");
		// With no tickets held, p is refused with 2072 and m with 2071.
		Assert.Equal(2072L, GameWorld.Code(Enchant("p", rod, "rod")));
		Assert.Equal(2071L, GameWorld.Code(Enchant("m", rod, "rod")));
		Tool(rod).item_idx = 5;
		// An evolvable rod with no materials is refused with 2020 and keeps item 5.
		Assert.Equal(2020L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemEvolution(U, "", rod, go, cb))));
		Assert.Equal(5L, Item(rod)["item_idx"]);
		// An enchant ticket from shop row 11 is not a material ticket. Using it as one is refused
		// with 2108, and the ticket stays in the bag with count 1.
		long enchantTicket = (long)GameWorld.ShopBuy(11)["user_item_idx"];
		Assert.Equal(2108L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemUseMaterial(U, "", enchantTicket, go, cb))));
		Assert.Equal(1L, Item(enchantTicket)["item_count"]);
		Assert.Empty(Materials());
	}

	[Fact]
	public void ItemsNotOwnedAreRefused()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long groundBait = Idx("ground_bait");
		// The first sale succeeds. Every later request on that index, or on the unknown index 99,
		// gets 2134.
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemSell(U, "", groundBait, "ground_bait", go, cb))));
		Assert.Equal(2134L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemSell(U, "", groundBait, "ground_bait", go, cb))));
		Assert.Equal(2134L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemEquip(U, "", groundBait, "ground_bait", go, cb))));
		Assert.Equal(2134L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemEquip(U, "", 99, "rod", go, cb))));
		Assert.Equal(2134L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ToolRepair(U, "", 99, "rod", go, cb))));
		Assert.Equal(2134L, GameWorld.Code(Enchant("n", 99, "rod")));
		Assert.Equal(2134L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemUseExp(U, "", 99, go, cb))));
		// Gold is 1100, the starting 1000 plus the one ground bait sale, so none of the refused
		// calls changed it.
		Assert.Equal(1100L, GameWorld.Game()["gold"]);
	}

	[Fact]
	public void AFullBagTakesNoNewGearAndTheBagStopsGrowingAtItsMaximum()
	{
		GameWorld.Boot();
		GameWorld.Login();
		VirtualUserGameDB game = VirtualUserGameDB.get();
		// Shrinking the bag to the five default items leaves no free slot, so the rod buy is
		// refused with 2014.
		game.bag_size = 5;
		Assert.Equal(2014L, GameWorld.Code(GameWorld.ShopBuy(4)));
		// One extension adds 5 slots (5 → 10) and spends the 20 starting cash, after which the
		// same buy fits.
		Assert.Equal(10L, GameWorld.Send((go, cb) => Packet.BagExtend(U, "", go, cb))["bag_size"]);
		Assert.Equal(1000L, GameWorld.Code(GameWorld.ShopBuy(4)));

		GameWorld.RedeemCoupon();
		// The coupon's 30 cash would pay for an extension, but at bag_size 50 it is refused with
		// 2088, and no cash is taken.
		game.bag_size = 50;
		Assert.Equal(2088L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.BagExtend(U, "", go, cb))));
		Assert.Equal(50L, Bag()["bag_size"]);
		Assert.Equal(30L, GameWorld.Game()["cash"]);
	}

	[Fact]
	public void TopLevelToolsDoNotStepFurther()
	{
		GameWorld.Boot();
		GameWorld.Login();
		long rod = Idx("rod");
		Tool(rod).item_idx = 5;
		Assert.False(SingletonMonoBehaviour<TableManager>.Instance.GetEnableRodEnchant(5));
		// At item 5 the table allows no further enchant. The server answers f, keeps item 5 and
		// takes no gold.
		Assert.Equal("f", Enchant("n", rod, "rod")["enchant"]);
		Assert.Equal(5L, Item(rod)["item_idx"]);
		Assert.Equal(1000L, GameWorld.Game()["gold"]);

		Tool(rod).item_idx = 10;
		// Item 10 is refused for evolution with 2074 and stays as it is.
		Assert.Equal(2074L, GameWorld.Code(GameWorld.Send((go, cb) => Packet.ItemEvolution(U, "", rod, go, cb))));
		Assert.Equal(10L, Item(rod)["item_idx"]);
	}
}
