using UnityEngine;

public class VirtualTimeEventDAO
{
	/// <summary>
	/// Has no body; calling it changes nothing.
	/// </summary>
	public void giveUserTimeEventReward(string uidx)
	{
	}
}
