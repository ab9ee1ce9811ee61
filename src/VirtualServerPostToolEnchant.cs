/*
 * Enchants a user's tool in one of three ways chosen by the request type: "m" spends master
 * tickets, "p" spends premium tickets, and any other value spends gold. It reads the tool's
 * enchant info first and checks the matching cost. It then calls the matching enchant method and
 * reports "s" or "f" from that method's bool result.
 */
using System;
using UnityEngine;
using static Global;

public class VirtualServerPostToolEnchant : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_ToolEnchant cs_ToolEnchant = fromJson<CS_ToolEnchant>(sendPacket);

		eServerError outEsError;

		VirtualUserToolInventoriesDAO vutvDao = new VirtualUserToolInventoriesDAO();
		VirtualUserToolInventoriesDAO.EnchantInfo enchantInfo = vutvDao.readUserToolEnchantInfoByIdx(cs_ToolEnchant.uidx, cs_ToolEnchant.item_idx, out outEsError);
		if(isFail(outEsError))
		{
			return toError(outEsError);
		}

		string enchant_type = cs_ToolEnchant.type;
		// The type is compared with Equals, so it must not be null. An unknown or empty type takes
		// the gold branch in both the cost check and the enchant dispatch.
		if(enchant_type.Equals("m"))
		{
			VirtualUserItemInventoriesDAO vuiiDao = new VirtualUserItemInventoriesDAO();
			VirtualInventoryItem enchantItem = vuiiDao.readUserItemByItemIdxAndType(cs_ToolEnchant.uidx, "ticket", enchantInfo.m_mat_idx);

			// A missing ticket row counts as not enough; for example, needing 2 tickets while
			// holding 1 fails here.
			if(enchantItem == null || enchantItem.item_count < enchantInfo.m_mat_count)
			{
				return toError(eServerError.ERR_NOT_ENOUGH_MASTER_ENCHANT_TICKET);
			}
		}
		else if(enchant_type == "p")
		{
			VirtualUserItemInventoriesDAO vuiiDao = new VirtualUserItemInventoriesDAO();
			VirtualInventoryItem enchantItem = vuiiDao.readUserItemByItemIdxAndType(cs_ToolEnchant.uidx, "ticket", enchantInfo.p_mat_idx);
			if(enchantItem == null || enchantItem.item_count < enchantInfo.p_mat_count)
			{
				return toError(eServerError.ERR_NOT_ENOUGH_PREMIUM_ENCHANT_TICKET);
			}
		}
		else
		{
			VirtualUserGameDAO vugDao = new VirtualUserGameDAO();
			// For a normal enchant, n_mat_count is used as the gold amount.
			vugDao.checkUserHaveEnoughGold(cs_ToolEnchant.uidx, enchantInfo.n_mat_count, out outEsError);
			if(isFail(outEsError))
			{
				return toError(outEsError);
			}
		}

		bool result = false;

		if(enchant_type == "m")
		{
			result = vutvDao.enchantMaster(cs_ToolEnchant.uidx, enchantInfo, out outEsError);
		}
		else if(enchant_type == "p")
		{
			result = vutvDao.enchantPremium(cs_ToolEnchant.uidx, enchantInfo, out outEsError);
		}
		else
		{
			result = vutvDao.enchantNormal(cs_ToolEnchant.uidx, enchantInfo, out outEsError);
		}

		// An error from the enchant call takes precedence over its bool, so a failed call returns
		// the error rather than "f".
		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		SC_ToolEnchant sc_ToolEnchant = new SC_ToolEnchant();
		if(result)
		{
			sc_ToolEnchant.enchant = "s";
		}
		else
		{
			sc_ToolEnchant.enchant = "f";
		}

		return toJson(sc_ToolEnchant);
	}
}
