/*
 * Builds the lobby snapshot for a user as one JSON reply with code 1000. It gathers the game
 * record, equipped items and tools, water tank and aquarium figures, inventory counts, fish book
 * alerts, ad reward dates, open packages and lucky box state. The user's last-fishing flag is
 * cleared and saved before the reply is filled. The package and lucky box stores are refreshed
 * before their values are copied.
 */
using System.Collections.Generic;
using UnityEngine;


public class VirtualServerPostLobby : VirtualServerPost {
	public VirtualServerPostLobby() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_Lobby cs = JsonUtility.FromJson<CS_Lobby>(sendPacket);
		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualUserItemInventoriesDAO virtualItemInventoriesRepository = new VirtualUserItemInventoriesDAO ();
		VirtualUserToolInventoriesDAO virtualToolInventoriesRepository = new VirtualUserToolInventoriesDAO ();
		VirtualUserWaterTanksDAO virtualWaterTanksRepository = new VirtualUserWaterTanksDAO ();
		VirtualUserAquariumsDAO virtualAquariumsRepository = new VirtualUserAquariumsDAO ();
		VirtualFishBooksDAO virtualFishBooksRepository = new VirtualFishBooksDAO ();
		VirtualLogUserAdsRewardsDAO virtualLogUserAdsRewardsDAO = new VirtualLogUserAdsRewardsDAO ();
		

		VirtualUserGameDB virtualUser = virtualUserGameDAO.readUserGame (cs.uidx);
		// The flag is captured before it is reset, so this reply still carries it. Later lobby
		// requests see 0 until something sets it again.
		int isLastFishingForSend = virtualUser.isLastFishing;
		virtualUser.isLastFishing = 0;
		VirtualDB.update<VirtualUserGameDB> (virtualUser);
		
		// This read leaves boosters out of the equipped list. Tools are appended after items, so
		// the reply lists items first.
		List<VirtualInventoryItem> equippedItems = virtualItemInventoriesRepository.readUserEquippedItemsExceptBoosters (cs.uidx);
		List<VirtualInventoryItem> equippedTools = virtualToolInventoriesRepository.readUserEquippedTools (cs.uidx);
		int maxFishSize = virtualWaterTanksRepository.readMaxSizeFishCount (cs.uidx);
		VirtualUserAquariumDB.EmptyUserAquarium emptyAquarium = virtualAquariumsRepository.getEmptyUserAquariumIdx(cs.uidx);
		int toolCount = virtualToolInventoriesRepository.readUserToolsCount(cs.uidx);
		int itemCount = virtualItemInventoriesRepository.readUserItemsCount(cs.uidx);
		List<int> fishBookNewAlert = virtualFishBooksRepository.readFishBookNewAlert(cs.uidx);
		
		int activeFreeGift;

		// The refresh call fills activeFreeGift, which is sent unchanged in sc.game.
		virtualLogUserAdsRewardsDAO.refreshFreeGiftDateIfActive (out activeFreeGift);

		SC_Lobby sc = new SC_Lobby ();
		sc.code = 1000;
		
		sc.game.level = virtualUser.level;
		sc.game.exp = virtualUser.exp;
		sc.game.max_exp = virtualUser.max_exp;
		sc.game.hook = virtualUser.hook;
		sc.game.max_hook = virtualUser.max_hook;
		sc.game.gold = virtualUser.gold;
		sc.game.cash = virtualUser.cash;
		sc.game.bag_size = virtualUser.bag_size;
		sc.game.friend_count = virtualUser.friend_count;
		sc.game.vip_level = virtualUser.vip_level;
		sc.game.vip_exp = virtualUser.vip_exp;
		sc.game.vip_max_exp = virtualUser.vip_max_exp;
		sc.game.auto_count = virtualUser.auto_count;
		sc.game.max_auto_count = virtualUser.max_auto_count;
		sc.game.retry_count = virtualUser.retry_count;
		sc.game.tutorial_step = virtualUser.tutorial_step;
		sc.game.diff_time = virtualUser.diff_time;
		sc.game.activeFreeGift = activeFreeGift;

