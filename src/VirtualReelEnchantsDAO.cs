/*
 * Looks up one reel enchant row in the table manager and copies its columns into a new
 * ReelEnchant. A missing row is reported through the out error code with a null result instead of
 * an exception.
 */
using UnityEngine;

public class VirtualReelEnchantsDAO
{
	/// <summary>
	/// Adds the reel-only option columns to the shared enchant fields; readReelEnchantByIdx never
	/// sets the inherited item_count.
	/// </summary>
	public class ReelEnchant : VirtualItemEnchantDAO
	{
		public long option_gold;
		public long option_exp;
		public long option_fever_skill;
	};

	public ReelEnchant readReelEnchantByIdx(int uidx, long reelEnchantIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(reelEnchantIdx);
		if (reelEnchant == null)
		{
			// Callers must check error before using the result, because null is returned here.
			error = eServerError.ERR_REEL_NOT_EXIST;
			return null;
		}

		return new ReelEnchant()
		{
			idx = reelEnchant.Idx
			, durability = reelEnchant.Durability
			, sell_price = reelEnchant.SellPrice
			, repair_price = reelEnchant.RepairPrice
			, n_ptg = reelEnchant.NPtg
			, n_mat_idx = reelEnchant.NMatIdx
			, n_mat_count = reelEnchant.NMatCount
			, p_ptg = reelEnchant.PPtg
			, p_mat_idx = reelEnchant.PMatIdx
			, p_mat_count = reelEnchant.PMatCount
			, m_ptg = reelEnchant.MPtg
			, m_mat_idx = reelEnchant.MMatIdx
			, m_mat_count = reelEnchant.MMatCount
			, option_gold = reelEnchant.OptionGold
			, option_exp = reelEnchant.OptionExp
			, option_fever_skill = reelEnchant.OptionFeverSkill
			, next_idx = reelEnchant.NextIdx
		};
	}
}
