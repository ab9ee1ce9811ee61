/*
 * Processes an in-app purchase. It rejects a receipt already logged for the user, or a once-only
 * store item the user has already bought. It then verifies the receipt and signature, looks up the
 * store goods for the user's level and records the purchase. The reply carries the updated cash,
 * gold, hook, auto count and retry count.
 */
using UnityEngine;


public class VirtualServerPostPayment : VirtualServerPost {
	public VirtualServerPostPayment() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_Payment cs = fromJson<CS_Payment> (sendPacket);

		string region = cs.region;
		string store = cs.store;
		long store_idx = cs.store_idx;
		string payment_id = cs.p_id;
		string receipt = cs.receipt;
		string signature = cs.signature;

		eServerError error;

		VirtualLogUserPaymentsDAO virtualUserPaymentsDAO = new VirtualLogUserPaymentsDAO ();
		// Both duplicate checks return ERR_ALREADY_EXIST_RECEIPT, so the client receives the same
		// code for a reused receipt and a repeated once-only purchase.
		if(virtualUserPaymentsDAO.checkSameReceipt(cs.uidx, cs.receipt)) {
			return toError(eServerError.ERR_ALREADY_EXIST_RECEIPT);
		}

		if(virtualUserPaymentsDAO.checkAlreadyBuyOnlyOnce(cs.uidx, cs.store_idx)) {
			return toError(eServerError.ERR_ALREADY_EXIST_RECEIPT);
		}

		VirtualInAppVerifyReceiptGooglePlay inAppVerifyReceiptGooglePlay = new VirtualInAppVerifyReceiptGooglePlay ();
		if(!inAppVerifyReceiptGooglePlay.verify(receipt, signature)) {
			return toError(eServerError.ERR_INVALID_RECEIPT);
		}
		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualUserGameDB virtualUserGame = virtualUserGameDAO.readUserGame (cs.uidx);
		
		VirtualStoresDAO virtualStoresDAO = new VirtualStoresDAO ();
		VirtualStoresDAO.StoreGoods storeGood = virtualStoresDAO.readStoreItemByItemIdx (cs.uidx, store_idx, virtualUserGame.level, out error);
		if(isFail(error)) {
			return toError(error);
		}

		// The request's purchase details are attached to the goods object before it is passed to
		// buyInAppItem.
		storeGood.region = region;
		storeGood.store = store;
		storeGood.payment_id = payment_id;
		storeGood.receipt = receipt;
		storeGood.signature = signature;
		virtualUserPaymentsDAO.buyInAppItem (cs.uidx, storeGood);

		// The game record is read again so the reply reflects what the purchase granted.
		virtualUserGame = virtualUserGameDAO.readUserGame (cs.uidx);

		SC_Payment sc = new SC_Payment ();
		sc.cash = virtualUserGame.cash;
		sc.gold = virtualUserGame.gold;
		sc.hook = virtualUserGame.hook;

		// VIP fields are always sent as 0. isGift is 1 only when the goods' item_type is "p".
		sc.vip_level = 0;
		sc.vip_exp = 0;
		sc.vip_max_exp = 0;
		sc.auto_count = virtualUserGame.auto_count;
		sc.retry_count = virtualUserGame.retry_count;

		sc.store_idx = store_idx;
		sc.isGift = storeGood.item_type.Equals("p") ? 1 : 0;

		return toJson (sc);
	}
}
