/*
 * Turns a ground bait table row into a GroundBait record with its index, sell price, and grade and
 * rare option strings; an unknown index gives ERR_GROUND_BAIT_NOT_EXIST and null.
 */
using UnityEngine;

public class VirtualGroundBaitsDAO
{

    public GroundBait readGroundBaitByIdx(
        int uidx,
        long groundBaitIdx,
        out eServerError error)
    {
        error = eServerError.ERR_NONE;

        TBGroundBait tbGroundBait = TableManager.Instance.GetGroundBait(groundBaitIdx);
        if (tbGroundBait == null)
        {
            error = eServerError.ERR_GROUND_BAIT_NOT_EXIST;
            return null;
        }

        return new GroundBait()
        {
            idx = tbGroundBait.Idx,
            sell_price = tbGroundBait.SellPrice,
            option_grade = tbGroundBait.OptionGrade,
			option_rare = tbGroundBait.OptionRare

        };
    }

    /// <summary>
    /// Holds the same fields as FishBait but is declared on its own.
    /// </summary>
    public class GroundBait : VirtualItemDAO
    {
        public string option_grade;
        public string option_rare;
    }
}
