/*
 * Handles login against the local virtual database. It loads every table for the user, passing the
 * encoded platform data and profile fields, and runs the invalid-data checks on water tank fish
 * and caught fish. It then returns code 1000 with the tutorial step, profile name and image, the
 * ad removal flag and the attendance flag.
 */
using UnityEngine;


public class VirtualServerPostLogin : VirtualServerPost {
	public VirtualServerPostLogin() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_Login cs = JsonUtility.FromJson<CS_Login>(sendPacket);

		VirtualUserDAO virtualUserDAO = new VirtualUserDAO ();
		VirtualUserPlatformDAO virtualUserPlatformDAO = new VirtualUserPlatformDAO ();
		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualLogUserAttendanceRewardsDAO virtualLogUserAttendanceRewardsDAO = new VirtualLogUserAttendanceRewardsDAO ();

		string platformParamEncoded = SA_NonMonoSingleton<VirtualServerUtil>.Instance.platformParamToData (cs.platform);

		// This load runs first, so the checks and the platform and game reads below work on the
		// data loaded for this uidx.
		SA_NonMonoSingleton<VirtualDBManager>.Instance.getAllDB (cs.uidx, cs.lang, platformParamEncoded, cs.platform_id, cs.pf_name, cs.pf_img);

		VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO ();
		virtualUserWaterTanksDAO.checkInvalidAquariumWaterTankFishDB ();

		VirtualLogUserCaughtFishesDAO virtualLogUserCaughtFishesDAO = new VirtualLogUserCaughtFishesDAO ();
		virtualLogUserCaughtFishesDAO.checkInvalidCaughtFishDB ();

		VirtualUserPlatformDB virtualUserPlatform = VirtualUserPlatformDB.get ();

		SC_Login sc = new SC_Login ();
		sc.code = 1000;
		// The reply's uidx is always 0 and its admit_code is always empty.
		sc.uidx = 0;

		VirtualUserGameDB virtualUserGame = virtualUserGameDAO.readUserGame (cs.uidx);
		sc.tutorial_step = virtualUserGame.tutorial_step;
		sc.pf_name = virtualUserPlatform.pf_name;
		sc.pf_img = virtualUserPlatform.pf_img;
		sc.admit_code = string.Empty;
		sc.remove_ads = (int)virtualUserGame.remove_ads;
		sc.attendance_flag = virtualLogUserAttendanceRewardsDAO.checkReceivedAttendanceReward ();

		VirtualPackageDB virtualPackageDB = VirtualPackageDB.get ();
		virtualPackageDB.checkLogin ();
		return JsonUtility.ToJson (sc);
	}
}
