/*
 * Runs the world map screen, starting with a FishingGo request when the view is created. Its reply
 * sets the unlock limit and triggers a fish book request, and that reply fills the per-map catch
 * counts and rebuilds one grid row per table map. Unlocked rows request a fishing ground, and its
 * reply opens the hole-enter panel with the chosen hole data. Locked rows show a message box, and
 * each row's fish book button opens the reward panel. When the Intent carries hole data, the
 * screen requests that ground as soon as the FishingGo reply arrives.
 */
using Zenderex.Network;
using System.Collections.Generic;
using UnityEngine;

public class UIWorldMapControllerNew : ViewController
{
    /// <summary>
    /// Instantiated once per map under the grid each time SetWorldMap runs.
    /// </summary>
    public GameObject m_worldMapPrefab = null;

    public UIPanel m_uiWorldMapPanel = null;
    public UIGrid m_uiWorldMapGrid = null;
    public UILabel m_uiWorldTitleName = null;

    /// <summary>
    /// Unlock limit taken from canEnterMapIdx; rows whose table Idx is at or below it are
    /// clickable.
    /// </summary>
    private int m_openMapCount = 0;
    /// <summary>
    /// Catches per map index from the latest fish book reply; a map missing here is shown as 0
    /// caught.
    /// </summary>
    private Dictionary<long, long> m_fishCounts = new Dictionary<long, long>();
    /// <summary>
    /// Rows built by the last SetWorldMap, kept so the next rebuild can destroy them.
    /// </summary>
    private List<GameObject> m_worldMapRows = new List<GameObject>();


    /// <summary>
    /// Hole whose ground was last requested, set from the Intent or a clicked row, and forwarded by
    /// FishingGroundCallBack to the enter panel.
    /// </summary>
    private UIWorldMapHoleData m_uiWorldMapHoleData = null;

    private void Start()
    {
    }

    void OpenPopupCallBack(Dictionary<string, object> dic)
    {
        if (dic != null && dic.ContainsKey("check_return"))
        {
        }
    }

    /// <summary>
    /// Starts the lobby music, then sends FishingGo; the screen is built only from
    /// FishingGOCallBack.
    /// </summary>
    public override void CreateContents()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_lobby_worldmap");

