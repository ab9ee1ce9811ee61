/*
 * Holds purchases and store text keyed by shop index. BuyProduct answers through its callback.
 */
using System;

public interface IPurchaseClient
{
    bool IsDebug { get; set; }

    void Init();

    void BuyProduct(long shopIdx, Action<bool, long> callback);

    string GetTitle(long shopIdx);

    string GetPrice(long shopIdx);
}
