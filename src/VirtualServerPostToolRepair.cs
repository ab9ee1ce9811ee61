/*
 * Repairs a user's rod or reel for gold. It reads the tool, loads the enchant record for its item
 * index and copies the tool's current count onto that record. It then charges for the missing
 * durability and replies with balances and the tool row, both read back after the repair.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostToolRepair : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_ToolRepair cs_ToolRepair = fromJson<CS_ToolRepair>(sendPacket);

		eServerError outEsError;

		VirtualUserToolInventoriesDAO vutvDao = new VirtualUserToolInventoriesDAO();
		VirtualInventoryItem item = vutvDao.readUserToolByIdx(cs_ToolRepair.uidx, cs_ToolRepair.item_idx, out outEsError);

		if(isFail(outEsError))
		{
			return toError(outEsError);
		}

		// Rod and reel enchant records are both held through the VirtualItemEnchantDAO type, so
		// the cost step and repairUserTool treat them alike.
		VirtualItemEnchantDAO toolEnchant = null;
		if(item.item_type == "reel")
		{
			VirtualReelEnchantsDAO vevDao = new VirtualReelEnchantsDAO();
			toolEnchant = vevDao.readReelEnchantByIdx(cs_ToolRepair.uidx, item.item_idx, out outEsError);

			if(isFail(outEsError))
			{
				return toError(outEsError);
			}

			toolEnchant.item_count = item.item_count;
		}
		else if(item.item_type == "rod")
		{
			VirtualRodEnchantsDAO vrvDao = new VirtualRodEnchantsDAO();
			toolEnchant = vrvDao.readRodEnchantByIdx(cs_ToolRepair.uidx, item.item_idx, out outEsError);

			if(isFail(outEsError))
			{
				return toError(outEsError);
			}

			toolEnchant.item_count = item.item_count;
		}
		else
		{
			return toError(eServerError.ERR_NOT_EXIST_TOOL_TYPE);
		}

		VirtualUserGameDAO vugDao = new VirtualUserGameDAO();

		// 내구도 닳은만큼 * 가격
		long repairCost = (toolEnchant.durability - toolEnchant.item_count) * toolEnchant.repair_price;

		// For example, durability 100, a current count of 70 and a repair_price of 5 give (100 -
		// 70) * 5 = 150 gold; a tool at full durability costs 0.
		vugDao.checkUserHaveEnoughGold(cs_ToolRepair.uidx, repairCost, out outEsError);

		if(isFail(outEsError))
		{
			return toError(outEsError);
		}

		vutvDao.repairUserTool(cs_ToolRepair.uidx, cs_ToolRepair.item_idx, toolEnchant, out outEsError);

		if(isFail(outEsError))
		{
			return toError(outEsError);
		}

		// Balances and the tool are read again so the reply reflects the repair.
		VirtualUserGameDB vugDB =  vugDao.readUserGame(cs_ToolRepair.uidx);

		item = vutvDao.readUserToolByIdx(cs_ToolRepair.uidx, cs_ToolRepair.item_idx, out outEsError);

		if(isFail(outEsError))
		{
			return toError(outEsError);
		}

		SC_ToolRepair sc_ToolRepair = new SC_ToolRepair();
		sc_ToolRepair.cash	= vugDB.cash;
		sc_ToolRepair.gold	= vugDB.gold;
		sc_ToolRepair.user_item_idx	= item.idx;
		sc_ToolRepair.item_type = item.item_type;
		sc_ToolRepair.item_idx	= item.item_idx;
		sc_ToolRepair.item_count = item.item_count;

		return toJson(sc_ToolRepair);
	}
}
