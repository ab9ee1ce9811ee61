/*
 * Simulates a bot opponent for a local PvP fishing match and reports its progress through
 * ZenderexNetworkPacketManager callbacks such as OnEnemyFishDistanceChange and OnGameEnd.
 * SetPvpLocalPlay sends a placeholder enemy profile after one second. PacketPvpLocalStart asks the
 * server for a log index, and its callback places the bot's fish from the fish-grade table and
 * fires OnGameStart. Once m_isCheckPlayTime is set, Update runs a match clock and, after five
 * seconds, calls sendBotPlayDistanceDamageData every frame to move the fish, deal damage and pick
 * fish states. The match ends as a bot win, a GameEndLose call from outside, or a draw at
 * m_playTime; each ending reports through OnGameEnd and sends a finish packet tagged with the
 * stored log index.
 */
#region

using System.Collections;
using System.Collections.Generic;
using Zenderex;
using UnityEngine;
using Zenderex.Network;
using MiniJSON;
using UnityEngine.SceneManagement;

#endregion


public class PvpLocalPlayManager : SingletonMonoBehaviour<PvpLocalPlayManager>
{
    //게임 회전판 10:4
    private const float REAL_VIEW_SCALE = 10f;

    //제일 앞 회전판의 z 위치는 찌 발년 위치와 동일
    private const float LANDING_Z_DISTANCE = 4F;

    private bool m_isPvpLocalPlay;
    /// <summary>
    /// Public switch for the match clock; while true, Update advances time and drives the bot, and
    /// every GameEnd method clears it.
    /// </summary>
    public bool m_isCheckPlayTime = false;
    private float m_gameElapsedTime = 0F;
    /// <summary>
    /// Collects unscaled frame time until it reaches one second; SetPvpLocalPlay seeds it with -1,
    /// so the first tick takes two seconds.
    /// </summary>
    private float m_checkSecTime;

    public bool IsPvpLocalPlay { get => m_isPvpLocalPlay; set => m_isPvpLocalPlay = value; }

    /// <summary>
    /// Match length in seconds; when the clock reaches it, the match ends as a draw.
    /// </summary>
    private float m_playTime = 90;

    /// <summary>
    /// Table indices read by SetBotEquipDamage to look up the bot's rod enchant, reel enchant and
    /// line.
    /// </summary>
    private long m_botRod = 1;
    private long m_botReel = 1;
    private long m_botFishLine = 1;
    /// <summary>
    /// Default bot damage, replaced by the sum from SetBotEquipDamage; it sets the reel-in speed
    /// and the HP lost per hit.
    /// </summary>
    private long m_botEquipDamage = 321;

    /// <summary>
    /// Fish-grade row read by SetBotFish; the fish fields below are defaults that stay in use only
    /// if that row is not found.
    /// </summary>
    private long m_pvpTargetFishGradeIdx = 30001;
    private long m_fishMaxHp = 5000;
    private long m_fishHp = 5000;
    private long m_fishProvocation = 200;
    private long m_fishStateGroupIdx = 10010;
    private float m_fishStartDistance = 50;
    private float m_fishDistance = 50;
    private Vector3 m_fishPosition = new Vector3(0, -0.8f, 6.6f);

    private float m_reelPressSpeed;
    private float m_reelReleaseSpeed;

    /// <summary>
    /// Base for clamping the swing bounds: the lower bound never drops below it minus 5, and the
    /// upper bound never drops below it plus 5.
    /// </summary>
    private float m_reelPressWinDistance;

    /// <summary>
    /// Distance bounds the bot swings between before full press: reaching the lower bound stops
    /// reeling, reaching the upper bound starts it, and each turn pulls the opposite bound 5
    /// closer.
    /// </summary>
    private float m_distanceMinRangeLimit;
    private float m_distanceMaxRangeLimit;

    /// <summary>
    /// Set in the final phase; it locks the bot into reeling and disables the bound switching.
    /// </summary>
    private bool m_isFullPress;

    /// <summary>
    /// Match-clock seconds by which the bot goes for the win; the final phase starts at this value
    /// minus 5, which is 25 seconds with the default.
    /// </summary>
    private long m_botLimitTime = 30;
    /// <summary>
    /// Counter passed to the fish-state table. It runs 1 through 10, then 0, and restarts when the
    /// HP threshold drops.
    /// </summary>
    private long m_botPlayCount;

