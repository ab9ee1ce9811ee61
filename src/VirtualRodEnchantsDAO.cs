/*
 * Looks up one rod enchant row in the table manager and copies its columns into a new RodEnchant.
 * A missing row is reported through the out error code with a null result instead of an exception.
 */
using UnityEngine;

public class VirtualRodEnchantsDAO
{
	/// <summary>
	/// Adds the rod-only option columns; option_grade and option_rare are strings, unlike the other
	/// numeric fields.
	/// </summary>
	public class RodEnchant : VirtualItemEnchantDAO
	{
		public long option_power_skill;
		public string option_grade;
		public string option_rare;
	};

	public RodEnchant readRodEnchantByIdx(int uidx, long rodEnchantIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(rodEnchantIdx);
		if (rodEnchant == null)
		{
			// Callers must check error before using the result, because null is returned here.
			error = eServerError.ERR_ROD_NOT_EXIST;
			return null;
		}

		return new RodEnchant()
		{
			idx = rodEnchant.Idx
			, durability = rodEnchant.Durability
			, sell_price = rodEnchant.SellPrice
			, repair_price = rodEnchant.RepairPrice
			, n_ptg = rodEnchant.NPtg
			, n_mat_idx = rodEnchant.NMatIdx
			, n_mat_count = rodEnchant.NMatCount
			, p_ptg = rodEnchant.PPtg
			, p_mat_idx = rodEnchant.PMatIdx
			, p_mat_count = rodEnchant.PMatCount
			, m_ptg = rodEnchant.MPtg
			, m_mat_idx = rodEnchant.MMatIdx
			, m_mat_count = rodEnchant.MMatCount
			, option_grade = rodEnchant.OptionGrade
			, option_rare =rodEnchant.OptionRare
			, option_power_skill = rodEnchant.OptionPowerSkill
			, next_idx = rodEnchant.NextIdx
		};
	}
}
