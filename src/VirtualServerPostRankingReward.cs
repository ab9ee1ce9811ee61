/*
 * Grants ranking rewards. The packet's items field is itself JSON and is parsed into type and
 * count pairs. Each pair is added to the user's game record, which is saved once after the loop.
 * The reply echoes the items string together with the new cash, gold and hook.
 */
using UnityEngine;


public class VirtualServerPostRankingReward : VirtualServerPost {
	public VirtualServerPostRankingReward() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_RankingReward cs = fromJson<CS_RankingReward> (sendPacket);

		CS_RankingRewardItems rankingRewardItems = fromJson<CS_RankingRewardItems> (cs.items);
		
		VirtualUserGameDB virtualUserGame = VirtualUserGameDB.get ();
		
		foreach (CS_RankingRewardItems.Item item in rankingRewardItems.items) {
			virtualUserGame.addItem(item.itemType, item.itemCount);
		}
		VirtualDB.update<VirtualUserGameDB>(virtualUserGame);
		
		SC_RankingReward sc = new SC_RankingReward ();
		sc.items = cs.items;
		sc.cash = virtualUserGame.cash;
		sc.gold = virtualUserGame.gold;
		sc.hook = virtualUserGame.hook;

		return toJson (sc);
	}
}
