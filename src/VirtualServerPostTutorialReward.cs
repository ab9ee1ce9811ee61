/*
 * Grants the tutorial finish reward once. The stored step must equal the global
 * tutorial_finish_step value, otherwise the reply is 1002. A reward already logged for that step
 * returns 2025 instead of sending another gift.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostTutorialReward : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_TutorialReward cs_TutorialReward = JsonUtility.FromJson<CS_TutorialReward>(sendPacket);

		VirtualUserGameDAO vugDao = new VirtualUserGameDAO();
		VirtualUserGameDB vugDB = vugDao.readUserGame(cs_TutorialReward.uidx);

		SC_TutorialReward sc_TurorialReward = new SC_TutorialReward();
		if (vugDB.tutorial_step != TableManager.Instance.GetGlobalInt("tutorial_finish_step"))
		{
			// error
			return toJson(new SC_Base
				{
					code = 1002
				});
		}

		VirtualLogUserTutorialFinishRewardsDAO vlutfrDao = new VirtualLogUserTutorialFinishRewardsDAO();

		if (vlutfrDao.checkAlreadyRewarded(cs_TutorialReward.uidx, vugDB.tutorial_step))
		{
			return toJson(new SC_Base
				{
					code = 2025
				});
		}
		else
		{
			VirtualUserGiftBoxesDAO vugbDao = new VirtualUserGiftBoxesDAO();
			// The reward goes to the gift box rather than straight to balances, and the reply
			// marks this with isGift = 1.
			vugbDao.sendTutorialFinishReward(cs_TutorialReward.uidx, vugDB.tutorial_step);
			sc_TurorialReward.isGift = 1;
		}

		return toJson(sc_TurorialReward);
	}
}
