/*
 * Answers requests in-process by URL path. initialize fills a table that maps each path to a
 * VirtualServerPost handler. post looks up the path, passes the request text to its handler and
 * returns the handler's JSON reply. When the reply's code is ERR_NONE, the VirtualDBManager
 * singleton is told to update its DB. initialize must run before post, or every lookup misses. It
 * must also run only once, because Dictionary.Add throws on a key that already exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VirtualServer
{
    /// <summary>
    /// Each entry holds one handler instance, which is shared by every call to that path.
    /// </summary>
    Dictionary<string, VirtualServerPost> m_posts = new Dictionary<string, VirtualServerPost>();

    public VirtualServer()
    {
    }

    public void initialize()
    {
        initPosts();
    }

    void initPosts()
    {
        // Each Add throws on a repeated key, so a path can appear only once. The same handler type
        // can still serve two paths, as the item equip entries do.
        m_posts.Add("/login", new VirtualServerPostLogin());
        m_posts.Add("/lobby", new VirtualServerPostLobby());
        m_posts.Add("/event/attendance", new VirtualServerPostAttendance());
        m_posts.Add("/event/attendance/reward", new VirtualServerPostAttendanceReward());
        m_posts.Add("/package", new VirtualServerPostPackage());
        m_posts.Add("/tutorial", new VirtualServerPostTutorial());
        m_posts.Add("/tutorial/reward", new VirtualServerPostTutorialReward());
        m_posts.Add("/bag", new VirtualServerPostBag());
        m_posts.Add("/bag/extend", new VirtualServerPostBagExtend());
        m_posts.Add("/fishing/auto", new VirtualServerPostFishingAuto());
        m_posts.Add("/fishing/go", new VirtualServerPostFishingGo());
        m_posts.Add("/fishing/ground", new VirtualServerPostFishingGround());
        m_posts.Add("/fishing/sell", new VirtualServerPostFishingSell());
        m_posts.Add("/fishing/throw", new VirtualServerPostFishingThrow());
        m_posts.Add("/fishing/throw/retry", new VirtualServerPostFishingThrowRetry());
        m_posts.Add("/fishing/waterTank", new VirtualServerPostFishingWaterTank());
        m_posts.Add("/minimum/maxdate/watertanks", new VirtualServerPostMinimumMaxDateByWaterTanks());       
        m_posts.Add("/fishing/end", new VirtualServerPostFishingEnd());
        m_posts.Add("/share/count", new VirtualServerPostShareCount());
        m_posts.Add("/share/sns", new VirtualServerPostShareSns());
        m_posts.Add("/aquariums", new VirtualServerPostAquariums());
        m_posts.Add("/aquarium/buy", new VirtualServerPostAquariumBuy());
        m_posts.Add("/aquarium/extend", new VirtualServerPostAquariumExtend());
        m_posts.Add("/fishes", new VirtualServerPostFishes());
        m_posts.Add("/fish/sell", new VirtualServerPostFishSell());
        m_posts.Add("/fish/sell/all", new VirtualServerPostFishSellAll());
        m_posts.Add("/fish/sell/max", new VirtualServerPostFishSellMax());
        m_posts.Add("/fishBook", new VirtualServerPostFishBook());
        m_posts.Add("/fishBook/map", new VirtualServerPostFishBookMap());
        m_posts.Add("/fishBook/reward", new VirtualServerPostFishBookReward());
        m_posts.Add("/tool/repair", new VirtualServerPostToolRepair());
        m_posts.Add("/tool/enchant", new VirtualServerPostToolEnchant());
        m_posts.Add("/tool/evolution", new VirtualServerPostToolEvolution());
        m_posts.Add("/tool/ticket", new VirtualServerPostToolTicket());
        m_posts.Add("/ads/gold", new VirtualServerPostAdsGold());
        m_posts.Add("/ads/hook", new VirtualServerPostAdsHook());
        m_posts.Add("/ads/cash", new VirtualServerPostAdsCash());
        m_posts.Add("/ads/freeGift", new VirtualServerPostAdsFreeGift());
        m_posts.Add("/ads/levelUp", new VirtualServerPostAdsLevelUp());
        // This key has a leading slash like the others, so a lookup of "/ads/roulette" matches it;
        // lookups are exact string matches.
        m_posts.Add("/ads/roulette", new VirtualServerPostAdsRoulette());
        m_posts.Add("/materials", new VirtualServerPostMaterials());
        m_posts.Add("/materials/all", new VirtualServerPostMaterialsAll());
        m_posts.Add("/item/equip", new VirtualServerPostItemEquip());
        // Uses the same handler type as /item/equip, but as a separate instance.
        m_posts.Add("/item/equipped/change", new VirtualServerPostItemEquip());
        m_posts.Add("/item/sell", new VirtualServerPostItemSell());
        m_posts.Add("/item/use/exp", new VirtualServerPostItemUseExp());
        m_posts.Add("/item/use/material", new VirtualServerPostItemUseMaterial());
        m_posts.Add("/item/use/growup", new VirtualServerPostItemUseGrowup());
        m_posts.Add("/item/clear/count", new VirtualServerPostItemClearCount());
        m_posts.Add("/shop", new VirtualServerPostShop());
        m_posts.Add("/vipshop", new VirtualServerPostVipShop());
        m_posts.Add("/shop/buy", new VirtualServerPostShopBuy());
        m_posts.Add("/shop/hook", new VirtualServerPostShopHook());
        m_posts.Add("/store/gold", new VirtualServerPostStoreGold());
        m_posts.Add("/store/cash", new VirtualServerPostStoreCash());
        m_posts.Add("/store/sale", new VirtualServerPostStoreSale());
        m_posts.Add("/chest/enter", new VirtualServerPostChestEnter());
        m_posts.Add("/chest/luxury", new VirtualServerPostChestLuxury());
        m_posts.Add("/chest/normal", new VirtualServerPostChestNormal());
        m_posts.Add("/chest/continuous/luxury", new VirtualServerPostChestContinuousLuxury());
        m_posts.Add("/chest/continuous/normal", new VirtualServerPostChestContinuousNormal());
        m_posts.Add("/gifts", new VirtualServerPostGifts());
        m_posts.Add("/gift/receive", new VirtualServerPostGiftReceive());
        m_posts.Add("/gift/receive/all", new VirtualServerPostGiftReceiveAll());
        m_posts.Add("/messages", new VirtualServerPostMessages());
        m_posts.Add("/friends", new VirtualServerPostFriends());
        m_posts.Add("/friend/recommend", new VirtualServerPostFriendRecommend());
        m_posts.Add("/contest/go", new VirtualServerPostContestGo());
        m_posts.Add("/item/buy", new VirtualServerPostItemBuy());
        m_posts.Add("/item/buy/info", new VirtualServerPostItemBuyInfo());
        m_posts.Add("/user/enteredMap", new VirtualServerPostEnteredMap());
        m_posts.Add("/coupon", new VirtualServerPostCoupon());
        m_posts.Add("/payment", new VirtualServerPostPayment());
        m_posts.Add("/moregames/timer", new VirtualServerMoreGamesTimer());
        m_posts.Add("/moregames/reward", new VirtualServerMoreGamesReward());
        m_posts.Add("/ranking/reward", new VirtualServerPostRankingReward());

        // Paths are flat strings. /chest/luckybox is listed apart from the other /chest entries
        // but is matched the same way.
        m_posts.Add("/enoughinventoryfreespace", new VirtualServerPostEnoughInventoryFreeSpace());
        m_posts.Add("/chest/luckybox", new VirtualServerPostLuckyBox());
        m_posts.Add("/caughtfish", new VirtualServerPostCaughtFish());
        m_posts.Add("/caughtfish/count", new VirtualServerPostCaughtFishCount());
        m_posts.Add("/weeklyfishes/list", new VirtualServerPostWeeklyFishesList());
        m_posts.Add("/weeklyfishes/reward", new VirtualServerPostWeeklyFishesReward());
        m_posts.Add("/weeklyfishes/regist", new VirtualServerPostWeeklyFishesRegist());

    }

    /// <summary>
    /// Returns the handler's reply text. error is set only when no handler matches the path, and
    /// the return value is then null.
    /// </summary>
    public string post(string url, string sendPacket, out string error)
    {
        error = null;

        VirtualServerPost _post = getPost(url);
        if (_post == null)
        {
            error = "Not found post";
            return null;
        }

        // Declared outside the try, so the text survives an exception raised after the handler
        // returns.
        string _result = null;
        
        try
        {
            _result = _post.post(sendPacket);
            
            // Only the code field is read, through SC_Base, whatever the concrete reply type is.
            SC_Base _sc = JsonUtility.FromJson<SC_Base>(_result);

            // For example, a reply whose code equals ERR_NONE triggers one updateDB call. Any
            // other code returns the reply unchanged and with no update.
            if (_sc.code == (int)eServerError.ERR_NONE)
            {
                SA_NonMonoSingleton<VirtualDBManager>.Instance.updateDB();
            }
        }
        catch (Exception _e)
        {
            // Exceptions are logged and swallowed, and error stays null. The caller gets whatever
            // text the handler returned before the throw, or null if the handler itself threw.
            Debug.LogErrorFormat("Exception virtual post : {0}", _e.ToString());
        }

        return _result;
    }

    /// <summary>
    /// Returns null for an unknown path instead of throwing. post turns that into the Not found
    /// post error.
    /// </summary>
    VirtualServerPost getPost(string url)
    {
        VirtualServerPost _post = null;

        if (m_posts.TryGetValue(url, out _post) == false)
        {
            return null;
        }

        return _post;
    }
}
