/*
 * Holds static UI helpers for equipment: an enchant-level check for evolution and the summed
 * damage of rod, reel and fishing line.
 */
using UnityEngine;

public class UIHelper
{
	#region CHECK ENABLE EVOLUTION
	/// <summary>
	/// 장비의 진화 체크
	/// </summary>
	public static bool isEnablItemEvolution(long enchantLevel)
	{
		bool isEnableEvolution		= false;
		
		// The range is inclusive: levels 5 through 10 return true, while 4 and 11 return false.
		if(5 <= enchantLevel && 10 >= enchantLevel)
		{
			isEnableEvolution		= true;
		}
		
		return isEnableEvolution;
	}
	#endregion
	
	#region ITEM TOTAL DAMAGE
	public static long GetItemTotalDamage(long rodItemIdx = 0, long reelItemIdx = 0, long fishLineItemIdx = 0)
	{
		long totalDamage			= 0;
		
		EquipTool rodEquipTool		= SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
		EquipTool reelEquipTool		= SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
		EquipItem fishLineItem		= SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());

		// For each slot an argument of 0 means the equipped item is used if it is in use, and any
		// nonzero argument overrides it; for example rodItemIdx 0 with an equipped rod 101 uses
		// 101, while reelItemIdx 205 uses 205 whatever is equipped.
		long nowRodItemIdx			= 0;
		long nowReelItemIdx			= 0;
		long nowFishLineItemIdx		= 0;
		
		if(rodEquipTool.IsUse && rodItemIdx == 0)
		{
			nowRodItemIdx			= rodEquipTool.ItemIdx;
		}
		else
		{
			nowRodItemIdx			= rodItemIdx;
		}
		
		if(reelEquipTool.IsUse && reelItemIdx == 0)
		{
			nowReelItemIdx			= reelEquipTool.ItemIdx;
		}
		else
		{
			nowReelItemIdx			= reelItemIdx;
		}
		
		if(fishLineItem.IsUse && fishLineItemIdx == 0)
		{
			nowFishLineItemIdx		= fishLineItem.ItemIdx;
		}
		else
		{
			nowFishLineItemIdx		= fishLineItemIdx;
		}
			
		//대미지 플러스 처리
		if(0 < nowRodItemIdx)
		{
			TBRodEnchant tbRodEnchant		= SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(nowRodItemIdx);
			
			if(tbRodEnchant != null)
			{
				totalDamage 	+= tbRodEnchant.Damage;
			}
		}
		
		if(0 < nowReelItemIdx)
		{
			TBReelEnchant tbReelEnchant		= SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(nowReelItemIdx);
			
			if(tbReelEnchant != null)
			{
				totalDamage 	+= tbReelEnchant.Damage;
			}
		}
		
		if(0 < nowFishLineItemIdx)
		{
			TBFishLine tbFishLine			= SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(nowFishLineItemIdx);
			
			if(tbFishLine != null)
			{
				totalDamage 	+= tbFishLine.Damage;
			}
		}
		
		return totalDamage;
	}
	#endregion
}
