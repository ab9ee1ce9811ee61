/*
 * Checks coupon codes against the coupon table and records used coupon indices in VirtualCouponDB,
 * saving each addition through VirtualDB.update.
 */
using UnityEngine;

public class VirtualCouponsDAO
{
	public TBCoupon getCouponData(string couponCode, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		// An empty code and an unknown code both yield ERR_INVALID_COUPON_CODE and null.
		if (string.IsNullOrEmpty(couponCode))
		{
			error = eServerError.ERR_INVALID_COUPON_CODE;
			return null;
		}

		TBCoupon coupon = TableManager.Instance.GetCoupon(couponCode);
		if (coupon == null) {
			error = eServerError.ERR_INVALID_COUPON_CODE;
			return null;
		}

		return coupon;
	}


	public bool isUsedCouponCode(long couponIdx)
	{

		var db = VirtualCouponDB.get();
		return db.usedIdx.Exists(x => x == couponIdx);
	}

	public void addUsedCoupon(long couponIdx)
	{
		var db = VirtualCouponDB.get();
		// Nothing here checks for an existing entry; isUsedCouponCode is the test for a prior use.
		db.usedIdx.Add((int)couponIdx);
		VirtualDB.update(db);
	}

}
