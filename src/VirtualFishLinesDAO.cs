/*
 * Turns a fish line table row into a FishLine record with its index and sell price; an unknown
 * index gives ERR_FISH_LINE_NOT_EXIST and null.
 */
using UnityEngine;

public class VirtualFishLinesDAO
{
	public FishLine readFishLineByIdx(
		int uidx,
		long fishLineIdx,
		out eServerError error)
	{
		error = eServerError.ERR_NONE;
		TBFishLine tbFishLine = TableManager.Instance.GetFishLine(fishLineIdx);
		if (tbFishLine == null)
		{
			error = eServerError.ERR_FISH_LINE_NOT_EXIST;
			return null;
		}

		return new FishLine()
		{
			idx = tbFishLine.Idx,
			sell_price = tbFishLine.SellPrice
		};
	}

	public class FishLine : VirtualItemDAO
	{

	}
}