    /// <summary>
    /// True while the bot is reeling in; it selects press or release speed and drives the damage
    /// timers.
    /// </summary>
    private bool m_isButtonReel;

    FishController.States m_BotFishStates;

    private float m_reelButtonElapsedTime;
    /// <summary>
    /// Seconds since play start or the last escape; the bot acts only once this reaches 5, and an
    /// escape needs 10.
    /// </summary>
    private float m_reelButtoncheckSecTime;

    private PvpGameRootViewController m_pvpGameRootViewController;

    /// <summary>
    /// Continuous reeling time; it resets whenever reeling stops, and a 5 second streak deals a 1.5
    /// times hit.
    /// </summary>
    private float m_reelTotalElapsedTime;
    private float m_reelAttackElapsedTime;
    /// <summary>
    /// Server log index from the start response, -1 until then; every finish packet carries it.
    /// </summary>
    private long m_logIdx = -1;

    /// <summary>
    /// Escapes left for the bot's fish; SendBotData sets it to 0 or 1.
    /// </summary>
    private int m_failCount;

    /// <summary>
    /// Lowest HP threshold returned by the state table so far, as a fraction of max HP, starting at
    /// full.
    /// </summary>
    private float m_oldCheckMaxHp = 1f;

    void Update()
    {
        if (m_isCheckPlayTime)
        {
            //1초마다 체크하여 시간이 지나면 타이머 시작
            m_checkSecTime += Time.unscaledDeltaTime;
            // Time is added in chunks of at least one second, so m_gameElapsedTime and
            // OnTimeChange change about once per second, not every frame.
            if (m_checkSecTime >= 1F)
            {
                m_gameElapsedTime += m_checkSecTime;
                m_checkSecTime = 0F;
                if (ZenderexNetworkPacketManager.Instance.OnTimeChange != null)
                {
                    ZenderexNetworkPacketManager.Instance.OnTimeChange(m_gameElapsedTime);
                }
            }

            // This counter is not reset here, so once it passes 5 the bot step runs every frame
            // until an escape sets it back to 0.
            m_reelButtoncheckSecTime += Time.unscaledDeltaTime;
            if (m_reelButtoncheckSecTime >= 5F)
            {
                m_reelButtonElapsedTime += m_reelButtoncheckSecTime;
                sendBotPlayDistanceDamageData();
            }

            // Reaching m_playTime ends the match as a draw; the flag is cleared first so later
            // frames skip this block.
            if (m_gameElapsedTime >= m_playTime)
            {
                m_isCheckPlayTime = false;

                if (AppSettings.Instance.IsDebug) { Debug.Log("LimitTime GameEnd Draw"); }

                GameEndDraw();
            }
        }
    }

    public void SetPvpLocalPlayRootView(PvpGameRootViewController pvpGameRootViewController)
    {
        m_pvpGameRootViewController = pvpGameRootViewController;
    }

    /// <summary>
    /// Marks local play and schedules the bot profile; the clock does not start until
    /// m_isCheckPlayTime is set.
    /// </summary>
    public void SetPvpLocalPlay()
    {
        IsPvpLocalPlay = true;
        m_checkSecTime = -1F;

        StartCoroutine(coStartLocalPlay());
    }

    IEnumerator coStartLocalPlay(float waitTime = 1F)
    {
        yield return new WaitForSeconds(waitTime);
        SendBotData();
    }

    //유저 정보가 OnEnemyUserDataChange() 함수를 통해 날라옴. 여기서 봇 데이터를 세팅하여 보냄.
    void SendBotData()
    {
        // Placeholder profile for the bot: uidx -1 is the same id GameEndWin reports, and
        // play_time is sent as 300.
        long uidx = -1;
        long level = -1;
        string userName = string.Empty;
        string imageURL = string.Empty;
        long playTime = 300; // n초 기입해줌.
        string userData = string.Empty;

        // Random.Range with int bounds excludes the upper bound, so the bot gets 0 or 1 escapes.
        m_failCount = Random.Range(0, 2);

        // With no listener registered, nothing is sent, but m_failCount is still rolled.
        if (ZenderexNetworkPacketManager.Instance.OnEnemyUserDataChange != null)
        {
            string json = Json.Serialize(new Dictionary<string, object>
            {
                { "uidx", uidx },
                { "level", level },
                { "user_name", userName },
                { "image_url", imageURL },
                { "play_time", playTime },
                { "user_data", userData }
            });

            ZenderexNetworkPacketManager.Instance.OnEnemyUserDataChange(json);
        }
    }

