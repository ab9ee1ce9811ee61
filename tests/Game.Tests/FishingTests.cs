/*
 * Exercises the fishing loop against the in-process virtual server. Most tests boot a fresh world
 * with GameWorld.Boot, log in, send Packet requests and check the reply dictionaries, where code
 * 1000 is success and refusals carry an eServerError value. Several tests then feed the same reply
 * to AppController's Recv methods to check that the client's counters (hooks, durability, gold,
 * exp, cash, tank space) match the server's. Some write straight into VirtualUserGameDB or the
 * inventory DBs to set a level, exp, hooks or a worn-out item before sending. The last tests call
 * table lookups and the fever bands directly, with no round trip.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenderex.Network;
using Xunit;

public class FishingTests
{
	/// <summary>
	/// Casts on the map last entered with multiplier 1 and tide 0; cast and bait are passed on as
	/// codes, and victory is the count of throws in a row that tests raise to reach rarer rolls.
	/// Unlike GameWorld.Throw it asserts nothing and returns the whole reply, so refusals can be
	/// checked.
	/// </summary>
	static IDictionary Throw(string cast, string bait, long victory)
	{
		return GameWorld.Send((go, cb) => Packet.FishingThrow(0, "", 1, 0, cast, bait, victory, go, cb));
	}

	/// <summary>
	/// Takes the same arguments as Throw but sends them as the automatic cast.
	/// </summary>
	static IDictionary Auto(string cast, string bait, long victory)
	{
		return GameWorld.Send((go, cb) => Packet.FishingAuto(0, "", 1, 0, cast, bait, victory, go, cb));
	}

	/// <summary>
	/// With ad true this is the ad sale, which the sale test expects to pay no more gold but double
	/// the exp.
	/// </summary>
	static IDictionary Sell(bool ad)
	{
		return GameWorld.Send((go, cb) => Packet.FishingSell(0, "", ad, go, cb));
	}

	/// <summary>
	/// Throw, auto and retry replies carry the rolled fish under "fish" and the player's counters
	/// after the cast under "equipped".
	/// </summary>
	static IDictionary Fish(IDictionary reply)
	{
		return (IDictionary)reply["fish"];
	}

	static IDictionary Equipped(IDictionary reply)
	{
		return (IDictionary)reply["equipped"];
	}

	/// <summary>
	/// Gathers every fish index that the map's five rare groups and its material group can roll, so
	/// a test can check that a rolled fish belongs to the map. A group index of 0 means the map
	/// lacks that group, so it is skipped. Duplicates across groups are kept, which Contains does
	/// not mind.
	/// </summary>
	static List<long> FishOfMap(long mapIdx)
	{
		List<long> fishes = new List<long>();
		foreach (string group in new[] { "rare_1", "rare_2", "rare_3", "rare_4", "rare_5", "material" })
		{
			long rareIdx = TableManager.Instance.GetMapFishRareIndex(mapIdx, group);
			if (rareIdx != 0)
			{
				fishes.AddRange(TableManager.Instance.GetFishRare(rareIdx).FishIdxList);
			}
		}
		return fishes;
	}

	/// <summary>
	/// Loads a lobby reply into the client so its counters start from that state. Tests pass a
	/// lobby taken before the cast, so the following Recv call is the only change they measure.
	/// </summary>
	static AppController AppAfterLobby(IDictionary lobby)
	{
		AppController app = GameWorld.App;
		app.RecvLobby(lobby);
		return app;
	}

	/// <summary>A world map hole with the named widgets that SetWorldMap looks up in the hole prefab.</summary>
	static GameObject WorldMapHole()
	{
		GameObject hole = new GameObject("WorldMapHole");
		foreach (string name in new[] { "Label(LevelLock)", "Label(FishingHoleName)", "Label(Index)", "Label(FishCaughtPercent)", "Sprite(IconLock)", "Sprite(FishCaughtGauge)", "WorldMapHoleButton" })
		{
			GameObject widget = new GameObject(name);
			widget.transform.parent = hole.transform;
			// Labels and sprites get their widget. The button also carries UIWorldMapHoleData,
			// which the test reads back for each hole's map index and caught count.
			if (name.StartsWith("Label")) widget.AddComponent<UILabel>();
			else if (name.StartsWith("Sprite")) widget.AddComponent<UISprite>();
			else
			{
				widget.AddComponent<UIButton>();
				widget.AddComponent<UIWorldMapHoleData>();
			}
		}
		return hole;
	}

	[Fact]
	public void TheWorldMapShowsAPageOfFiveMapsAndACastOnAnOpenedOneRollsItsFish()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// At level 3, maps 1 to 3 should be open and maps 4 and 5 locked, as the lock icons
		// checked below show. This level also lets map 3 be entered.
		VirtualUserGameDB.get().level = 3;
		// Creates the AppController singleton already disabled, before the world map can reach it,
		// so its Start never runs.
		_ = GameWorld.App;
		UIWorldMapController worldMap = new GameObject("worldmap").AddComponent<UIWorldMapController>();
		worldMap.m_worldMapHolePrefab = WorldMapHole();
		worldMap.m_mapHoles = new GameObject("holes");
		worldMap.m_uiWorldTitleName = new GameObject("title").AddComponent<UILabel>();
		worldMap.m_mapBg = new GameObject("bg").AddComponent<UITexture>();
		worldMap.m_uiPrevButton = new GameObject("prev").AddComponent<UIButton>();
		worldMap.m_uiNextButton = new GameObject("next").AddComponent<UIButton>();
		worldMap.CreateContents();
		// The page fills in over frames, so frames run, up to a limit of 30, until five holes
		// exist.
		Assert.True(PlayerLoop.RunUntil(() => worldMap.m_mapHoles.transform.childCount == 5, 30));

		UIWorldMapHoleData[] holes = worldMap.m_mapHoles.GetComponentsInChildren<UIWorldMapHoleData>(true);
		Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, holes.Select(hole => hole.m_mapIdx));
		// An active lock icon marks a locked hole. The icons come back in hierarchy order, which
		// matches the map order asserted above.
		bool[] locked = worldMap.m_mapHoles.GetComponentsInChildren<UISprite>(true).Where(s => s.name == "Sprite(IconLock)").Select(s => s.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { false, false, false, true, true }, locked);
		Assert.Equal(5, holes[2].m_mapCaught);
		Assert.Equal(1000L, GameWorld.Code(GameWorld.Ground(3)));
		// GameWorld.Throw asserts success itself, so reaching the map check means map 3 both
		// accepted entry and rolled one of its own fish.
		IDictionary fish = GameWorld.Throw(1);
		Assert.Equal(3L, fish["map_idx"]);
		Assert.Contains((long)fish["fish_idx"], FishOfMap(3));
	}

	[Fact]
	public void AHoleOfTheLevelIsEnteredAndItsShareRewardsShown()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary ground = GameWorld.Ground(1);
		IDictionary share = GameWorld.Send((g, cb) => Packet.ShareCount(0, "", g, cb));

		Assert.Equal(1000L, GameWorld.Code(ground));
		Assert.Equal(0L, ground["caught_fish"]);

		AppController app = GameWorld.App;
		// A fresh user has used no shares and may share up to 3 times.
		app.RecvShareCountCallBack(share);
		Assert.Equal(0L, app.ShareCount);
		Assert.Equal(3, app.ShareCountMax);
	}

	[Fact]
	public void AHoleAboveTheLevelIsRefusedAndNotEntered()
	{
		GameWorld.Boot();
		GameWorld.Login();
		Assert.Equal((long)eServerError.ERR_USER_CAN_NOT_ENTER_MAP, GameWorld.Code(GameWorld.Ground(2)));
		// The refusal leaves the entered map unchanged, and a fresh login is on map 1.
		Assert.Equal(1L, GameWorld.Send((g, cb) => Packet.FishingGo(0, "", g, cb))["enteredMapIdx"]);
	}

	[Fact]
	public void ThrowOnMap1SpendsAHookAndWearAndRollsOneOfMap1sFish()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary lobby = GameWorld.Lobby();
		GameWorld.Ground(1);
		IDictionary thrown = Throw("p", "m", 1);
		// The user is marked as mid-fishing between the throw and FishingEnd; the lobby afterwards
		// shows the flag cleared.
		Assert.Equal(1, VirtualUserGameDB.get().isLastFishing);
		GameWorld.Send((g, cb) => Packet.FishingEnd(0, "", g, cb));
		IDictionary after = GameWorld.Lobby();

		Assert.Equal(1000L, GameWorld.Code(thrown));
		Assert.Contains((long)Fish(thrown)["fish_idx"], FishOfMap(1));
		Assert.Equal(1L, Fish(thrown)["map_idx"]);
		// new_ is 1 because this is the first catch of that species for a fresh user.
		Assert.Equal(1L, Fish(thrown)["new_"]);
		Assert.Equal(0L, ((IDictionary)after["game"])["isLastFishing"]);

		AppController app = AppAfterLobby(lobby);
		// These are read from the pre-throw lobby. Applying the throw should cost exactly one
		// hook, one point of rod and reel durability, one fish line and one bait.
		long hook = app.Hook, rod = app.GetEquipTool("rod").Durability, reel = app.GetEquipTool("reel").Durability;
		long line = app.GetEquipItem("fish_line").ItemCount, bait = app.GetEquipItem("fish_bait").ItemCount;
		app.RecvFishingThrow(thrown);
		Assert.Equal(hook - 1, app.Hook);
		Assert.Equal(rod - 1, app.GetEquipTool("rod").Durability);
		Assert.Equal(reel - 1, app.GetEquipTool("reel").Durability);
		Assert.Equal(line - 1, app.GetEquipItem("fish_line").ItemCount);
		Assert.Equal(bait - 1, app.GetEquipItem("fish_bait").ItemCount);
	}

	[Fact]
	public void AutoThrowOnAFifthStreakRollsARareFishAndTheTackleKeepsItsOwnDamage()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary lobby = GameWorld.Lobby();
		GameWorld.Ground(1);
		IDictionary auto = Auto("m", "m", 5);

		Assert.Equal(1000L, GameWorld.Code(auto));
		long fishIdx = (long)Fish(auto)["fish_idx"];
		Assert.Contains(fishIdx, FishOfMap(1));
		// A streak of 5 rolls from rare 3 upward, never a common fish.
		Assert.True(TableManager.Instance.GetFish(fishIdx).Rare >= 3);
		// An automatic cast also spends one hook.
		Assert.Equal((long)((IDictionary)lobby["game"])["hook"] - 1, Equipped(auto)["hook"]);

		// No booster is equipped (the virtual server has no /item/equip/booster), so the throw adds no damage to the tackle's.
		AppController app = AppAfterLobby(lobby);
		app.RecvFishingThrow(auto);
		long rod = TableManager.Instance.GetRodEnchant(1).Damage, reel = TableManager.Instance.GetReelEnchant(1).Damage;
		Assert.Equal(rod + reel + TableManager.Instance.GetFishLine(1).Damage, app.GetEquipTotalDamage());
	}

	[Fact]
	public void RetryReplaysTheSameFishForCashAndAHook()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.Ground(1);
		IDictionary thrown = Throw("g", "g", 1);
		IDictionary retried = GameWorld.Send((g, cb) => Packet.FishingThrowRetry(0, "", g, cb));

		Assert.Equal(1000L, GameWorld.Code(retried));
		// A retry replays the same grade and size, so it re-catches the same fish rather than
		// rolling again.
		Assert.Equal(Fish(thrown)["fish_grade_idx"], Fish(retried)["fish_grade_idx"]);
		Assert.Equal(Fish(thrown)["size"], Fish(retried)["size"]);
		// Each retry costs retry_fishing_price in cash, one hook and one of the remaining retries.
		Assert.Equal((long)Equipped(thrown)["cash"] - TableManager.Instance.GetGlobalInt("retry_fishing_price"), Equipped(retried)["cash"]);
		Assert.Equal((long)Equipped(thrown)["hook"] - 1, Equipped(retried)["hook"]);
		Assert.Equal((long)Equipped(thrown)["retry_count"] - 1, Equipped(retried)["retry_count"]);

		// A fresh lobby is loaded first, so the cash the client ends with comes only from the
		// retry reply.
		AppController app = AppAfterLobby(GameWorld.Lobby());
		app.RecvFishingThrow(retried);
		Assert.Equal(Equipped(retried)["cash"], app.Cash);
	}

	/// <summary>
	/// Turns a level-and-exp pair into the total exp earned since level 1 by adding NeedExp for
	/// each lower level, so gains that cross a level can be compared. For example, level 3 with exp
	/// 40 gives 40 + NeedExp(1) + NeedExp(2).
	/// </summary>
	static long TotalExp(IDictionary reply)
	{
		long total = (long)reply["exp"];
		for (long level = 1; level < (long)reply["level"]; level++)
		{
			total += TableManager.Instance.GetGameLevel(level).NeedExp;
		}
		return total;
	}

	[Fact]
	public void SellingTheCatchPaysItsGoldAndExpAndTheAdSaleDoublesTheExpInstead()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.Ground(1);
		// A fifth and a tenth throw in a row roll from rare 3 to 5, never a material, which cannot be sold.
		IDictionary first = Throw("p", "p", 5);
		// The first sale ends exactly on the next level, so the exp left is 0.
		VirtualUserGameDB user = VirtualUserGameDB.get();
		// The user's exp is set so that the first sale fills max_exp exactly, and the record is
		// written back before any request reads it.
		user.exp = user.max_exp - (long)Fish(first)["exp"];
		VirtualDB.update(user);
		// The game state is read after the change and before the sale, so it is the baseline for
		// gold and total exp.
		IDictionary game = GameWorld.Game();
		IDictionary sold = Sell(false);
		IDictionary second = Throw("p", "p", 10);
		IDictionary adSold = Sell(true);
		// With no new catch on the line, a third sale is refused.
		IDictionary again = Sell(false);
		IDictionary caught = GameWorld.Send((g, cb) => Packet.CaughtFish(0, "", new List<long> { 1 }, g, cb));

		Assert.Equal(1000L, GameWorld.Code(sold));
		Assert.Equal((long)game["gold"] + (long)Fish(first)["gold"], sold["gold"]);
		Assert.Equal(TotalExp(game) + (long)Fish(first)["exp"], TotalExp(sold));
		Assert.Equal(0L, sold["exp"]);
		Assert.Equal(1000L, GameWorld.Code(adSold));
		// The ad sale leaves gold where the first sale put it; only the exp grows, by twice the
		// fish's exp.
		Assert.Equal(sold["gold"], adSold["gold"]);
		Assert.Equal(TotalExp(sold) + 2 * (long)Fish(second)["exp"], TotalExp(adSold));
		Assert.Equal((long)eServerError.ERR_USER_NOT_CAUGHT_FISH_YET, GameWorld.Code(again));
		// Both sold fish count toward the map. caughtCount is 1 when both rolls were the same
		// species and 2 otherwise, so it counts species, not catches.
		long species = Fish(first)["fish_idx"].Equals(Fish(second)["fish_idx"]) ? 1 : 2;
		Assert.Equal(species, ((IDictionary)((IList)caught["caughtFish"])[0])["caughtCount"]);

		AppController app = GameWorld.App;
		app.RecvFishingSell(adSold);
		Assert.Equal(adSold["gold"], app.Gold);
		Assert.Equal(adSold["exp"], app.Exp);
	}

	/// <summary>What the tank then holds is checked by TankTests.ACaughtFishGoesIntoTheTankAndGrows.</summary>
	[Fact]
	public void KeepingTheCatchTakesATankSlotAndGivesItsExp()
	{
		GameWorld.Boot();
		GameWorld.Login();
		IDictionary lobby = GameWorld.Lobby();
		IDictionary game = (IDictionary)lobby["game"];
		GameWorld.Ground(1);
		IDictionary thrown = Throw("p", "p", 5);
		IDictionary kept = GameWorld.PutIntoTank();

		Assert.Equal(1000L, GameWorld.Code(kept));
		// Keeping a fish uses one aquarium slot and adds its exp, but pays no gold.
		Assert.Equal((long)lobby["aquarium_space"] - 1, kept["aquarium_space"]);
		Assert.Equal(game["gold"], kept["gold"]);
		Assert.Equal(TotalExp(game) + (long)Fish(thrown)["exp"], TotalExp(kept));

		AppController app = GameWorld.App;
		app.RecvFishingWaterTank(kept);
		Assert.Equal(kept["aquarium_space"], app.AquariumSpace);
	}

	[Fact]
	public void KeepingACatchOrAMaterialThatEndsOnTheNextLevelLeavesExp0()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.Ground(1);
		VirtualUserGameDB user = VirtualUserGameDB.get();
		user.hook = 1000;
		// A thousand hooks and items ensure that the casting loops below cannot run out of gear.
		foreach (VirtualInventoryItem item in VirtualUserToolInventoryDB.get().items.Concat(VirtualUserItemInventoryDB.get().items))
		{
			item.item_count = 1000;
		}
		foreach (string type in new[] { "f", "m" })
		{
			IDictionary fish;
			// Casts with a rising streak until the fish on the line is the wanted type, first "f"
			// (a fish) and then "m" (a material).
			for (long victory = 1; (string)(fish = GameWorld.Throw(victory))["fish_type"] != type; victory++)
			{
			}
			int level = user.level;
			// The level is read after the casts, and exp is set so that keeping this catch lands
			// exactly on the next level.
			user.exp = user.max_exp - (long)fish["exp"];
			IDictionary kept = GameWorld.PutIntoTank();

			Assert.Equal(1000L, GameWorld.Code(kept));
			Assert.Equal(level + 1L, kept["level"]);
			Assert.Equal(0L, kept["exp"]);
		}
	}

	/// <summary>Map 1's reference time is 06:00: the multiplier holds from one 06:00 to the next, and before 06:00 the tide counts down to its next 3-hour step.</summary>
	[Fact]
	public void TheMapsMultiplierHoldsForItsDayAndTheTideCountsDownWithinItsStep()
	{
		GameWorld.Boot();
		GameWorld.Login();
		ScheduleManager schedule = SingletonMonoBehaviour<ScheduleManager>.Instance;
		// Sets the client's server time and reads map 1's starting multiplier for that moment.
		System.Func<string, long> mul = time =>
		{
			GameWorld.App.ServerTime = time;
			return schedule.GetStartMul(1);
		};
		long day = mul("2024-05-02 10:00:30");
		Assert.Equal(day, mul("2024-05-02 20:00:30"));
		Assert.Equal(day, mul("2024-05-03 02:00:30"));
		// This relies on the next day's multiplier differing from this day's once 06:00 has
		// passed.
		Assert.NotEqual(day, mul("2024-05-03 06:00:30"));
		GameWorld.App.ServerTime = "2024-05-03 02:00:30";
		// 02:00:30 is 3570 seconds before the 03:00 step (06:00 plus 7 steps of 3 hours). The
		// range allows one second either way.
		Assert.InRange(schedule.GetStartTide(1)[1], 3569L, 3571L);
	}

	[Fact]
	public void ASevenStarCatchOfTheWeekRegistersOnceAndEveryCatchIsCounted()
	{
		GameWorld.Boot();
		GameWorld.Login();
		// Per the test's name, this registers fish 3 with 6 stars and then with 7. Six stars gets
		// status 0, the first seven-star entry gets status 2, and the repeat gets 0 again.
		IDictionary lower = GameWorld.Send((g, cb) => Packet.WeeklyFishesRegist(0, "", g, 3, 6, cb));
		IDictionary regist = GameWorld.Send((g, cb) => Packet.WeeklyFishesRegist(0, "", g, 3, 7, cb));
		IDictionary again = GameWorld.Send((g, cb) => Packet.WeeklyFishesRegist(0, "", g, 3, 7, cb));
		GameWorld.Send((g, cb) => Packet.CaughtFishCount(0, "", g, cb));
		IDictionary count = GameWorld.Send((g, cb) => Packet.CaughtFishCount(0, "", g, cb));

		Assert.Equal(0L, lower["status"]);
		Assert.Equal(3L, regist["fish_idx"]);
		Assert.Equal(2L, regist["status"]);
		Assert.Equal(0L, again["status"]);
		Assert.Equal(2L, count["totalCaughtFishCount"]);
	}

	[Fact]
	public void ThrowAndAutoAreRefusedWithoutAMapHooksOrWholeGearAndSpendNothing()
	{
		GameWorld.Boot();
		GameWorld.Login();
		foreach (System.Func<IDictionary> send in new System.Func<IDictionary>[] { () => Throw("p", "p", 1), () => Auto("p", "p", 1) })
		{
			VirtualUserGameDB game = VirtualUserGameDB.get();
			// With no entered map, both casts are refused before anything else is checked. Map 1
			// is then entered for the checks that follow.
			game.entered_map_idx = 0;
			Assert.Equal((long)eServerError.ERR_USER_NOT_ENTERED_MAP_YET, GameWorld.Code(send()));
			GameWorld.Ground(1);

			game.hook = 0;
			Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_HOOK, GameWorld.Code(send()));
			game.hook = 10;

			// Each worn-out piece of gear gives its own error.
			Assert.Equal((long)eServerError.ERR_USER_ROD_NOT_ENOUGH, GameWorld.Code(WithBroken("rod", send)));
			Assert.Equal((long)eServerError.ERR_USER_REEL_NOT_ENOUGH, GameWorld.Code(WithBroken("reel", send)));
			Assert.Equal((long)eServerError.ERR_USER_FISH_LINE_NOT_ENOUGH, GameWorld.Code(WithBroken("fish_line", send)));
			Assert.Equal((long)eServerError.ERR_USER_FISH_BAIT_NOT_ENOUGH, GameWorld.Code(WithBroken("fish_bait", send)));
			// The hook count is still 10, so none of the refused casts spent a hook.
			Assert.Equal(10, game.hook);
		}
	}

	/// <summary>Sends with the equipped item of that type worn out (count 0), then mends it.</summary>
	static IDictionary WithBroken(string type, System.Func<IDictionary> send)
	{
		List<VirtualInventoryItem> items = new List<VirtualInventoryItem>(VirtualUserToolInventoryDB.get().items);
		items.AddRange(VirtualUserItemInventoryDB.get().items);
		// Takes the first equipped item of that type from the tool inventory and the item
		// inventory together.
		VirtualInventoryItem item = items.Find(i => i.item_type == type && i.equipped == "y");
		int count = item.item_count;
		item.item_count = 0;
		IDictionary reply = send();
		item.item_count = count;
		// Both the count and the equipped flag are put back, so the next check starts with whole
		// gear.
		item.equipped = "y";
		return reply;
	}

	[Fact]
	public void RetryIsRefusedWithoutTheCashAndSpendsNothing()
	{
		GameWorld.Boot();
		GameWorld.Login();
		GameWorld.Ground(1);
		Throw("p", "p", 1);
		VirtualUserGameDB game = VirtualUserGameDB.get();
		int hook = game.hook;
		// The user holds one cash less than a retry costs.
		game.cash = TableManager.Instance.GetGlobalInt("retry_fishing_price") - 1;
		IDictionary retried = GameWorld.Send((g, cb) => Packet.FishingThrowRetry(0, "", g, cb));

		Assert.Equal((long)eServerError.ERR_NOT_ENOUGH_CASH, GameWorld.Code(retried));
		Assert.Equal(TableManager.Instance.GetGlobalInt("retry_fishing_price") - 1, game.cash);
		Assert.Equal(hook, game.hook);
	}

	[Fact]
	public void FishMoodFollowsTheHpBandAndHitCountOfItsGroup()
	{
		GameWorld.Boot();
		TableManager tables = TableManager.Instance;
		// The next state is picked at random from the allowed ones, so the call is repeated 50
		// times to check that every pick stays inside its band's set.
		for (int i = 0; i < 50; i++)
		{
			FishStateChangeRet high = tables.GetFishState(1, FishController.States.Run, 0.8f, 1);
			Assert.Contains(high.m_nextState, new[] { FishController.States.Run, FishController.States.Keep, FishController.States.Jump });
			Assert.Equal(1.0f, high.m_maxCheckHp);
			FishStateChangeRet low = tables.GetFishState(1, FishController.States.Run, 0.2f, 2);
			Assert.Contains(low.m_nextState, new[] { FishController.States.Slow, FishController.States.Groggy });
			Assert.Equal(0.3f, low.m_maxCheckHp);
		}
		// With hp 0.6 and 4 hits in the Dive state, the fish keeps Dive and the band tops out at
		// 1.0.
		FishStateChangeRet noRow = tables.GetFishState(1, FishController.States.Dive, 0.6f, 4);
		Assert.Equal(FishController.States.Dive, noRow.m_nextState);
		Assert.Equal(1.0f, noRow.m_maxCheckHp);
	}

	[Fact]
	public void FeverFillsOnlyInsideTheThreeTensionBands()
	{
		GamePlayTensionNormalizedFevers fevers = new GamePlayTensionNormalizedFevers();
		fevers.initialize();
		float amount;
		int index;
		// 0.390 lies below the first band. 0.5 and 0.9 are also outside every band, while 0.425,
		// 0.6 and 0.8 fall in bands 0, 1 and 2.
		Assert.False(fevers.check(0.390f, out amount, out index));
		Assert.True(fevers.check(0.425f, out amount, out index));
		// In band 0 the fill amount comes back as 0.165.
		Assert.Equal((0.165f, 0), (amount, index));
		Assert.True(fevers.check(0.6f, out amount, out index));
		Assert.Equal(1, index);
		Assert.True(fevers.check(0.8f, out amount, out index));
		Assert.Equal(2, index);
		Assert.False(fevers.check(0.5f, out amount, out index));
		Assert.False(fevers.check(0.9f, out amount, out index));
	}
}
