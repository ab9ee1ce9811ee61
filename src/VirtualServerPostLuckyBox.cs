/*
 * Reports lucky box state. The store is refreshed with checkData, then the remaining free ad
 * count, the next free open tick and the isFreeOpen result are returned.
 */
using UnityEngine;


public class VirtualServerPostLuckyBox : VirtualServerPost {
	public VirtualServerPostLuckyBox() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_LuckyBox cs = fromJson<CS_LuckyBox> (sendPacket);

		VirtualLuckyBoxDB luckyBoxDB = VirtualLuckyBoxDB.get ();
		luckyBoxDB.checkData ();

		SC_LuckyBox sc = new SC_LuckyBox ();
		sc.lastFreeAdsCount = luckyBoxDB.lastFreeAdsCount;
		sc.nextFreeOpenDateTick = luckyBoxDB.nextFreeOpenDateTick;
		sc.isFreeOpen = luckyBoxDB.isFreeOpen ();

		return toJson (sc);
	}
}
