using UnityEngine;

/// <summary>
/// Booster lookup for the virtual server.
/// </summary>
public class VirtualBoostersDAO
{


	/// <summary>
	/// Always returns null with ERR_NONE.
	/// </summary>
	public Booster readBoosterByIdx(
		int uidx,
		long boostIdx,
		out eServerError error)
	{
		error = eServerError.ERR_NONE;
		Booster booster = null;

		return booster;
	}

	public class Booster : VirtualItemDAO
	{
		public long type;
		public long value;

	}
}
