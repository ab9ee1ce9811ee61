/*
 * Returns payment_class read from VirtualUserTotalPaymentClassDB.get() unchanged.
 */
using UnityEngine;

public class VirtualUserPaymentsDAO {
//Read user total payment
    public int readUserTotalPayment(int uidx) {
        VirtualUserTotalPaymentClassDB userClass = VirtualUserTotalPaymentClassDB.get();
        return userClass.payment_class;
    }
}