        Packet.FishingGo(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, this.gameObject, FishingGOCallBack);
    }

    void FishingGOCallBack(System.Collections.IDictionary json)
    {
        // The direct cast unboxes, so it throws InvalidCastException unless "code" was stored as a
        // long.
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
            // For example, a value of 3 unlocks every row whose table Idx is 3 or lower.
            long mapIdx = (long)json["canEnterMapIdx"];

            SingletonMonoBehaviour<AppController>.Instance.RecvFishingGo(json);

            // Jumps straight to the hole another screen passed in; Intent is cleared so a later
            // FishingGo reply builds the map without jumping again.
            if (Intent != null && Intent.ContainsKey("worldmap_hole_data"))
            {
                m_uiWorldMapHoleData = (UIWorldMapHoleData)Intent["worldmap_hole_data"];
                SetMapPage((int)mapIdx, (int)m_uiWorldMapHoleData.m_mapIdx);
                RequestFishBook();
                // Sent right after the fish book request, without waiting for its reply.
                GoFishingHole();
                Intent = null;
            }
            else
            {
                SetMapPage((int)mapIdx, 0);
                RequestFishBook();
            }
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Only stores the unlock limit; directMapIdx is accepted but not read.
    /// </summary>
    void SetMapPage(int mapIdx, int directMapIdx = 0)
    {
        m_openMapCount = mapIdx;
    }

    void RequestFishBook()
    {
        Packet.FishBook(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, this.gameObject, FishBookCallBack);
    }

    void FishBookCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
            // Counts are stored before the rebuild because SetWorldMap reads m_fishCounts for
            // every row.
            SetFishBookData(json);
            SetWorldMap();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    void SetFishBookData(System.Collections.IDictionary dic)
    {
        System.Collections.IList list = (System.Collections.IList)dic["fish_count"];
        // An empty list leaves the previous counts in place rather than clearing them.
        if (list.Count > 0)
        {
            m_fishCounts.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                System.Collections.IDictionary fishCount = (System.Collections.IDictionary)list[i];

                long mapIdx = (long)fishCount["map_idx"];
                long fishes = (long)fishCount["fish_count"];

                // Add throws ArgumentException if the reply lists the same map_idx twice.
                m_fishCounts.Add(mapIdx, fishes);
            }
        }
    }

    void SetWorldMap()
    {
        foreach (GameObject oldRow in m_worldMapRows)
        {
            if (oldRow != null)
            {
                // Destroy takes effect only at the end of the frame, so each row is unparented
                // first to keep the grid's Reposition below from laying it out again.
                oldRow.transform.parent = null;
                Destroy(oldRow);
            }
        }
        m_worldMapRows.Clear();

        List<long> worldMapIdxs = SingletonMonoBehaviour<TableManager>.Instance.GetMapIdxList();
        foreach (long mapIdx in worldMapIdxs)
        {
            // The row is still created and textured when this is null, but its labels, buttons and
            // data stay as in the prefab.
            TBMap tBMap = SingletonMonoBehaviour<TableManager>.Instance.GetMap(mapIdx);

            // Every call adds a fresh row for each area after removing the rows of the previous
            // call; this runs once per fish-book reply.
            GameObject worldMapHole = NGUITools.AddChild(m_uiWorldMapGrid.gameObject, m_worldMapPrefab);
            m_worldMapRows.Add(worldMapHole);
            worldMapHole.name = "WorldMap" + mapIdx;
            GameObject worldMapHoleObject = Util.GetGameObjectInChildren(worldMapHole, "Sprite(WorldMapHole)");
            UITexture worldMapHoleBgTex = Util.GetComponentInChildren<UITexture>(worldMapHoleObject, "Texture(WorldMapHoleBG)");
            UISprite worldMapHoleLockSprite = Util.GetComponentInChildren<UISprite>(worldMapHoleObject, "Sprite(IconLock)");
            UILabel worldMapHoleNameLabel = Util.GetComponentInChildren<UILabel>(worldMapHoleObject, "Label(FishingHoleName)");
            UILabel worldMapHoleLockLabel = Util.GetComponentInChildren<UILabel>(worldMapHoleObject, "Label(LevelLock)");

            GameObject worldMapHoleButtonObject = Util.GetGameObjectInChildren(worldMapHole, "Buttons");
            UIButton worldMapButton = Util.GetComponentInChildren<UIButton>(worldMapHoleButtonObject, "WorldMapHoleButton");
            UIButton fishBookButton = Util.GetComponentInChildren<UIButton>(worldMapHoleButtonObject, "FishBookButton");
            UILabel fishCatchCountLabel = Util.GetComponentInChildren<UILabel>(worldMapHoleButtonObject, "Label(FishCatchCount)");
            UILabel totalFishCountLabel = Util.GetComponentInChildren<UILabel>(worldMapHoleButtonObject, "Label(FishCount)");

            Texture2D mapTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadWorldMap(mapIdx);
            worldMapHoleBgTex.mainTexture = mapTexture;

            if (tBMap != null)
            {
                worldMapHoleNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tBMap.NameCode);
                worldMapHoleLockLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + tBMap.LimitLevel.ToString();

                // Locked rows are tinted gray, show the lock icon and get the lock handler instead
                // of the enter handler.
                if (tBMap.Idx <= m_openMapCount)
                {
                    worldMapHoleLockSprite.gameObject.SetActive(false);
                    EventDelegate.Add(worldMapButton.onClick, OnWorldMapHoleClick);
                }
                else
                {
                    worldMapHoleBgTex.color = Color.gray;
                    worldMapHoleLockSprite.gameObject.SetActive(true);
                    EventDelegate.Add(worldMapButton.onClick, OnWorldMapLockClick);
                }

                EventDelegate.Add(fishBookButton.onClick, OnFishBookInfoClick);

                // Assumes the prefab's enter button already carries UIWorldMapHoleData;
                // OnWorldMapHoleClick reads it back from the clicked button.
                UIWorldMapHoleData uiWorldMapHoleData = worldMapButton.gameObject.GetComponent<UIWorldMapHoleData>();
                uiWorldMapHoleData.m_fishingHoleName = tBMap.NameCode;
                uiWorldMapHoleData.m_bossFishIdx = tBMap.BossFish;
                uiWorldMapHoleData.m_levelLimit = tBMap.LimitLevel;
                uiWorldMapHoleData.m_mapIdx = tBMap.Idx;
                // Filled with the same table count that is shown after the slash on this row.
                uiWorldMapHoleData.m_mapCaught = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(tBMap.Idx);

                for (int i = 0; i < tBMap.Rewards.Count; i++)
                {
                    UIWorldMapHoleData.WorldMapReward worldMapReward = new UIWorldMapHoleData.WorldMapReward();
                    worldMapReward.WorldMapRewardType = tBMap.Rewards[i].RewardType;
                    worldMapReward.WorldMapRewardCount = tBMap.Rewards[i].RewardCount;
                    worldMapReward.WorldMapRewardIdx = tBMap.Rewards[i].RewardIdx;

                    uiWorldMapHoleData.m_rewardList.Add(worldMapReward);
                }

                long fishCaughtCount = 0;
                // TryGetValue leaves 0 for a missing map, so with counts {1: 5} the row for map 2
                // with 20 table entries reads "0" and "/ 20".
                m_fishCounts.TryGetValue(mapIdx, out fishCaughtCount);

                fishCatchCountLabel.text = fishCaughtCount.ToString();
                totalFishCountLabel.text = "/ " + SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(mapIdx).ToString();

                // OnFishBookInfoClick finds this component from the clicked button and passes it
                // to the reward panel.
                fishBookButton.gameObject.AddComponent<UIFishBookMapData>();
                UIFishBookMapData uiFishBookMapData = fishBookButton.gameObject.GetComponent<UIFishBookMapData>();

                uiFishBookMapData.m_mapIdx = mapIdx;
                uiFishBookMapData.m_fishCount = fishCaughtCount;
            }
        }

        // Lays out the grid once after all rows exist, then scrolls the panel back to its start.
        m_uiWorldMapGrid.Reposition();
        m_uiWorldMapPanel.GetComponent<UIScrollView>().ResetPosition();
    }


    public void OnWorldMapHoleClick()
    {
        // UIButton.current is the button being clicked, whose hole data SetWorldMap filled in.
        Transform tmpParent = UIButton.current.transform;
        UIWorldMapHoleData uiWorldMapHoleData = tmpParent.GetComponent<UIWorldMapHoleData>();

        // Stored before the request because FishingGroundCallBack passes this field, not a
        // parameter, to the enter panel.
        m_uiWorldMapHoleData = uiWorldMapHoleData;

        if (m_uiWorldMapHoleData != null)
        {
            long mapIdx = m_uiWorldMapHoleData.m_mapIdx;

            Packet.FishingGround(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, mapIdx, this.gameObject, FishingGroundCallBack);
        }
    }

    void CheckPopupCallBack(Dictionary<string, object> dic)
    {
        if (dic != null && dic.ContainsKey("check_return"))
        {
        }
    }

    void GoFishingHole()
    {
        // Same request as a row click, but uses the hole data taken from the Intent.
        if (m_uiWorldMapHoleData != null)
        {
            long mapIdx = m_uiWorldMapHoleData.m_mapIdx;

            Packet.FishingGround(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, mapIdx, this.gameObject, FishingGroundCallBack);
        }
    }

    void FishingGroundCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
            // The reply is handed to AppController before the enter panel opens; caught_fish is
            // narrowed to int for the panel.
            SingletonMonoBehaviour<AppController>.Instance.RecvFishingGround(json);

            long caughtFish = (long)json["caught_fish"];

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("worldmap_hole_data", m_uiWorldMapHoleData);            
            param.Add("caught_fish", (int)caughtFish);

            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishingHoleEnter)", param, OpenPopupCallBack);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    public void OnWorldMapLockClick()
    {
        UIMessageBoxController.DelegateOk onOk = () =>
        {

        };

        // Both texts come from the string table by key, and the message box is shown on the
        // default panel.
        string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_04");

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
            title,
            message,
            this.gameObject,
            onOk, null,
            Global.MessageBoxType.message_default,
            0L,
            0L,
            "Panel(MessageBox)");
    }

    public void OnFishBookInfoClick()
    {
        // GetComponentInParent also checks the button's own object, which is where SetWorldMap
        // added the map data.
        UIFishBookMapData uiFishBookMapData = UIButton.current.GetComponentInParent<UIFishBookMapData>();

        if (uiFishBookMapData != null)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("fishbookmap_data", uiFishBookMapData);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishBookReward)", param, CheckPopupCallBack);
        }
    }
}
