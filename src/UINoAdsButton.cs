/*
 * Buys a store product and, if the bought entry has RemoveAds set to 1, hides this button and the
 * lobby's ad controls. checkNoAds applies the same hiding from AdManager's current flag.
 */
using UnityEngine;
using static Global;

public class UINoAdsButton : MonoBehaviour {
	public void onClick()
	{
		// Pause ads are held back while the purchase is open; the callback clears the flag
		// whatever the result.
		SingletonMonoBehaviour<AdManager>.Instance.tempHidePauseAds = true;
		SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProduct(8L, this.CashBuyProductCallBack);
	}
	
	void CashBuyProductCallBack(bool success, long storeIdx)
	{
		SingletonMonoBehaviour<AdManager>.Instance.tempHidePauseAds = false;
		if(success)
		{
			string msg = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_ui_buy_01");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(msg);
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			
			checkRemoveAds(storeIdx);
		}
	}
	
	public void checkRemoveAds(long storeIdx)
	{
		CDebug.logFormat("checkRemoveAds(), storeIdx {0}", storeIdx);
		TBStore store = SingletonMonoBehaviour<TableManager>.Instance.GetStore(storeIdx);
		// setRemoveAds receives the table value even when it is false, but hiding happens only
		// when it is true.
		bool isRemoveAds = (store.RemoveAds == 1) ? true : false;
		SingletonMonoBehaviour<AdManager>.Instance.setRemoveAds(isRemoveAds);
		
		if(isRemoveAds)
		{
			setNoAds();
		}
	}
	
	private void setNoAds()
	{
		gameObject.SetActive(false);
		LobbyRootViewController viewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController();
		if (null != viewController)
		{
			viewController.setNoAds();
		}
	}
	
	public void checkNoAds()
	{
		if (SingletonMonoBehaviour<AdManager>.Instance.removeAds)
		{
			setNoAds();
		}
	}
}
