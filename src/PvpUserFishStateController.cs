/*
 * Shows the matched opponent's fishing progress during a PvP match and handles the match result.
 * It mirrors level, name, line length, fish HP, distance, condition and remaining time on a bottom
 * and a top panel. CreateContents fills the labels from the intent's PvpThrowData and registers
 * this instance's handlers on the packet manager singleton, and HideContents hides the panels and
 * clears those handlers. Incoming packets drive the HP bar and damage popup, the distance warning
 * colour, the condition sprite and the countdown. The game-end handler parses the result JSON
 * once, stores the outcome in PlayerPrefs and in the root controller's shared throw data, and in
 * win and draw-host cases sends a finish packet to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using MiniJSON;

public class PvpUserFishStateController : ViewSegmentController
{
    /// <summary>
    /// 탑뷰 UI
    /// </summary>
    public GameObject m_pvpBottomFishState;
    public GameObject m_pvpTopFishState;

    /// <summary>
    /// HP 배경
    /// </summary>
    public GameObject m_pvpBottomFishHpBG;
    public GameObject m_pvpTopFishHpBG;

    /// <summary>
    /// 레벨
    /// </summary>
    public UILabel m_uiBottomLevel;

    /// <summary>
    /// 유저 닉네임
    /// </summary>
    public UILabel m_uiBottomMatchedUserName;

    /// <summary>
    /// 물고기 HP
    /// </summary>
    public UISprite m_uiBottomTargetHp;

    /// <summary>
    /// 물고기 상태
    /// </summary>
    public UISprite m_uiBottomFishState;

    /// <summary>
    /// 물고기 거리
    /// </summary>
    public UILabel m_uiBottomTargetDistance;

    /// <summary>
    /// 줄 길이
    /// </summary>
    public UILabel m_uiBottomFishLineLength;

    /// <summary>
    /// 레벨
    /// </summary>
    public UILabel m_uiTopLevel;

    /// <summary>
    /// 유저 닉네임
    /// </summary>
    public UILabel m_uiTopMatchedUserName;

    /// <summary>
    /// 물고기 HP
    /// </summary>
    public UISprite m_uiTopTargetHp;

    /// <summary>
    /// 물고기 상태
    /// </summary>
    public UISprite m_uiTopFishState;

    /// <summary>
    /// 물고기 데미지
    /// </summary>
    public UILabel m_uiTopTargetDamage;

    /// <summary>
    /// 물고기 거리
    /// </summary>
    public UILabel m_uiTopTargetDistance;

    /// <summary>
    /// 줄 길이
    /// </summary>
    public UILabel m_uiTopFishLineLength;

    /// <summary>
    /// Pvp 남은 시간
    /// </summary>
    public UILabel m_uiPvpTopLimitTime;

    /// <summary>
    /// Enables the countdown in OnTimeChangeCallBack. It is set once the labels are filled, and
    /// cleared when time reaches zero or a result arrives.
    /// </summary>
    private bool isCheckLimitTime = false;
    /// <summary>
    /// Holds the remaining seconds (limit minus elapsed), not the elapsed time. PvpSuccessGameEnd
    /// turns it back into elapsed time.
    /// </summary>
    private long m_pvpFlowTime;

    /// <summary>
    /// The first HP value after a reset is taken as the fish's maximum, so this flag marks whether
    /// that value has been captured.
    /// </summary>
    private bool isCheckFishMaxHp = false;
    private int m_fishMaxHp = 0;

    /// <summary>
    /// The first HP packet only sets the damage baseline. Later packets show the drop from the
    /// previous value.
    /// </summary>
    private bool isCheckFishDamage = false;
    private int m_fishDamageHp = 0;
    private int m_fishPrevDamageHp = 0;

    /// <summary>
    /// Default match length in seconds. It is replaced by the throw data's limit in
    /// SetPvpUserFishState.
    /// </summary>
    private long m_pvpLimitTime = 90;
    /// <summary>
    /// Distance at which the warning applies. Together with the 12 m alarm margin it sets where the
    /// distance labels turn red.
    /// </summary>
    private float m_fishLineMaxDistance = 120f;

    public PvpGameRootViewController m_pvpGameRootViewController;

    /// <summary>
    /// Ensures the game-end result is processed only once, even if the end packet arrives again.
    /// </summary>
    private bool m_isCheckGameEnd = false;
    /// <summary>
    /// Decides in coWaitDraw whether this client sends the draw finish packet. It is read from the
    /// network manager on game end and forced true for youwin.
    /// </summary>
    private bool m_isCheckHost = false;

    /// <summary>
    /// Result code passed to PacketPvpFinish. It is "w" in the win branches and "d" in the draw
    /// path.
    /// </summary>
    private string m_resultState = "d";

    void Start()
    {
        // Placeholder distance text from the string table. InitFishState restores the same text
        // when a new fish starts.
        m_uiBottomTargetDistance.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_text_03");
        m_uiTopTargetDistance.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_text_03");
    }

    public override void CreateContents(Dictionary<string, object> intent, OnIntentCallBack intentCallBack = null)
    {
        // The base call stores the intent, which is read through Intent below.
        base.CreateContents(intent, intentCallBack);
        if (Intent != null)
        {
            // Throw data is optional. Without it the labels keep earlier values and the countdown
            // stays off, but the network handlers are still registered.
            if (Intent.ContainsKey("pvp_throw_data"))
            {
                PvpThrowData pvpThrowData = (PvpThrowData)Intent["pvp_throw_data"];
                SetPvpUserFishState(pvpThrowData);
            }

            // Handlers must be in place before enemy packets arrive, otherwise those updates are
            // not shown.
            SetNetworkCallBack();
        }
    }

    public override void HideContents()
    {
        base.HideContents();

        m_pvpBottomFishState.SetActive(false);
        m_pvpTopFishState.SetActive(false);
        m_uiPvpTopLimitTime.gameObject.SetActive(false);

        // Unhooks the handlers so packets arriving after the view is hidden no longer touch its
        // labels.
        InitNetworkCallBack();
    }

    private void SetPvpUserFishState(PvpThrowData pvpThrowData)
    {
        // 레벨
        string level = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + pvpThrowData.m_pvpMatchUserLevel.ToString();
        // 유저 닉네임
        string playerName = pvpThrowData.m_pvpMatchUserName;

        m_uiBottomLevel.text = level;
        m_uiBottomMatchedUserName.text = playerName;

        m_uiTopLevel.text = level;
        m_uiTopMatchedUserName.text = playerName;

        // Starting text for the countdown label, for example 90 seconds passed to
        // GetFormatTimeMin.
        m_pvpLimitTime = pvpThrowData.m_pvpLimitTime;
        m_uiPvpTopLimitTime.text = Util.GetFormatTimeMin((int)m_pvpLimitTime);

        // Fallback text used when the line table has no entry. The lookup uses the root
        // controller's throw data, not the pvpThrowData argument.
        string fishLine = "Max 120m";
        TBFishLine tbFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(m_pvpGameRootViewController.m_pvpThrowData.m_pvpMatchUserFishlineIdx);
        if (tbFishLine != null)
        {
            fishLine = "Max " + tbFishLine.Length.ToString() + "m";
        }

        m_uiBottomFishLineLength.text = fishLine;
        m_uiTopFishLineLength.text = fishLine;

        // Arms the countdown only after the limit has been copied from the throw data.
        isCheckLimitTime = true;
    }

    /// <summary>
    /// 낚시대를 던질 때 사용하면 됨
    /// </summary>
    public void ShowBottomFishState()
    {
        // Only one of the two panels is visible at a time. The limit-time label is shown in both
        // modes.
        m_pvpBottomFishState.SetActive(true);
        m_pvpTopFishState.SetActive(false);
        m_uiPvpTopLimitTime.gameObject.SetActive(true);
    }

    public void ShowTopFishState()
    {
        m_pvpBottomFishState.SetActive(false);
        m_pvpTopFishState.SetActive(true);
        m_uiPvpTopLimitTime.gameObject.SetActive(true);
    }

    /// <summary>
    /// 낚시대를 던지지 않는 경우
    /// </summary>
    public void NotShowFishState()
    {
        // Reuses HideContents, so the network handlers are also cleared.
        HideContents();
    }

    /// <summary>
    /// 네트워크 콜백 셋팅
    /// </summary>
    private void SetNetworkCallBack()
    {
        // Binds the packet manager's enemy-state, game-end and time callbacks to this instance's
        // handlers.
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyFishHpChange = OnEnemyFishHpChangeCallBack;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyFishDistanceChange = OnEnemyFishDistanceChangeCallBack;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyFishConditionChange = OnEnemyFishConditionChangeCallBack;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd = OnGameEndCallBack;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnTimeChange = OnTimeChangeCallBack;
    }

    /// <summary>
    /// 네트워크 콜백 초기화
    /// </summary>
    private void InitNetworkCallBack()
    {
        // OnGameEnd is not cleared here, so a game-end packet after hiding still reaches
        // OnGameEndCallBack.
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyFishHpChange = null;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyFishDistanceChange = null;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyFishConditionChange = null;
        SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnTimeChange = null;
    }

    /// <summary>
    /// 하단 팩키지에서 물고기 체력 변경
    /// 하단 팩키지를 조종하는 사람에게 날라와서 물고기 HP가 변경
    /// </summary>
    /// <param name="fishHp"></param>
    private void OnEnemyFishHpChangeCallBack(int fishHp)
    {
        // HP backgrounds become visible with the first HP packet. InitFishState hides them again.
        m_pvpBottomFishHpBG.SetActive(true);
        m_pvpTopFishHpBG.SetActive(true);

        // Example: if the first packet after a reset carries 500, the maximum is 500. A later 450
        // fills both bars to 0.9.
        if (isCheckFishMaxHp == false)
        {
            isCheckFishMaxHp = true;
            m_fishMaxHp = fishHp;
        }

        m_uiBottomTargetHp.fillAmount = (float)fishHp / (float)m_fishMaxHp;
        m_uiTopTargetHp.fillAmount = (float)fishHp / (float)m_fishMaxHp;

        // The first packet only records the baseline and clears any old damage text.
        if (isCheckFishDamage == false)
        {
            isCheckFishDamage = true;
            m_fishPrevDamageHp = fishHp;
            m_uiTopTargetDamage.text = string.Empty;
        }
        else
        {
            // Damage is the drop since the last packet. Example: 500 then 450 shows "-50". An
            // unchanged or rising HP leaves the label and tweens untouched.
            m_fishDamageHp = m_fishPrevDamageHp - fishHp;
            m_fishPrevDamageHp = fishHp;

            if (0 < m_fishDamageHp)
            {
                m_uiTopTargetDamage.text = "-" + m_fishDamageHp.ToString();
                TweenScale tweenScale = m_uiTopTargetDamage.GetComponent<TweenScale>();
                TweenAlpha tweenAlpha = m_uiTopTargetDamage.GetComponent<TweenAlpha>();

                // Enabling and rewinding both tweens before playing makes every hit replay the
                // popup from its start state.
                tweenScale.enabled = true;
                tweenAlpha.enabled = true;

                tweenScale.ResetToBeginning();
                tweenAlpha.ResetToBeginning();

                tweenScale.PlayForward();
                tweenAlpha.PlayForward();
            }
        }
    }

    /// <summary>
    /// 하단 팩키지에서 물고기 거리 변경
    /// 하단 팩키지를 조종하는 사람에게 날라와서 물고기 거리가 변경
    /// </summary>
    /// <param name="fishDistance"></param>
    private void OnEnemyFishDistanceChangeCallBack(float fishDistance)
    {
        UITweener bottomTweener = m_uiBottomTargetDistance.GetComponent<UITweener>();
        UITweener topTweener = m_uiTopTargetDistance.GetComponent<UITweener>();

        // Zero or negative distances display as "0.0m". Positive ones get one decimal, for example
        // 12 becomes "12.0m".
        string distanceString = "0.0m";

        if (0f < fishDistance)
        {
            distanceString = fishDistance.ToString("F1") + "m";
        }

        m_uiBottomTargetDistance.text = distanceString;
        m_uiTopTargetDistance.text = distanceString;

        // With the 120 m line limit the threshold is 108 m. A distance of 100 shows white with
        // tweens off, while 108 or more shows red with the tweens running.
        float alarmDistance = 12f;
        if (fishDistance < m_fishLineMaxDistance - alarmDistance)
        {
            m_uiBottomTargetDistance.color = Color.white;
            m_uiTopTargetDistance.color = Color.white;

            if (bottomTweener != null)
            {
                bottomTweener.enabled = false;
            }

            if (topTweener != null)
            {
                topTweener.enabled = false;
            }
        }
        else
        {
            m_uiBottomTargetDistance.color = Color.red;
            m_uiTopTargetDistance.color = Color.red;

            if (bottomTweener != null)
            {
                bottomTweener.enabled = true;
            }

            if (topTweener != null)
            {
                topTweener.enabled = true;
            }
        }
    }

    /// <summary>
    /// 하단 팩키지에서 물고기 상태 변경
    /// 하단 팩키지를 조종하는 사람에게 날라와서 물고기 상태가 변경
    /// </summary>
    /// <param name="fishCondition"></param>
    private void OnEnemyFishConditionChangeCallBack(string fishCondition)
    {
        // Builds the sprite name from the lowered condition, for example "Run" becomes
        // "icon_fishfeel_run".
        string fishConditionToLower = fishCondition.ToLower();
        string fishConditionTypeString = "icon_fishfeel_" + fishConditionToLower;

        m_uiBottomFishState.spriteName = fishConditionTypeString;
        m_uiTopFishState.spriteName = fishConditionTypeString;

        // A "pvp_ready" condition clears HP, damage and distance state so the next fish starts
        // fresh.
        if (fishConditionToLower == "pvp_ready")
        {
            InitFishState();
        }
    }

    /// <summary>
    /// 남은 시간
    /// </summary>
    /// <param name="time"></param>
    private void OnTimeChangeCallBack(float time)
    {
        // The cast truncates the fraction, for example 30.7 becomes 30.
        long flowTime = (long)time;

        if (isCheckLimitTime == true)
        {
            // Remaining equals limit minus elapsed, for example 90 - 30 = 60 seconds shown.
            m_pvpFlowTime = m_pvpLimitTime - flowTime;

            // Clamps at zero and stops further countdown updates, so the label never shows
            // negative time.
            if (m_pvpFlowTime <= 0L)
            {
                isCheckLimitTime = false;

                m_pvpFlowTime = 0L;
                m_uiPvpTopLimitTime.text = Util.GetFormatTimeMin(0);
            }
            else
            {
                m_uiPvpTopLimitTime.text = Util.GetFormatTimeMin((int)m_pvpFlowTime);
            }
        }
    }

    /// <summary>
    /// 상단 팩키지에서 패키지 상태 변경
    /// 상단 팩키지에서만 받음.
    /// </summary>
    /// <param name="json"></param>
    private void OnGameEndCallBack(string json)
    {
        if (m_isCheckGameEnd == false)
        {
            m_isCheckGameEnd = true;

            // The host flag is stored for coWaitDraw before the result is parsed.
            ZenderexNetworkManager network = (ZenderexNetworkManager)NetworkManager.singleton;

            if (AppSettings.Instance.IsDebug) Debug.Log("OnGameEndCallBack = " + json);

            m_isCheckHost = network.IsHost();

            // Reads "result", and for wins also "uidx" and "landing_time". MiniJSON returns
            // integer numbers as long, which the casts rely on.
            IDictionary jsonData = (IDictionary)Json.Deserialize(json);
            string pvpResult = (string)jsonData["result"];

            // On a win, the packet names the winner. Each client compares that uid with its own to
            // pick the winner or loser path.
            if (pvpResult == Global.PvpStateType.win.ToString())
            {
                long winUidx = (long)jsonData["uidx"];
                long winnerLandingTime = (long)jsonData["landing_time"];

                // 이기는 경우는 각자 팩키지 별 다른 결과로 처리
                if (SingletonMonoBehaviour<AppController>.Instance.UIdx == winUidx)
                {
                    // 최고 기록 확인한 후 변경
                    m_pvpGameRootViewController.m_pvpThrowData.m_pvpWinerUserUidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;

                    // The best record and battle record are only saved in Pvp game mode.
                    GameMode gameMode = SingletonMonoBehaviour<AppController>.Instance.GameMode;
                    if (gameMode == GameMode.Pvp)
                    {
                        long fishGradeIdx = m_pvpGameRootViewController.m_fishingThrowData.m_fishGradeIdx;

                        // PlayerPrefabsData 베스트 기록 저장
                        SaveBestRecord(fishGradeIdx, winnerLandingTime);

                        // PvpBattleRecordData
                        SavePvpBattleRecordData(winnerLandingTime, Global.PvpStateType.win.ToString());
                    }

                    // The result is written to the shared throw data before CheckMatchedUserWin so
                    // the root controller can read it.
                    m_pvpGameRootViewController.m_pvpThrowData.m_pvpResultState = Global.PvpStateType.win.ToString();

                    m_resultState = "w";

                    m_pvpGameRootViewController.CheckMatchedUserWin();

                    // pvp 게임 종료 팩키지 전송
                    PacketPvpFinish(m_resultState);
                }
                else
                {
                    // On the loser side, the opponent's landing time is stored as the matched
                    // user's current record.
                    m_pvpGameRootViewController.m_pvpThrowData.m_pvpWinerUserUidx = winUidx;
                    // Stops the countdown so the remaining time freezes at the result.
                    isCheckLimitTime = false;

                    // PvpBattleRecordData
                    SavePvpBattleRecordData(winnerLandingTime, Global.PvpStateType.lose.ToString());

                    m_pvpGameRootViewController.m_pvpThrowData.m_pvpResultState = Global.PvpStateType.lose.ToString();
                    m_pvpGameRootViewController.m_pvpThrowData.m_pvpMatchedUserCurrentRecord = winnerLandingTime;
                    m_pvpGameRootViewController.CheckMatchedUserLose();
                }
            }
            else if (pvpResult == Global.PvpStateType.draw.ToString())
            {
                // Draws store -1 as the landing time because no fish was landed.
                isCheckLimitTime = false;

                // PvpBattleRecordData
                SavePvpBattleRecordData(-1L, Global.PvpStateType.draw.ToString());

                m_pvpGameRootViewController.m_pvpThrowData.m_pvpResultState = Global.PvpStateType.draw.ToString();
                // The draw is handled after a short delay in coWaitDraw rather than immediately.
                StartCoroutine(coWaitDraw());
            }
            else if (pvpResult == Global.PvpStateType.youwin.ToString())
            {
                // A youwin result is saved with a -1 landing time, like a draw.
                isCheckLimitTime = false;

                // PvpBattleRecordData
                SavePvpBattleRecordData(-1L, Global.PvpStateType.youwin.ToString());

                m_pvpGameRootViewController.m_pvpThrowData.m_pvpResultState = Global.PvpStateType.youwin.ToString();
                // Forces the host flag, which this class reads only in coWaitDraw.
                m_isCheckHost = true;

                m_resultState = "w";

                m_pvpGameRootViewController.CheckMatchedUserWin();

                // In local play no finish packet is sent to the server.
                bool isPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
                if (!isPvpLocalPlay)
                {
                    // pvp 게임 종료 팩키지 전송
                    PacketPvpFinish(m_resultState);
                }
            }
            else if (pvpResult == Global.PvpStateType.youfail.ToString())
            {
                // A youfail result is saved and shown as a plain lose, with no landing time.
                isCheckLimitTime = false;

                // PvpBattleRecordData
                SavePvpBattleRecordData(-1L, Global.PvpStateType.lose.ToString());

                m_pvpGameRootViewController.m_pvpThrowData.m_pvpResultState = Global.PvpStateType.lose.ToString();
                m_pvpGameRootViewController.CheckMatchedUserLose();
            }
        }
    }

    private IEnumerator coWaitDraw()
    {
        // Shows zero time, waits half a second, then both sides call CheckMatchedUserLose. Only
        // the host also sends the "d" finish packet.
        m_uiPvpTopLimitTime.text = Util.GetFormatTimeMin(0);
        yield return new WaitForSeconds(0.5f);

        if (!m_isCheckHost)
        {
            m_pvpGameRootViewController.CheckMatchedUserLose();
        }
        else
        {
            m_resultState = "d";
            m_pvpGameRootViewController.CheckMatchedUserLose();

            bool isPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
            if (!isPvpLocalPlay)
            {
                // pvp 게임 종료 팩키지 전송
                PacketPvpFinish(m_resultState);
            }
        }
    }

    /// <summary>
    /// 패키지 전송 _18.06.15
    /// </summary>
    private void PacketPvpFinish(string resultState)
    {
        // The finish request identifies the player by uid and admit code and the match by the
        // throw data's log index.
        long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
        string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;

        long logIdx = m_pvpGameRootViewController.m_pvpThrowData.m_pvpLogIdx;
        string result = resultState;

        Zenderex.Network.Packet.PvpFinish(uidx, admitCode, logIdx, result, gameObject, PvpFinishCallBack);
    }

    /// <summary>
    /// 패키지 콜백 _18.06.15
    /// </summary>
    /// <param name="json"></param>
    private void PvpFinishCallBack(IDictionary json)
    {
        // Any code other than success shows a server-error message box whose OK button loads the
        // Lobby scene.
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
            if (AppSettings.Instance.IsDebug) Debug.Log("win packet callback success");
        }
        else
        {
            string messageBoxTitleString = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            string messageBoxText = SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_1999");

            UIMessageBoxController.DelegateOk delegateOk = () =>
            {
                SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                messageBoxTitleString,
                messageBoxText,
                gameObject,
                delegateOk,
                null,
                Global.MessageBoxType.message_default,
                0, 0, "Panel(MessageBox)");
        }
    }

    public void SetFightFishState(FishController fishController, float fishShowDistance)
    {
        // Outgoing state is sent only in networked play. Local play sends nothing.
        bool isPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
        if (!isPvpLocalPlay)
        {
            // Sends the fish's full HP first, because the receiving HP handler takes the first
            // value after a reset as the maximum.
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishHp((int)fishController.MaxHp);
            // Distance is scaled by 100 and truncated to an int, for example 12.345 becomes 1234.
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishdistance((int)(fishShowDistance * 100f));
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishCondition("Run");
        }
    }

    /// <summary>
    /// The default condition "pvp_ready" is the value this class's condition handler treats as a
    /// reset.
    /// </summary>
    public void InitFightFishState(int fishHp, float fishShowDistance, string fishCondition = "pvp_ready")
    {
        bool isPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
        if (!isPvpLocalPlay)
        {
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishHp(fishHp);
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishdistance((int)(fishShowDistance * 100f));
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishCondition(fishCondition);
        }
    }

    public void PvpSuccessGameEnd()
    {
        // Stops the countdown so m_pvpFlowTime keeps the last remaining time.
        isCheckLimitTime = false;

        // 게임 승리
        long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;

        // Converts remaining time back to elapsed time, for example 90 - 60 = 30 seconds, which
        // becomes this player's record.
        long calculrationTime = m_pvpLimitTime - m_pvpFlowTime;

        m_pvpGameRootViewController.m_pvpThrowData.m_pvpUserCurrentRecord = calculrationTime;

        bool isPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
        if (isPvpLocalPlay)
        {
            // In local play the end goes to the local play manager's GameEndLose instead of a
            // network result packet.
            SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.GameEndLose();
        }
        else
        {
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketLocalResult(uidx, calculrationTime, true);
        }
    }

    /// <summary>
    /// 물고기 상태 리셋
    /// </summary>
    private void InitFishState()
    {
        // Clearing both flags makes the next HP packet the new maximum and the new damage
        // baseline.
        isCheckFishMaxHp = false;
        isCheckFishDamage = false;

        m_fishMaxHp = 0;

        m_fishDamageHp = 0;
        m_fishPrevDamageHp = 0;

        m_pvpBottomFishHpBG.SetActive(false);
        m_pvpTopFishHpBG.SetActive(false);

        // Stops any running distance warning tweens and resets the colours left by a red alarm.
        UITweener bottomTweener = m_uiBottomTargetDistance.GetComponent<UITweener>();
        UITweener topTweener = m_uiTopTargetDistance.GetComponent<UITweener>();

        if (bottomTweener != null)
        {
            bottomTweener.enabled = false;
        }

        if (topTweener != null)
        {
            topTweener.enabled = false;
        }

        m_uiBottomTargetDistance.color = Color.white;
        m_uiTopTargetDistance.color = Color.white;

        m_uiBottomTargetDistance.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_text_03");
        m_uiTopTargetDistance.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_text_03");

        // Clears a leftover damage popup from the previous fish.
        m_uiTopTargetDamage.text = string.Empty;
    }

    /// <summary>
    /// 베스트 기록
    /// </summary>
    /// <param name="fishGradeIdx"></param>
    /// <param name="bestLandingTime"></param>
    private void SaveBestRecord(long fishGradeIdx, long bestLandingTime)
    {
        // The stored JSON has the form {"best_record":[{fish_grade_idx, best_landing_time,
        // pvp_fish_version_code}]}, with one entry per fish grade.
        string bestRecord = PlayerPrefs.GetString("pvp_user_best_record");
        if (AppSettings.Instance.IsDebug) Debug.Log("SaveBestRecord start = " + bestRecord);

        // With nothing stored yet, the list is created with this win as its only entry.
        if (String.IsNullOrEmpty(bestRecord))
        {
            Dictionary<string, object> bestRecordDicData = new Dictionary<string, object>();
            bestRecordDicData.Add("fish_grade_idx", fishGradeIdx);
            bestRecordDicData.Add("best_landing_time", bestLandingTime);
            bestRecordDicData.Add("pvp_fish_version_code", 1L);

            List<Dictionary<string, object>> bestRecordListData = new List<Dictionary<string, object>>();
            bestRecordListData.Add(bestRecordDicData);

            string jsonData = Json.Serialize(new Dictionary<string, object>()
            {
                { "best_record", bestRecordListData }
            });

            if (AppSettings.Instance.IsDebug) Debug.Log("SaveBestRecordData end = " + jsonData);

            PlayerPrefs.SetString("pvp_user_best_record", jsonData);
            PlayerPrefs.Save();
        }
        else
        {
            IDictionary jsonData = (IDictionary)Json.Deserialize(bestRecord);
            IList bestRecordList = (IList)jsonData["best_record"];

            // When the stored list is empty, nothing is rewritten.
            if (bestRecordList.Count > 0)
            {
                bool isCheckSaveGradeIDX = false;
                for (int i = 0; i < bestRecordList.Count; i++)
                {
                    IDictionary bestData = (IDictionary)bestRecordList[i];
                    long currentFishGradeIdx = (long)bestData["fish_grade_idx"];
                    long currentBestLandingTime = (long)bestData["best_landing_time"];

                    if (currentFishGradeIdx == fishGradeIdx)
                    {
                        isCheckSaveGradeIDX = true;
                        // A lower landing time counts as better. Example: stored 40 and new 35
                        // gives 35, while a new 50 keeps 40.
                        if (bestLandingTime < currentBestLandingTime)
                        {
                            // The dictionary inside the deserialized list is edited in place, so
                            // the reserialized list includes the change.
                            bestData["best_landing_time"] = bestLandingTime;
                        }

                        break;
                    }
                }

                // A grade not yet in the list is appended as a new entry.
                if (!isCheckSaveGradeIDX)
                {
                    Dictionary<string, object> bestRecordDicData = new Dictionary<string, object>();
                    bestRecordDicData.Add("fish_grade_idx", fishGradeIdx);
                    bestRecordDicData.Add("best_landing_time", bestLandingTime);
                    bestRecordDicData.Add("pvp_fish_version_code", 1L);

                    bestRecordList.Add(bestRecordDicData);
                }

                string savedData = Json.Serialize(new Dictionary<string, object>()
                {
                    { "best_record", bestRecordList }
                });

                if (AppSettings.Instance.IsDebug) Debug.Log("SaveBestRecordData end = " + savedData);

                PlayerPrefs.SetString("pvp_user_best_record", savedData);
                PlayerPrefs.Save();
            }
        }
    }

    public void SavePvpBattleRecordData(long landingTime, string pvpResultState)
    {
        // Only the first entry of "pvp_battle_record" receives the result state and landing time.
        // The whole list is then written back.
        string getPvpBattleRecordData = PlayerPrefs.GetString("pvp_battle_data_record");
        if (AppSettings.Instance.IsDebug) Debug.Log("SavePvpBattleRecordData start = " + getPvpBattleRecordData);

        IDictionary jsonData = (IDictionary)Json.Deserialize(getPvpBattleRecordData);
        IList battleDataRecord = (IList)jsonData["pvp_battle_record"];

        if (0 < battleDataRecord.Count)
        {
            IDictionary currentBattleRecord = (IDictionary)battleDataRecord[0];

            currentBattleRecord["pvp_state"] = pvpResultState;
            currentBattleRecord["pvp_landing_time"] = landingTime;
        }

        string saveJsonData = Json.Serialize(new Dictionary<string, object>()
        {
            { "pvp_battle_record", battleDataRecord }
        });

        if (AppSettings.Instance.IsDebug) Debug.Log("SavePvpBattleRecordData end = " + saveJsonData);

        PlayerPrefs.SetString("pvp_battle_data_record", saveJsonData);
        PlayerPrefs.Save();
    }
}