		sc.game.isLastFishing = isLastFishingForSend;
		
		sc.game.adsNextGoldDate = virtualLogUserAdsRewardsDAO.readNextGoldDate ();
		sc.game.adsNextHookDate = virtualLogUserAdsRewardsDAO.readNextHookDate ();
		sc.game.adsNextCashDate = virtualLogUserAdsRewardsDAO.readNextCashDate ();
		sc.game.adsNextRouletteDate = virtualLogUserAdsRewardsDAO.readNextRouletteDate ();

		foreach (VirtualInventoryItem equippedItem in equippedItems) {
			SC_Lobby.Equipped equipped = new SC_Lobby.Equipped();
			equipped.idx = equippedItem.idx;
			equipped.item_type = equippedItem.item_type;
			equipped.item_idx = equippedItem.item_idx;
			equipped.item_count = equippedItem.item_count;
			
			sc.equipped.Add (equipped);
		}

		foreach (VirtualInventoryItem equippedTool in equippedTools) {
			SC_Lobby.Equipped equipped = new SC_Lobby.Equipped();
			equipped.idx = equippedTool.idx;
			equipped.item_type = equippedTool.item_type;
			equipped.item_idx = equippedTool.item_idx;
			equipped.item_count = equippedTool.item_count;
			
			sc.equipped.Add (equipped);
		}

		sc.max_fish = maxFishSize;
		// Gift and message counts are always reported as zero.
		sc.gift_count = 0;
		sc.message_count = 0;
		sc.aquarium_space = emptyAquarium.scale;
		// Items and tools are counted separately, so the reply shows their sum; for example, 12
		// items plus 3 tools gives 15.
		sc.user_item_count = itemCount + toolCount;
		sc.fishBook = fishBookNewAlert;
		sc.hook_charge_time = TableManager.Instance.GetGlobalInt("hook_charge_time");
		// The server time is the local clock, formatted as year-month-day followed by the 24-hour
		// hour:minute:second.
		sc.server_time = string.Format("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now);
		getPackages(sc, cs.uidx);
		getLuckyBox(sc);

		return JsonUtility.ToJson (sc);
	}

	/// <summary>
	/// Adds to the reply every package that is active and not yet purchased, so each listed package
	/// carries isPurchase false. checkLobby runs first for this uidx, so the flags are read only
	/// after it has updated the store.
	/// </summary>
	private void getPackages(SC_Lobby sc, int uidx) {
		VirtualPackageDB virtualPackageDB = VirtualPackageDB.get ();
		virtualPackageDB.checkLobby (uidx);
		foreach(VirtualPackageDB.Package package in virtualPackageDB.packages) {
			if(!package.isActive) {
				continue;
			}

			if(package.isPurchase) {
				continue;
			}

			var scPackage = new SC_Lobby.Package ();
			scPackage.idx = package.idx;
			scPackage.isPurchase = package.isPurchase;
			scPackage.endCoolTimeTick = package.endCoolTimeTick;

			sc.packages.Add (scPackage);
		}
	}

	/// <summary>
	/// Refreshes the lucky box store with checkData, then copies the remaining free ad count, the
	/// next free open tick and the isFreeOpen result into the reply.
	/// </summary>
	private void getLuckyBox(SC_Lobby sc) {
		VirtualLuckyBoxDB virtualLuckyBoxDB = VirtualLuckyBoxDB.get ();
		virtualLuckyBoxDB.checkData ();

		sc.luckybox.lastFreeAdsCount = virtualLuckyBoxDB.lastFreeAdsCount;
		sc.luckybox.nextFreeOpenDateTick = virtualLuckyBoxDB.nextFreeOpenDateTick;
		sc.luckybox.isFreeOpen = virtualLuckyBoxDB.isFreeOpen ();
	}
}
