/*
 * Defines the booster item record, which is a VirtualItemDAO with a type and a value, along with
 * the numbers for booster types.
 */
using UnityEngine;

public class VirtualBoostersDAO
{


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

		// Values of type; 6 (the gold booster) was dropped.
		public enum eType
		{
			GRADE_A = 1,
			GRADE_S,
			GRADE_SS,
			GRADE_SSS,
			RARE_4,
			/// <summary>
			/// The explicit 7 restarts the numbering, so ROD_DAMAGE is 8 and POWER_SKILL is 9.
			/// </summary>
			REEL_DAMAGE = 7,
			ROD_DAMAGE,
			POWER_SKILL,
		}

	}
}
