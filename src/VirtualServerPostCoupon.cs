/*
 * Redeems a coupon code. It looks up the upper-cased code and refuses a coupon whose Idx is
 * already recorded as used. It then marks it used and sends its reward to the user's gift box,
 * answering isGift = 1.
 */
using UnityEngine;

public class VirtualServerPostCoupon : VirtualServerPost
{
    public VirtualServerPostCoupon() { }

    public override string post(string sendPacket)
    {
        CS_Coupon cs = fromJson<CS_Coupon>(sendPacket);

        // Upper-casing first means codes that differ only in letter case find the same coupon.
        string upperCouponCode = cs.coupon_code.ToUpper();

        eServerError error;
        VirtualCouponsDAO dao = new VirtualCouponsDAO();
        TBCoupon tbCoupon = dao.getCouponData(upperCouponCode, out error);
        if (isFail(error)) return toError(error);

        // Usage is checked and recorded by coupon Idx alone, with no user index. The coupon is
        // marked used before the reward is sent.
        if (dao.isUsedCouponCode(tbCoupon.Idx)) return toError(eServerError.ERR_USED_COUPON_CODE);

        dao.addUsedCoupon(tbCoupon.Idx);

        VirtualUserGiftBoxesDAO dao7 = new VirtualUserGiftBoxesDAO();
        dao7.sendCouponReward(cs.uidx, tbCoupon);

        SC_Coupon sc = new SC_Coupon();
        sc.isGift = 1;
        return toJson(sc);
    }
}