    //패킷 서버에 세팅된값으로( 현재는 기본값) start 패킷을 날림.
    public void PacketPvpLocalStart()
    {
        // Identifies the player and the match from AppController; the reply arrives in
        // PvpBotStartCallBack.
        long uIdx = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;
        long pvpIdx = AppController.Instance.PvpIdx;

        Packet.PvpBotStart(uIdx, admitCode, pvpIdx, gameObject, PvpBotStartCallBack);
    }

    //bot start callback 에서 스타트버튼을 눌러 시작신호를 보냄.
    private void PvpBotStartCallBack(IDictionary json)
    {
        // The code is cast straight to long, so the response must carry a numeric code.
        long resultCode = (long)json["code"];
        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            long log_idx = (long)json["log_idx"];
            m_logIdx = log_idx;

            // SetBotFish runs before OnGameStart fires, so the bot's distance and speeds are
            // already set when listeners react to the start.
            long random = Random.Range(0, 2);
            SetBotFish(random);

            string json2 = Json.Serialize(new Dictionary<string, object>
            {
                { "random", random },
                { "log_idx", log_idx }
            });
            if (ZenderexNetworkPacketManager.Instance.OnGameStart != null)
            {
                ZenderexNetworkPacketManager.Instance.OnGameStart(json2);
            }
        }
        else
        {
            if (AppSettings.Instance.IsDebug) { Debug.LogError("PvpBotStart resultCode " + resultCode); }
        }
    }

    /// <summary>
    /// Sums damage from the bot's rod enchant, reel enchant and line rows, and a missing row adds
    /// nothing. If no row is found, the damage is 0, so the bot neither reels in nor hurts the
    /// fish.
    /// </summary>
    void SetBotEquipDamage()
    {
        //장비 데미지 생성
        long equipDamage = 0;
        TBRodEnchant TBRodEnchant = TableManager.Instance.GetRodEnchant(m_botRod);
        if (TBRodEnchant != null)
        {
            equipDamage += TBRodEnchant.Damage;
        }

        TBReelEnchant TBReelEnchant = TableManager.Instance.GetReelEnchant(m_botReel);
        if (TBReelEnchant != null)
        {
            equipDamage += TBReelEnchant.Damage;
        }

        TBFishLine TBFishLine = TableManager.Instance.GetFishLine(m_botFishLine);
        if (TBFishLine != null)
        {
            equipDamage += TBFishLine.Damage;
        }

        m_botEquipDamage = equipDamage;
    }

    private void SetBotFish(long pvpFishListIndex)
    {
        // If the grade row is missing, HP, provocation, state group and position keep their
        // previous values; only the distance, speeds and bounds below are recomputed.
        TBFishGrade TBFishGrade = TableManager.Instance.GetFishGrade(m_pvpTargetFishGradeIdx);
        if (TBFishGrade != null)
        {
            m_fishMaxHp = TBFishGrade.Hp;
            m_fishHp = TBFishGrade.Hp;

            m_fishStateGroupIdx = TBFishGrade.FishStateGroupIdx;

            m_fishProvocation = TBFishGrade.Provocation;

            // Example: spawn 30 with the dummy tackle at z 0 puts the fish at z 0 + 4 + 3 = 7
            // before it is lowered by 1.
            float spawnDistance = Random.Range((float)TBFishGrade.SpawnMin, (float)TBFishGrade.SpawnMax);
            Vector3 temp_fishStartPoint = m_pvpGameRootViewController.m_dummyTacklePosition.position +
                                          LANDING_Z_DISTANCE * Vector3.forward +
                                          spawnDistance / REAL_VIEW_SCALE * Vector3.forward;

            temp_fishStartPoint += Vector3.down * 1.0f; //물고기 소환위치 보정.
            m_fishPosition = temp_fishStartPoint;
        }

        // The tackle point takes the live tackle's x and its z plus the landing offset. With that
        // tackle at z 0 and the fish at z 7, the start distance is (7 − 4) × 10 = 30.
        Vector3 tackleStartPoint = new Vector3(
            m_pvpGameRootViewController.m_tackleController.transform.position.x,
            m_fishPosition.y,
            m_pvpGameRootViewController.m_tackleController.transform.position.z + LANDING_Z_DISTANCE);

        // fish position - tackle position
        m_fishStartDistance = (m_fishPosition.z - tackleStartPoint.z) * REAL_VIEW_SCALE;
        // m_fishDistance is the bot's live distance; an escape restores it from
        // m_fishStartDistance.
        m_fishDistance = m_fishStartDistance;

        //봇 몸통 나누기 100 으로 해주세요.
        m_reelPressSpeed = ((float)m_botEquipDamage / 100F);
        //물고기 프로보케이션 = 몸통 나누기 100
        m_reelReleaseSpeed = ((float)m_fishProvocation / 100F);

        m_reelPressWinDistance = REAL_VIEW_SCALE; //어라운드 1까지 끌어오면 승리

        // With a start of 30, the bounds are 20 and 35. The bot first drifts out to 35, which also
        // lowers the lower bound to 15 before it reels back.
        m_distanceMinRangeLimit = m_fishStartDistance - REAL_VIEW_SCALE; //물고기 거리 10 짧게.
        m_distanceMaxRangeLimit = m_fishStartDistance + 5F;

        if (AppSettings.Instance.IsDebug)
        {
            Debug.Log("m_fishStartDistance 물고기 시작 거리 = " + m_fishStartDistance);
            Debug.Log("m_reelPressSpeed 땡길때 = " + m_reelPressSpeed);
            Debug.Log("m_reelReleaseSpeed 도망 = " + m_reelReleaseSpeed);
            Debug.Log("m_reelPressWinDistance win limit 거리 = " + m_reelPressWinDistance);
            Debug.Log("m_distanceMinRangeLimit 물고기 시작거리비례 = " + m_distanceMinRangeLimit);
            Debug.Log("m_distanceMaxRangeLimit 물고기 시작거리비례 = " + m_distanceMaxRangeLimit);
            Debug.Log("m_botLimitTime bot 이기는 시간 = " + m_botLimitTime);
        }
    }

    void sendBotPlayDistanceDamageData()
    {
        // While reeling, the distance shrinks at the equipment-damage speed; otherwise it grows
        // at the provocation-based speed. With damage 321 and provocation 200, that is 3.21 and 2
        // units per second.
        if (m_isButtonReel)
        {
            m_fishDistance -= m_reelPressSpeed * Time.unscaledDeltaTime;
        }
        else
        {
            m_fishDistance += m_reelReleaseSpeed * Time.unscaledDeltaTime;
        }

        // Each turn pulls the opposite bound 5 closer, clamped at 5 and 15 with the default win
        // distance of 10. Starting at 30, the bot goes out to 35 (lower bound 15), in to 15 (upper
        // 30), out to 30 (lower 10), in to 10 (upper 25), and so on until both bounds clamp.
        if (m_isFullPress == false)
        {
            if (m_fishDistance <= m_distanceMinRangeLimit)
            {
                m_isButtonReel = false;
                m_distanceMaxRangeLimit -= 5.0f;
                if (m_distanceMaxRangeLimit < m_reelPressWinDistance + 5)
                {
                    m_distanceMaxRangeLimit = m_reelPressWinDistance + 5;
                }
            }
            else if (m_fishDistance >= m_distanceMaxRangeLimit)
            {
                m_isButtonReel = true;
                m_distanceMinRangeLimit -= 5.0f;
                if (m_distanceMinRangeLimit < m_reelPressWinDistance - 5)
                {
                    m_distanceMinRangeLimit = m_reelPressWinDistance - 5;
                }
            }
        }

        // Reel timers advance only while reeling; releasing resets the streak but keeps the
        // partial second toward the next regular hit.
        if (m_isButtonReel == true)
        {
            m_reelTotalElapsedTime += Time.unscaledDeltaTime;
            m_reelAttackElapsedTime += Time.unscaledDeltaTime;
        }
        else
        {
            m_reelTotalElapsedTime = 0;
        }

        // A five second streak replaces that second's regular hit with 1.5 times damage, truncated
        // to whole HP: with damage 321, 5000 − 481.5 leaves 4518.
        if (m_reelTotalElapsedTime >= 5.0f)
        {
            m_reelTotalElapsedTime = 0f;
            m_reelAttackElapsedTime = 0f;
            float totalDamage = m_botEquipDamage * 1.5f;

            m_fishHp = (long)(m_fishHp - totalDamage);
            SetPvpLocalFishStateChange();
        }
        else if (m_reelAttackElapsedTime >= 1.0f)
        {
            m_reelAttackElapsedTime = 0f;
            float totalDamage = m_botEquipDamage;
            m_fishHp = (long)(m_fishHp - totalDamage);
            SetPvpLocalFishStateChange();
        }

        // State, distance and HP are reported on every call, with HP cast to int.
        if (ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange != null)
        {
            ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange(m_BotFishStates.ToString());
        }

        if (ZenderexNetworkPacketManager.Instance.OnEnemyFishDistanceChange != null)
        {
            ZenderexNetworkPacketManager.Instance.OnEnemyFishDistanceChange(m_fishDistance);
        }

        if (ZenderexNetworkPacketManager.Instance.OnEnemyFishHpChange != null)
        {
            ZenderexNetworkPacketManager.Instance.OnEnemyFishHpChange((int)m_fishHp);
        }

        //제한시간 5초 남았을경우.
        if (m_botLimitTime - 5 <= (long)m_gameElapsedTime)
        {
            m_isButtonReel = true;
            m_isFullPress = true;

            if (m_fishDistance <= 0)
            {
                // Groggy is assigned only when a listener exists; GameEndWin runs either way.
                if (ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange != null)
                {
                    m_BotFishStates = FishController.States.Groggy;
                    ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange(m_BotFishStates.ToString());
                }

                GameEndWin();
            }
            else if (m_fishHp <= 0)
            {
                if (ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange != null)
                {
                    m_BotFishStates = FishController.States.Groggy;
                    ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange(m_BotFishStates.ToString());
                }

                GameEndWin();
            }
        }
        // 물고기가 낚이는 과정중, 실패 횟수가 남아있으면 소울데몬 에서 도망치게 함
        else if (m_failCount > 0 && m_reelButtoncheckSecTime >= 10f)
        {
            m_failCount--;
            m_reelButtonElapsedTime = 0;
            m_reelButtoncheckSecTime = 0;

            m_isButtonReel = false;
            m_isFullPress = false;

            m_fishDistance = m_fishStartDistance;
            m_fishHp = m_fishMaxHp;

            m_BotFishStates = FishController.States.Run;
            m_distanceMinRangeLimit = m_fishStartDistance - REAL_VIEW_SCALE; //물고기 거리 10 짧게.
            m_distanceMaxRangeLimit = m_fishStartDistance + 5F;

            if (ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange != null)
            {
                ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange("pvp_ready");
            }
        }
        // 이기든 지든 한바퀴 이상 돌리면 승리요청
        else if (m_fishHp <= 0)
        {
            if (ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange != null)
            {
                m_BotFishStates = FishController.States.Groggy;
                ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange(m_BotFishStates.ToString());
            }

            GameEndWin();
        }
    }

    //물고기 상태를 패킷으로 보냄. 리스폰때문에 판단을 여기에서 함.
    void SetPvpLocalFishStateChange()
    {
        // The counter runs 1 to 10 and wraps to 0 on the eleventh hit.
        m_botPlayCount += 1;
        if (m_botPlayCount > 10)
        {
            m_botPlayCount = 0;
        }

        // The table picks the next state from the current state, HP as a fraction of max (2500 of
        // 5000 gives 0.5) and the counter.
        FishStateChangeRet fishStateChangeRet = TableManager.Instance.GetFishState(m_fishStateGroupIdx,
            m_BotFishStates, (float)m_fishHp / m_fishMaxHp, m_botPlayCount);

        // When the returned HP threshold is lower than the last one, the counter restarts from 0
        // and the new threshold is stored.
        if (m_oldCheckMaxHp > fishStateChangeRet.m_maxCheckHp)
        {
            m_botPlayCount = 0;
            m_oldCheckMaxHp = fishStateChangeRet.m_maxCheckHp;
        }

        m_BotFishStates = fishStateChangeRet.m_nextState;
    }

    #region 결과패킷 전송.

    //게임끝 날렸을 때 현재 로그 idx 에 대한 결과 패킷을 보내주어야 함.

    public void PacketPvpLocalFinish(string result)
    {
        // Sends the result tag with the log index from the start callback; if the start never
        // succeeded, the index is still -1.
        long uIdx = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;
        var logIdx = m_logIdx;

        Packet.PvpBotFinish(uIdx, admitCode, logIdx, result, gameObject, PvpBotFinishCallBack);
    }

    /// <summary>
    /// Only logs the outcome; a failed finish changes no state.
    /// </summary>
    private void PvpBotFinishCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];
        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            if (AppSettings.Instance.IsDebug) { Debug.Log("packet callback success"); }
        }
        else
        {
            if (AppSettings.Instance.IsDebug) { Debug.LogError("PvpBotFinish resultCode " + resultCode); }
        }
    }

    #endregion

    #region 결과씬 이동

    /// <summary>
    /// Bot victory: listeners get a win for uidx -1 with the elapsed whole seconds as landing_time,
    /// and the server gets the tag "l".
    /// </summary>
    void GameEndWin()
    {
        m_isCheckPlayTime = false;
        long enemyIdx = -1;
        //enemy clear time도 받아올수 없으니 내 정보
        long enemyClearTime = (long)m_gameElapsedTime;

        string json = Json.Serialize(new Dictionary<string, object>
        {
            { "result", Global.PvpStateType.win.ToString() },
            { "uidx", enemyIdx },
            { "landing_time", enemyClearTime }
        });
        if (ZenderexNetworkPacketManager.Instance.OnGameEnd != null)
        {
            ZenderexNetworkPacketManager.Instance.OnGameEnd(json);
        }

        IsPvpLocalPlay = false;
        PacketPvpLocalFinish("l");
    }

    /// <summary>
    /// Reports a win for the local player's UIdx with the elapsed whole seconds, and sends the
    /// server the tag "w".
    /// </summary>
    public void GameEndLose()
    {
        m_isCheckPlayTime = false;
        long uidx = AppController.Instance.UIdx;
        //enemy clear time도 받아올수 없으니 내 정보
        long enemyClearTime = (long)m_gameElapsedTime;

        string json = Json.Serialize(new Dictionary<string, object>
        {
            { "result", Global.PvpStateType.win.ToString() },
            { "uidx", uidx },
            { "landing_time", enemyClearTime }
        });
        if (ZenderexNetworkPacketManager.Instance.OnGameEnd != null)
        {
            ZenderexNetworkPacketManager.Instance.OnGameEnd(json);
        }

        IsPvpLocalPlay = false;
        PacketPvpLocalFinish("w");
    }

    /// <summary>
    /// Timeout ending: OnGameEnd gets only a draw result with no uidx or time, and the server tag
    /// is "d". Unlike the other two endings, it leaves IsPvpLocalPlay set.
    /// </summary>
    void GameEndDraw()
    {
        m_isCheckPlayTime = false;

        string json = Json.Serialize(new Dictionary<string, object>
        {
            { "result", "draw" }
        });
        if (ZenderexNetworkPacketManager.Instance.OnGameEnd != null)
        {
            ZenderexNetworkPacketManager.Instance.OnGameEnd(json);
        }

        PacketPvpLocalFinish("d");
    }

    #endregion

    #region 리셋관련

    /// <summary>
    /// Returns the clock, reeling flags, state counter and log index to their start values.
    /// SetBotFish recomputes fish HP, distance and bounds at the next start, and SendBotData rolls
    /// m_failCount again.
    /// </summary>
    public void ResetPvpLocalPlay()
    {
        m_isPvpLocalPlay = false;
        m_isCheckPlayTime = false;
        m_gameElapsedTime = 0F;
        m_checkSecTime = 0F;

        m_BotFishStates = FishController.States.Run;

        m_isButtonReel = false;
        m_isFullPress = false;

        m_botPlayCount = 0;

        m_logIdx = -1;

        m_reelButtonElapsedTime = 0F;
        m_reelButtoncheckSecTime = 0F;
    }

    #endregion
}
