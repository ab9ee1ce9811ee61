/*
 * Returns the single value the water tank DAO computes as the minimum max date across the user's
 * water tanks.
 */
using UnityEngine;


public class VirtualServerPostMinimumMaxDateByWaterTanks : VirtualServerPost {
	public VirtualServerPostMinimumMaxDateByWaterTanks() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_MinimumMaxDateByWaterTanks cs = fromJson<CS_MinimumMaxDateByWaterTanks> (sendPacket);

		VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO ();

		SC_MinimumMaxDateByWaterTanks sc = new SC_MinimumMaxDateByWaterTanks ();
		sc.minimumMaxDateByWaterTanks = virtualUserWaterTanksDAO.readMinimumMaxDateByWaterTank (cs.uidx);
		
		return toJson (sc);
	}
}
