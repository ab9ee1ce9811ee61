/*
 * Turns a fish bait table row into a FishBait record that carries its index, sell price, and grade
 * and rare option strings; an unknown index gives ERR_FISH_BAIT_NOT_EXIST and null.
 */
using UnityEngine;

public class VirtualFishBaitsDAO
{
    public FishBait readFishBaitByIdx(
        int uidx,
		long fishBaitIdx,
        out eServerError error)
    {
        error = eServerError.ERR_NONE;
        TBFishBait tbFishBait = TableManager.Instance.GetFishBait(fishBaitIdx);
        
        if (tbFishBait == null)
        {
            error = eServerError.ERR_FISH_BAIT_NOT_EXIST;
            return null;
        }

        return new FishBait()
        {
			  idx = tbFishBait.Idx,
			  sell_price = tbFishBait.SellPrice,
			  option_grade = tbFishBait.OptionGrade,
			  option_rare = tbFishBait.OptionRare
        };
    }

	public class FishBait : VirtualItemDAO
	{
		public string option_grade;
		public string option_rare;
	}
}
