/*
 * Reports how many times the user has shared, plus three reward entries. Each entry is a currency
 * reward with 1 and an amount read from the global table keys sns_share_0, sns_share_1 and
 * sns_share_2.
 */
using UnityEngine;


public class VirtualServerPostShareCount : VirtualServerPost {
	public VirtualServerPostShareCount() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ShareCount cs = fromJson<CS_ShareCount> (sendPacket);

		VirtualLogUserSNSSharesDAO userSNSSharesDAO = new VirtualLogUserSNSSharesDAO();
		int shareCount = userSNSSharesDAO.getShareCountByUIdx (cs.uidx);

		SC_ShareCount sc = new SC_ShareCount ();
		sc.count = shareCount;
		sc.rewards.Add (new SC_ShareCount.Reward("currency", 1, TableManager.Instance.GetGlobalInt("sns_share_0")));
		sc.rewards.Add (new SC_ShareCount.Reward("currency", 1, TableManager.Instance.GetGlobalInt("sns_share_1")));
		sc.rewards.Add (new SC_ShareCount.Reward("currency", 1, TableManager.Instance.GetGlobalInt("sns_share_2")));
		return toJson (sc);
	}
}
