/*
 * Grants a share reward while the user's share count is below the global
 * share_my_fish_reward_count value, and then sets isGift to 1. At or above that value the reply is
 * sent without setting isGift.
 */
using UnityEngine;


public class VirtualServerPostShareSns : VirtualServerPost {
	public VirtualServerPostShareSns() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ShareSns cs = fromJson<CS_ShareSns> (sendPacket);

		VirtualLogUserSNSSharesDAO userSNSSharesDAO = new VirtualLogUserSNSSharesDAO();
		int shareCount = userSNSSharesDAO.getShareCountByUIdx (cs.uidx);

		SC_ShareSns sc = new SC_ShareSns ();

		if (shareCount >= TableManager.Instance.GetGlobalInt ("share_my_fish_reward_count")) {
		}else {
			VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
			virtualUserGameDAO.giveShareReward(cs.uidx, shareCount);
			
			sc.isGift = 1;
		}

		return toJson (sc);
	}
}
