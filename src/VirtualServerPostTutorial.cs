/*
 * Advances the stored tutorial step only when the requested step is higher; for example, a stored
 * 3 and a requested 3 leave it at 3, and the reply carries code 1002.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostTutorial : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_Tutorial cs_Tutorial = JsonUtility.FromJson<CS_Tutorial>(sendPacket);

		VirtualUserGameDAO vugDao = new VirtualUserGameDAO();
		VirtualUserGameDB vugDB = vugDao.readUserGame(cs_Tutorial.uidx);

		SC_Tutorial sc_Tutorial = new SC_Tutorial();
		if (cs_Tutorial.step > vugDB.tutorial_step)
		{
			vugDao.updateTutorialStep(vugDB, cs_Tutorial.step);
		}
		else
		{
			sc_Tutorial.code = 1002;
		}

		return JsonUtility.ToJson(sc_Tutorial);
	}
}
