using UnityEngine;
using System.Collections.Generic;
using System;

#if USE_VIRTUAL_SERVER
public class VirtualLogUserPaymentsDAO {

public VirtualLogUserPaymentsDAO() {}

public bool checkSameReceipt(int uidx, string receipt)
{
	VirtualLogUserPaymentDB logUserPaymentDB = VirtualLogUserPaymentDB.get();
	return logUserPaymentDB.payments.Exists(x => x.receipt == receipt);
}

public bool checkAlreadyBuyOnlyOnce(int uidx, long storeIdx)
{
	VirtualLogUserPaymentDB logUserPaymentDB = VirtualLogUserPaymentDB.get();
	if (logUserPaymentDB.buyOnlyOnces == null)
		return false;
	return logUserPaymentDB.buyOnlyOnces.Exists(x => x == storeIdx);
}

public void buyInAppItem(int uidx, VirtualStoresDAO.StoreGoods storeInfo)
{
	VirtualLogUserPaymentDB logUserPaymentDB = VirtualLogUserPaymentDB.get();
	logUserPaymentDB.addPayment(uidx, storeInfo);

	VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
	if (storeInfo.item_type.Equals("p"))
	{
		VirtualUserGiftBoxesDAO userGiftBoxesDAO = new VirtualUserGiftBoxesDAO();

		List<TBPackageItem> packageItemList = SingletonMonoBehaviour<TableManager>.Instance.GetPackageItemList(storeInfo.package_idx);
		foreach (TBPackageItem packageItem in packageItemList)
		{
			userGiftBoxesDAO.sendReward(uidx, "package item", packageItem.ItemType, packageItem.ItemIdx, packageItem.ItemCount);
		}

		VirtualPackageDB virtualPackageDB = VirtualPackageDB.get();
		virtualPackageDB.setPurchase(storeInfo.package_idx);
		VirtualDB.update<VirtualPackageDB>(virtualPackageDB);
	}
	else if (storeInfo.item_type.Equals("c"))
	{
		userGameDB.cash += (int)storeInfo.item_count;
		userGameDB.cash += (int)storeInfo.bonus_count;
	}
	else if (storeInfo.item_type.Equals("g"))
	{
		userGameDB.gold += storeInfo.item_count;
		userGameDB.gold += (int)storeInfo.bonus_count;
	}

	if (userGameDB.remove_ads == 0)
	{
		TBStore buyDataFromTable = SingletonMonoBehaviour<TableManager>.Instance.GetStore(storeInfo.idx);
		if (buyDataFromTable.RemoveAds == 1)
			userGameDB.remove_ads = 1;
	}

	VirtualDB.update<VirtualUserGameDB>(userGameDB);
}

}
#endif
