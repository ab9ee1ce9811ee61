/*
 * Builds the request bodies for a game server. Each static method packs its arguments into a new
 * Dictionary<string, object> under fixed key strings and hands that dictionary, a path string and
 * the caller's callback pair to the shared GameServer.Instance. Login goes through
 * GameServer.Instance.Login, and every other method goes through GameServer.Instance.Request.
 * Apart from Login, UserUseCur and UserUsePrev, every method puts the caller's uidx and admit_code
 * first; nothing here stores those two values, so the caller supplies them on each call. The class
 * holds no state, and each method returns void.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenderex.Network
{
    /// <summary>
    /// All members are static and each call allocates its own dictionary, so two calls never share
    /// or overwrite each other's parameters. The callbackGameObject and callBack arguments are
    /// forwarded untouched and never checked for null here.
    /// </summary>
    public class Packet
    {
        #region　로그인 요청

        /// <summary>
        /// Sends the sign-in body. It is the only method that calls GameServer.Instance.Login
        /// instead of Request. It names the player by deviceId under the key "id" rather than by
        /// uidx and admit_code.
        /// </summary>
        public static void Login(string deviceId, string platform, string platform_id, string pf_name, string pf_img, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            // Dictionary.Add throws ArgumentException when a key is already present, so each key
            // can be added only once per call; any edit that adds a key twice fails before
            // anything reaches GameServer. Null string values are accepted and stored as null.
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("id", deviceId);
            // The device and token entries are fixed literals, sent the same on every login
            // whatever the arguments are.
            parameter.Add("device", "a");
            parameter.Add("token", "off");

            // The four platform fields are added only when platform differs from "n". The string
            // comparison is ordinal and case-sensitive, so "N" and null both take this branch. For
            // example, platform "n" yields three entries (id, device, token), while any other
            // value yields seven.
            if (platform != "n")
            {
                parameter.Add("platform", platform);
                parameter.Add("platform_id", platform_id);
                parameter.Add("pf_name", pf_name);
                parameter.Add("pf_img", pf_img);
            }

            // The path "/login" is passed with the finished dictionary; the callback pair goes on
            // exactly as the caller gave it.
            GameServer.Instance.Login("/login", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region　로비 요청

        /// <summary>
        /// Smallest authenticated body: uidx, boxed from long into the object-valued dictionary,
        /// and admit_code. Many methods below build exactly this two-key body and differ only in
        /// the path they pass, for example FishingGo, Gifts, Shop and Friends.
        /// </summary>
        public static void Lobby(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            // Unlike Login, this and every later call go through Request.
            GameServer.Instance.Request("/lobby", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 유저 : 전시 / 전전시 유저 기능

        /// <summary>
        /// Identifies the player the way Login does, by device id and platform fields rather than
        /// uidx. Unlike Login, the platform fields are added unconditionally, even when platform is
        /// "n". The body is the same three keys that UserUsePrev sends.
        /// </summary>
        public static void UserUseCur(string deviceId, string platform, string platform_id, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("id", deviceId);
            parameter.Add("platform", platform);
            parameter.Add("platform_id", platform_id);

            // Only this path string distinguishes the call from UserUsePrev, so the two bodies
            // should be kept in step when a key changes.
            GameServer.Instance.Request("/user/use/cur", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Twin of UserUseCur with an identical id, platform and platform_id body, sent to
        /// /user/use/prev.
        /// </summary>
        public static void UserUsePrev(string deviceId, string platform, string platform_id, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("id", deviceId);
            parameter.Add("platform", platform);
            parameter.Add("platform_id", platform_id);

            GameServer.Instance.Request("/user/use/prev", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region 낚시 : 낚시

        /// <summary>
        /// Two-key body sent to /fishing/go. No map, bait or multiplier is included in this
        /// request.
        /// </summary>
        public static void FishingGo(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/fishing/go", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Adds map_idx to the standard pair. mapIdx is passed through as given, with no range
        /// check in this method.
        /// </summary>
        public static void FishingGround(long uidx, string admitCode, long mapIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("map_idx", mapIdx);

            GameServer.Instance.Request("/fishing/ground", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Seven-key body: the standard pair plus mul, tide, fish_bait, ground_bait and victory,
        /// added in that order.
        /// </summary>
        public static void FishingThrow(long uidx, string admitCode, long mul, long tide, string fishBait, string groudBait, long victory, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("mul", mul);
            parameter.Add("tide", tide);
            parameter.Add("fish_bait", fishBait);
            // The argument named groudBait is stored under the key "ground_bait"; only the key
            // string reaches GameServer, so renaming the argument changes nothing on the wire.
            parameter.Add("ground_bait", groudBait);
            parameter.Add("victory", victory);

            GameServer.Instance.Request("/fishing/throw", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same seven keys in the same order as FishingThrow, with only the path differing. When a
        /// field is added to one of the two, the other must get it too, or the two paths will
        /// receive different bodies.
        /// </summary>
        public static void FishingAuto(long uidx, string admitCode, long mul, long tide, string fishBait, string groudBait, long victory, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("mul", mul);
            parameter.Add("tide", tide);
            parameter.Add("fish_bait", fishBait);
            parameter.Add("ground_bait", groudBait);
            parameter.Add("victory", victory);

            GameServer.Instance.Request("/fishing/auto", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /fishing/retry. FishingThrowRetry sends the same body to a different
        /// path.
        /// </summary>
        public static void FishingRetry(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/fishing/retry", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /fishing/throw/retry. No throw settings are repeated here, unlike
        /// FishingThrow.
        /// </summary>
        public static void FishingThrowRetry(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/fishing/throw/retry", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body. The path has the mixed-case segment waterTank, while ContestWaterTank uses
        /// watertank. Each string is passed on exactly as written.
        /// </summary>
        public static void FishingWaterTank(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/fishing/waterTank", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Three keys. The isAdReward flag is turned into an integer before being stored, unlike
        /// AdsRoulette, which stores its bool unchanged.
        /// </summary>
        public static void FishingSell(long uidx, string admitCode, bool isAdReward, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            // True becomes 1 and false becomes 0, so the dictionary value is a boxed int, not a
            // bool.
            parameter.Add("ad_reward", (isAdReward == true) ? 1 : 0);

            GameServer.Instance.Request("/fishing/sell", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 용품 : 용품

        /// <summary>
        /// Two-key body to /gifts, the plural listing path. The receive calls below use the
        /// singular /gift prefix.
        /// </summary>
        public static void Gifts(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/gifts", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Adds gift_idx so one gift is named. GiftReceiveAll sends no index at all.
        /// </summary>
        public static void GiftReceive(long uidx, string admitCode, long giftIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("gift_idx", giftIdx);

            GameServer.Instance.Request("/gift/receive", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /gift/receive/all. No gift index is sent.
        /// </summary>
        public static void GiftReceiveAll(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/gift/receive/all", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// The path is /bag even though the method is named ItemBag. The body has the two standard
        /// keys.
        /// </summary>
        public static void ItemBag(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/bag", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /bag/extend. No size or count argument exists, so the request carries
        /// nothing beyond the player identification.
        /// </summary>
        public static void BagExtend(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/bag/extend", parameter, callbackGameObject, callBack);
        }


        /// <summary>
        /// Four keys: the standard pair, type and item_idx, sent to /tool/enchant. The type string
        /// is stored as given, with no check against any set of values.
        /// </summary>
        public static void ItemEnchant(long uidx, string admitCode, string type, long itemIdx, string itemType, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("type", type);
            parameter.Add("item_idx", itemIdx);

            GameServer.Instance.Request("/tool/enchant", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Three keys, the standard pair plus item_idx, sent to /tool/evolution.
        /// </summary>
        public static void ItemEvolution(long uidx, string admitCode, long itemIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", itemIdx);

            GameServer.Instance.Request("/tool/evolution", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// userItemIdx is stored under item_idx and itemType under item_type. ItemSell, ToolRepair,
        /// ItemBuy and ItemBuyInfo use the same pair of keys.
        /// </summary>
        public static void ItemEquip(long uidx, string admitCode, long userItemIdx, string itemType, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", userItemIdx);
            parameter.Add("item_type", itemType);

            GameServer.Instance.Request("/item/equip", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// userItemIdx travels as item_idx. MaterialsAll is the same request without any index.
        /// </summary>
        public static void Materials(long uidx, string admitCode, long userItemIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", userItemIdx);

            GameServer.Instance.Request("/materials", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /materials/all.
        /// </summary>
        public static void MaterialsAll(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/materials/all", parameter, callbackGameObject, callBack);
        }


        /// <summary>
        /// Four keys: the standard pair, item_idx and item_type. The body matches ToolRepair key
        /// for key, and only the path tells them apart.
        /// </summary>
        public static void ItemSell(long uidx, string admitCode, long itemIdx, string itemType, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", itemIdx);
            parameter.Add("item_type", itemType);

            GameServer.Instance.Request("/item/sell", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same four keys as ItemSell, sent to /tool/repair.
        /// </summary>
        public static void ToolRepair(long uidx, string admitCode, long itemIdx, string itemType, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", itemIdx);
            parameter.Add("item_type", itemType);

            GameServer.Instance.Request("/tool/repair", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// The booster index goes under booster_idx, not item_idx. ItemReleaseBooster builds the
        /// identical body for the opposite path.
        /// </summary>
        public static void ItemEquipBooster(long uidx, string admitCode, long userBoosterIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("booster_idx", userBoosterIdx);

            GameServer.Instance.Request("/item/equip/booster", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Mirror of ItemEquipBooster, with the same three keys sent to /item/release/booster.
        /// </summary>
        public static void ItemReleaseBooster(long uidx, string admitCode, long userBoosterIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("booster_idx", userBoosterIdx);

            GameServer.Instance.Request("/item/release/booster", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// userItemIdx again maps to item_idx. This is the same three-key shape as ItemUseMaterial
        /// further down, differing only in path.
        /// </summary>
        public static void ItemUseExp(long uidx, string admitCode, long userItemIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", userItemIdx);

            GameServer.Instance.Request("/item/use/exp", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 상점 : 상점

        /// <summary>
        /// Two-key body to /shop.
        /// </summary>
        public static void Shop(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/shop", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Adds shop_item_idx. VipShopBuy uses the same key with the /vipshop/buy path.
        /// </summary>
        public static void ShopBuy(long uidx, string admitCode, long shopItemIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("shop_item_idx", shopItemIdx);

            GameServer.Instance.Request("/shop/buy", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /shop/hook. AdsHookReward sends the same body to /ads/hook.
        /// </summary>
        public static void ShopHook(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/shop/hook", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 도감 : 도감, 도감보상


        /// <summary>
        /// Two-key body to /fishBook. This path and the next two keep the camel-case segment
        /// fishBook.
        /// </summary>
        public static void FishBook(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/fishBook", parameter, callbackGameObject, callBack);
        }
        /// <summary>
        /// Adds map_idx, the same key FishingGround uses for its map argument.
        /// </summary>
        public static void FishBookMap(long uidx, string admitCode, long mapIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("map_idx", mapIdx);

            GameServer.Instance.Request("/fishBook/map", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Four keys. fishBookIdx goes under fish_book_idx, while rewardGrade goes under the
        /// shorter key grade.
        /// </summary>
        public static void FishBookReward(long uidx, string admitCode, long fishBookIdx, long rewardGrade, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("fish_book_idx", fishBookIdx);
            parameter.Add("grade", rewardGrade);

            GameServer.Instance.Request("/fishBook/reward", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 깜짝상자 : 상자뽑기

        /// <summary>
        /// Two-key body to /chest/enter. The four chest methods below send this same body, so the
        /// path alone selects normal, luxury or a continuous variant.
        /// </summary>
        public static void ChestEnter(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/chest/enter", parameter, callbackGameObject, callBack);
        }
        
        /// <summary>
        /// Two-key body to /chest/normal.
        /// </summary>
        public static void ChestNormal(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/chest/normal", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /chest/luxury.
        /// </summary>
        public static void ChestLuxury(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/chest/luxury", parameter, callbackGameObject, callBack);
        }
        
        /// <summary>
        /// Two-key body to /chest/continuous/normal. No draw count is sent, so the request carries
        /// no repetition number.
        /// </summary>
        public static void ChestContinuousNormal(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/chest/continuous/normal", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /chest/continuous/luxury.
        /// </summary>
        public static void ChestContinuousLuxury(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/chest/continuous/luxury", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 대회 : 대회

        /// <summary>
        /// Sends a contest index under contest_idx, whereas ContestCheck, ContestRank and
        /// ContestEnter send a group index under contest_group_idx. Both are long, so passing one
        /// where the other is meant compiles and is not caught here.
        /// </summary>
        public static void ContestGo(long uidx, string admitCode, long contestIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("contest_idx", contestIdx);

            GameServer.Instance.Request("/contest/go", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Three keys with contest_group_idx, sent to /contest/check.
        /// </summary>
        public static void ContestCheck(long uidx, string admitCode, long contestGroupIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("contest_group_idx", contestGroupIdx);

            GameServer.Instance.Request("/contest/check", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same three keys as ContestCheck, sent to /contest/rank.
        /// </summary>
        public static void ContestRank(long uidx, string admitCode, long contestGroupIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("contest_group_idx", contestGroupIdx);

            GameServer.Instance.Request("/contest/rank", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same three keys as ContestCheck, sent to /contest/enter.
        /// </summary>
        public static void ContestEnter(long uidx, string admitCode, long contestGroupIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("contest_group_idx", contestGroupIdx);

            GameServer.Instance.Request("/contest/enter", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Four keys only. Unlike FishingThrow, no mul, tide or victory are sent. groudBait is
        /// again stored under ground_bait.
        /// </summary>
        public static void ContestThrow(long uidx, string admitCode, string fishBait, string groudBait, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("fish_bait", fishBait);
            parameter.Add("ground_bait", groudBait);

            GameServer.Instance.Request("/contest/throw", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same four keys as ContestThrow, sent to /contest/auto.
        /// </summary>
        public static void ContestAuto(long uidx, string admitCode, string fishBait, string groudBait, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("fish_bait", fishBait);
            parameter.Add("ground_bait", groudBait);

            GameServer.Instance.Request("/contest/auto", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /contest/retry.
        /// </summary>
        public static void ContestRetry(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/contest/retry", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /contest/throw/retry.
        /// </summary>
        public static void ContestThrowRetry(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/contest/throw/retry", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body. Unlike FishingSell, no ad_reward flag is included.
        /// </summary>
        public static void ContestSell(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/contest/sell", parameter, callbackGameObject, callBack);
        }
        /// <summary>
        /// Two-key body to /contest/watertank, with the segment entirely in lower case.
        /// </summary>
        public static void ContestWaterTank(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/contest/watertank", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 어항 : 어항, 어항확장, 어항변경

        /// <summary>
        /// Two-key body to the plural /aquariums path.
        /// </summary>
        public static void Aquariums(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/aquariums", parameter, callbackGameObject, callBack);
        }
        /// <summary>
        /// Adds aquarium_idx. AquariumExtend and AquariumChangeMain build the same three keys and
        /// differ only by path.
        /// </summary>
        public static void AquariumBuy(long uidx, string admitCode, long aquariumIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("aquarium_idx", aquariumIdx);

            GameServer.Instance.Request("/aquarium/buy", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same three keys as AquariumBuy, sent to /aquarium/extend.
        /// </summary>
        public static void AquariumExtend(long uidx, string admitCode, long aquariumIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("aquarium_idx", aquariumIdx);

            GameServer.Instance.Request("/aquarium/extend", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same three keys as AquariumBuy, sent to /aquarium/change/main.
        /// </summary>
        public static void AquariumChangeMain(long uidx, string admitCode, long aquariumIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("aquarium_idx", aquariumIdx);

            GameServer.Instance.Request("/aquarium/change/main", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 어항 : 어항물고기, 물고기 건강도 회복, 생선물약, 어항물고기 돈으로변환

        /// <summary>
        /// Despite the WaterTank prefix, the path is /fishes. The body is the standard pair plus
        /// aquarium_idx.
        /// </summary>
        public static void WaterTankFishes(long uidx, string admitCode, long aquariumIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("aquarium_idx", aquariumIdx);

            GameServer.Instance.Request("/fishes", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// userFishIdx is sent under fish_idx to /fish/sell.
        /// </summary>
        public static void WaterTankFishSell(long uidx, string admitCode, long userFishIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("fish_idx", userFishIdx);

            GameServer.Instance.Request("/fish/sell", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two keys to /item/growup. No item or fish index is sent, unlike WaterTankItemUseGrowup.
        /// </summary>
        public static void WaterTankItemGrowup(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/item/growup", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Sends both indices: itemIdx as item_idx and userFishIdx as fish_idx. The two are
        /// adjacent long parameters, so swapping them at a call site compiles and goes undetected
        /// here.
        /// </summary>
        public static void WaterTankItemUseGrowup(long uidx, string admitCode, long itemIdx, long userFishIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", itemIdx);
            parameter.Add("fish_idx", userFishIdx);

            GameServer.Instance.Request("/item/use/growup", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Uses aquarium_idx rather than a fish index, sent to /fish/sell/max.
        /// </summary>
        public static void WaterTankFishSellMax(long uidx, string admitCode, long aquariumIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("aquarium_idx", aquariumIdx);

            GameServer.Instance.Request("/fish/sell/max", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 친구 : 친구, 선물, 친구추천, 친구검색, 친구신청

        /// <summary>
        /// Two-key body to /friends.
        /// </summary>
        public static void Friends(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/friends", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Adds friend_idx. FriendRequest and FriendReject send the same three keys.
        /// </summary>
        public static void FriendGift(long uidx, string admitCode, long friendIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("friend_idx", friendIdx);

            GameServer.Instance.Request("/friend/gift", parameter, callbackGameObject, callBack);
        }


        /// <summary>
        /// Two-key body to /friend/recommend. No filter or count is passed.
        /// </summary>
        public static void FriendRecommend(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/friend/recommend", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// The name string is stored as given, with no trimming or emptiness check; a null name is
        /// stored as a null value.
        /// </summary>
        public static void FriendSearch(long uidx, string admitCode, string name, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("name", name);

            GameServer.Instance.Request("/friend/search", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same three keys as FriendGift, sent to /friend/request.
        /// </summary>
        public static void FriendRequest(long uidx, string admitCode, long friendIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("friend_idx", friendIdx);

            GameServer.Instance.Request("/friend/request", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same three keys as FriendGift, sent to /friend/reject.
        /// </summary>
        public static void FriendReject(long uidx, string admitCode, long friendIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("friend_idx", friendIdx);

            GameServer.Instance.Request("/friend/reject", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 친구 : 쪽지, 친구신청수락, 친구신청거절

        /// <summary>
        /// Two-key body to /messages.
        /// </summary>
        public static void Messages(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            GameServer.Instance.Request("/messages", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Four keys: sender_idx and message_idx besides the standard pair. FriendDeny sends the
        /// same four to /friend/deny. Both methods take senderIdx before messageIdx, and both are
        /// long, so the order at call sites matters.
        /// </summary>
        public static void FriendAllow(long uidx, string admitCode, long senderIdx, long messageIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("sender_idx", senderIdx);
            parameter.Add("message_idx", messageIdx);

            GameServer.Instance.Request("/friend/allow", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same body as FriendAllow, differing only in the /friend/deny path.
        /// </summary>
        public static void FriendDeny(long uidx, string admitCode, long senderIdx, long messageIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("sender_idx", senderIdx);
            parameter.Add("message_idx", messageIdx);

            GameServer.Instance.Request("/friend/deny", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 장비 : 장비구입, 장비구입정보, 장착해제, 장비정리
        /// <summary>
        /// Four keys with item_idx and item_type. ItemBuyInfo builds the identical body for
        /// /item/buy/info.
        /// </summary>
        public static void ItemBuy(long uidx, string admitCode, long itemIdx, string itemType, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", itemIdx);
            parameter.Add("item_type", itemType);


            GameServer.Instance.Request("/item/buy", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same four keys as ItemBuy, sent to /item/buy/info.
        /// </summary>
        public static void ItemBuyInfo(long uidx, string admitCode, long itemIdx, string itemType, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", itemIdx);
            parameter.Add("item_type", itemType);

            GameServer.Instance.Request("/item/buy/info", parameter, callbackGameObject, callBack);
        }
        /// <summary>
        /// Two-key body to /item/clear/count.
        /// </summary>
        public static void ItemClearCount(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/item/clear/count", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region 페이스북 : 페이스북

        /// <summary>
        /// Two-key body to /facebook/check.
        /// </summary>
        public static void FaceBookCheck(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            GameServer.Instance.Request("/facebook/check", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// friendCount is sent under the plain key count, with no lower or upper bound applied
        /// here.
        /// </summary>
        public static void FaceBookReward(long uidx, string admitCode, long friendCount, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("count", friendCount);
            GameServer.Instance.Request("/facebook/reward", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region SNS : SNS

        /// <summary>
        /// Two-key body to /share/count.
        /// </summary>
        public static void ShareCount(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            GameServer.Instance.Request("/share/count", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /share/sns. No content or target is included.
        /// </summary>
        public static void ShareSns(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            GameServer.Instance.Request("/share/sns", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 튜토리얼 : 튜토리얼
        
        /// <summary>
        /// step is stored as a long under step. Nothing here checks that it increases or falls in a
        /// range.
        /// </summary>
        public static void Tutorial(long uidx, string admitCode, long step, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("step", step);

            GameServer.Instance.Request("/tutorial", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /tutorial/reward. No step is sent.
        /// </summary>
        public static void TutorialReward(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/tutorial/reward", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 결제 : 결제

        /// <summary>
        /// Largest body in the class, with eight keys: the standard pair plus region, store,
        /// store_idx, p_id, receipt and signature. All strings are stored exactly as passed;
        /// nothing here encodes, trims or validates the receipt or signature.
        /// </summary>
        public static void InappPayment(long uidx, string admitCode, string region, string store, long storeIdx, string pId, string receipt, string signature, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("region", region);
            parameter.Add("store", store);
            parameter.Add("store_idx", storeIdx);
            parameter.Add("p_id", pId);
            parameter.Add("receipt", receipt);
            parameter.Add("signature", signature);

            GameServer.Instance.Request("/payment", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 스토어 : 캐시, 금화, 특가

        /// <summary>
        /// Two-key body to /store/cash.
        /// </summary>
        public static void StoreCash(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/store/cash", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /store/gold.
        /// </summary>
        public static void StoreGold(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/store/gold", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /store/sale.
        /// </summary>
        public static void StoreSale(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/store/sale", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 깜짝상자 : 입장권 사용

        /// <summary>
        /// Two-key body sent to /tool/ticket. No ticket index is passed.
        /// </summary>
        public static void ToolEnchantTicket(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/tool/ticket", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region VIP상점 : 상점

        /// <summary>
        /// Two-key body to /vipshop.
        /// </summary>
        public static void VipShop(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/vipshop", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Adds shop_item_idx, the same key ShopBuy uses, sent to /vipshop/buy.
        /// </summary>
        public static void VipShopBuy(long uidx, string admitCode, long shopItemIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("shop_item_idx", shopItemIdx);

            GameServer.Instance.Request("/vipshop/buy", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 광고 : 보상형

        /// <summary>
        /// Two-key body to /ads/hook.
        /// </summary>
        public static void AdsHookReward(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/ads/hook", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /ads/gold.
        /// </summary>
        public static void AdsGoldReward(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/ads/gold", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body to /ads/cash.
        /// </summary>
        public static void AdsCashReward(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/ads/cash", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body. The path segment freeGift is camel-case.
        /// </summary>
        public static void AdsFreeGift(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/ads/freeGift", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body. The path segment levelUp is camel-case.
        /// </summary>
        public static void AdsLevelUp(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/ads/levelUp", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// The only ads call with an extra field. isRetry is a camel-case key, and its bool is
        /// boxed as is rather than turned into 1 or 0 the way FishingSell does.
        /// </summary>
        public static void AdsRoulette(long uidx, string admitCode, bool isRetry, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("isRetry", isRetry);

            GameServer.Instance.Request("/ads/roulette", parameter, callbackGameObject, callBack);
        }
        #endregion
        #region 이벤트 : 출석부, 출석부보상, 패키지

        /// <summary>
        /// Two-key body to /event/attendance.
        /// </summary>
        public static void EventAttendance(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/event/attendance", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Adds day as a long under day. No range is enforced in this method.
        /// </summary>
        public static void EventAttendanceReward(long uidx, string admitCode, long day, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("day", day);

            GameServer.Instance.Request("/event/attendance/reward", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Two-key body. The path is /package, not under /event.
        /// </summary>
        public static void EventPackage(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/package", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region 이벤트 : 일일 소모 미끼 아이템 사용

        /// <summary>
        /// userItemIdx is stored as item_idx and sent to /item/use/material.
        /// </summary>
        public static void ItemUseMaterial(long uidx, string admitCode, long userItemIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("item_idx", userItemIdx);

            GameServer.Instance.Request("/item/use/material", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region PVP 데이터 부분

        /// <summary>
        /// Four keys. matchedUserUidx goes under your_idx and pvpIdx under pvp_idx. The two longs
        /// are adjacent, so their order at the call site matters.
        /// </summary>
        public static void PvpStart(long uidx, string admitCode, long matchedUserUidx, long pvpIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("your_idx", matchedUserUidx);
            parameter.Add("pvp_idx", pvpIdx);

            GameServer.Instance.Request("/pvp/start", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Four keys. logIdx goes under log_idx, and result is a free string with no check against
        /// any fixed set of values.
        /// </summary>
        public static void PvpFinish(long uidx, string admitCode, long logIdx, string result, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("log_idx", logIdx);
            parameter.Add("result", result);

            GameServer.Instance.Request("/pvp/finish", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Three keys. Unlike PvpStart, no opponent key is sent, only pvp_idx.
        /// </summary>
        public static void PvpBotStart(long uidx, string admitCode, long pvpIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("pvp_idx", pvpIdx);

            GameServer.Instance.Request("/pvp/bot/start", parameter, callbackGameObject, callBack);
        }

        /// <summary>
        /// Same four keys as PvpFinish, sent to /pvp/bot/finish.
        /// </summary>
        public static void PvpBotFinish(long uidx, string admitCode, long logIdx, string result, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("log_idx", logIdx);
            parameter.Add("result", result);

            GameServer.Instance.Request("/pvp/bot/finish", parameter, callbackGameObject, callBack);
        }

        #endregion




        #region 맵 입장 기록 갱신

        /// <summary>
        /// Sends only the standard pair. No map index is included, despite the path name.
        /// </summary>
        public static void EnteredMap(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/user/enteredMap", parameter, callbackGameObject, callBack);
        }
        #endregion



        #region 낚시 : 낚시

        /// <summary>
        /// Two-key body to /fishing/end.
        /// </summary>
        public static void FishingEnd(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/fishing/end", parameter, callbackGameObject, callBack);
        }
        #endregion


        #region 쿠폰 : 코드 전송
        /// <summary>
        /// couponCode is stored unchanged under coupon_code, with no case folding or trimming.
        /// </summary>
        public static void Coupon(long uidx, string admitCode,string couponCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("coupon_code", couponCode);

            GameServer.Instance.Request("/coupon", parameter, callbackGameObject, callBack);
		}
		
		#endregion

		#region 기타 : 최대 어항 업그레이드 만료되는 시간 얼마남았는지
		/// <summary>
		/// Two-key body to /minimum/maxdate/watertanks.
		/// </summary>
		public static void MinimumMaxDateByWaterTanks(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
		{
			Dictionary<string, object> parameter = new Dictionary<string, object>();
			parameter.Add("uidx", uidx);
			parameter.Add("admit_code", admitCode);
			

			GameServer.Instance.Request("/minimum/maxdate/watertanks", parameter, callbackGameObject, callBack);
		}
        #endregion

        #region 더 많은 게임 : 타이머 시작
        /// <summary>
        /// Two-key body to /moregames/timer.
        /// </summary>
        public static void MoreGamesTimer(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/moregames/timer", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 더 많은 게임 : 보상
        /// <summary>
        /// The index argument comes before admitCode, unlike most methods here. A call written in
        /// the usual uidx, admitCode order would not compile, because a string cannot fill the long
        /// slot. The index is sent under the plain key idx.
        /// </summary>
        public static void MoreGamesReward(long uidx, long moreGamedIdx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("idx", moreGamedIdx);

            GameServer.Instance.Request("/moregames/reward", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 랭킹 : 보상수령
        /// <summary>
        /// Three keys, with items turned into a JSON string before it is stored.
        /// </summary>
        public static void RankingReward(long uidx, string admitCode, CS_RankingRewardItems items, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            // JsonUtility.ToJson writes only the fields it can serialize, such as public fields of
            // a [Serializable] type, so the dictionary value is a string snapshot of items taken
            // at this moment, not the object itself.
            parameter.Add("items", JsonUtility.ToJson(items));

            GameServer.Instance.Request("/ranking/reward", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 인벤토리 여유 공간 충분 여부 : 
        /// <summary>
        /// Same layout as RankingReward: the standard pair plus items serialized with JsonUtility
        /// into a string under items.
        /// </summary>
        public static void EnoughInventoryFreeSpace(long uidx, string admitCode, CS_EnoughInventoryFreeSpaceItems items, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("items", JsonUtility.ToJson(items));

            GameServer.Instance.Request("/enoughinventoryfreespace", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 럭키 박스 : 상자뽑기

        /// <summary>
        /// Two-key body sent under the chest prefix as /chest/luckybox.
        /// </summary>
        public static void LuckyBox(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/chest/luckybox", parameter, callbackGameObject, callBack);
        }

        #endregion

        #region 낚은 물고기 개수
        /// <summary>
        /// Unlike RankingReward, the list is not serialized here. The List&lt;long&gt; itself is
        /// stored under the camel-case key mapIdx, so the dictionary holds a reference to the
        /// caller's list.
        /// </summary>
        public static void CaughtFish(long uidx, string admitCode, List<long> mapIdx, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("mapIdx", mapIdx);

            GameServer.Instance.Request("/caughtfish", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 주간 한정판 : 목록
        /// <summary>
        /// Two-key body to /weeklyfishes/list.
        /// </summary>
        public static void WeeklyFishesList(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/weeklyfishes/list", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 주간 한정판 : 보상
        /// <summary>
        /// callbackGameObject comes before fishIdx in this signature, unlike the usual order where
        /// it follows every data argument. fishIdx is sent as fish_idx.
        /// </summary>
        public static void WeeklyFishesReward(long uidx, string admitCode, GameObject callbackGameObject, long fishIdx, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("fish_idx", fishIdx);

            GameServer.Instance.Request("/weeklyfishes/reward", parameter, callbackGameObject, callBack);
        }
        #endregion

        #region 주간 한정판 : 등록
        /// <summary>
        /// Same unusual order as WeeklyFishesReward. fishIdx and fishGrade become fish_idx and
        /// fish_grade, two adjacent longs whose order at the call site matters.
        /// </summary>
        public static void WeeklyFishesRegist(long uidx, string admitCode, GameObject callbackGameObject, long fishIdx,long fishGrade, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);
            parameter.Add("fish_idx", fishIdx);
            parameter.Add("fish_grade", fishGrade);


            GameServer.Instance.Request("/weeklyfishes/regist", parameter, callbackGameObject, callBack);
        }
        #endregion


        #region 물고기 카운트 : 
        /// <summary>
        /// Two-key body to /caughtfish/count. Unlike CaughtFish, no map list is sent.
        /// </summary>
        public static void CaughtFishCount(long uidx, string admitCode, GameObject callbackGameObject, GameServer.OnRecvCallBack callBack)
        {
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("uidx", uidx);
            parameter.Add("admit_code", admitCode);

            GameServer.Instance.Request("/caughtfish/count", parameter, callbackGameObject, callBack);
        }
        #endregion
    }
}
