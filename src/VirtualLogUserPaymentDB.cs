/*
 * Logs completed purchases and the store indexes of one-time products. addPayment copies the
 * purchase details into a new record, appends it, notes one-time products and then saves through
 * VirtualDB.update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class VirtualLogUserPaymentDB : VirtualDB
{   
    public override string dbKey { get { return VirtualDBKeys.LogUserPaymentDB; } }

    [Serializable]
    public class Payment
    {
        public long user_idx;
        public string store;
        public long store_idx;
        public long store_price;
        public string payment_id;
        public string receipt;
        public string signature;
        public string region;
    }

    public List<Payment> payments;

    // 1회용 구매상품 리스트 
    public List<long> buyOnlyOnces;

    public static VirtualLogUserPaymentDB create(int id)
    {
        VirtualLogUserPaymentDB db = new VirtualLogUserPaymentDB();
        db.payments = new List<Payment>();
        db.buyOnlyOnces = new List<long>();
        VirtualDB.create(db);
        return db;
    }

    public static VirtualLogUserPaymentDB get()
    {
        return VirtualDB.get<VirtualLogUserPaymentDB>(VirtualDBKeys.LogUserPaymentDB);
    }


    /// <summary>
    /// Assumes payments is not null, while buyOnlyOnces is created on demand so data loaded without
    /// it still works. A product counts as one-time only when only_once equals 1. Buying it again
    /// appends its idx again.
    /// </summary>
    public void addPayment(int uidx, VirtualStoresDAO.StoreGoods storeInfo)
    {
        VirtualLogUserPaymentDB.Payment payment = new VirtualLogUserPaymentDB.Payment();
        payment.user_idx = uidx;
        payment.store = storeInfo.store;
        payment.store_idx = storeInfo.idx;
        payment.store_price = storeInfo.store_price;
        payment.payment_id = storeInfo.payment_id;
        payment.receipt = storeInfo.receipt;
        payment.signature = storeInfo.signature;
        payment.region = storeInfo.region;
        payments.Add(payment);

        if (storeInfo.only_once.Equals(1))
        {
            if (this.buyOnlyOnces == null)
            {
                this.buyOnlyOnces = new List<long>();
            }
            this.buyOnlyOnces.Add(storeInfo.idx);
        }

        VirtualDB.update(this);
    }
}
