/*
 * A singleton component whose Update ticks about once every m_time seconds and counts down several
 * independent second-based timers. These are water flow (which also advances
 * FlowCompareServerTime), hook recharge, auto recharge, start package, and the gold, cash and
 * package events. When a countdown expires it is reloaded and its callback delegate runs, if one
 * is set. GetStartMul and GetStartTide work out a map's current multiplier and tide step from
 * server time against the table's StandardTime, and each sets the water-flow countdown to its next
 * boundary. Update calls both with isCheckTime true when that countdown runs out, which publishes
 * MapMul and MapTide to AppController. GetShowTide turns a number of seconds into a step from 0 to
 * 5.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScheduleManager : SingletonMonoBehaviour<ScheduleManager>
{
	//---------------------------------------------------------------------------
	public delegate void UpdateLobbyWaterFlow();
	public UpdateLobbyWaterFlow UpdateLobbyWaterFlowCallBack;

	public delegate void UpdateHook();
	public UpdateHook UpdateHookCallBack;

	public delegate void UpdateAuto();
	/// <summary>
	/// Runs when AutoTimer wraps. This path does not change AutoCount itself, unlike the hook path,
	/// which raises Hook before its callback.
	/// </summary>
	public UpdateHook UpdateAutoCallBack;

    public delegate void UpdateGoldEvent();
    public UpdateGoldEvent UpdateGoldEventCallBack;

    public delegate void UpdateCashEvent();
    public UpdateCashEvent UpdateCashEventCallBack;

    public delegate void UpdateEventPackage();
    public UpdateEventPackage UpdateEventPackageCallBack;
    //---------------------------------------------------------------------------
	private							float							m_timer										= 0.0f;
	private							float							m_time										= 1.0f;

	[SerializeField]
	private							long							m_flowCompareServerTime						= 0;

	/// <summary>
	/// The smallest remaining time seen by lobby calls (isCheckTime false). Update resets it to
	/// 86400 when the water-flow countdown expires.
	/// </summary>
	private							long							m_lobbyUpdateWaterFlowTime					= 86400;
	[SerializeField]
	private							long							m_updateHookTime							= 900;
	[SerializeField]
	private							long							m_updateAutoTime							= 28800;
    [SerializeField]
    private                         long                            m_waterFlowTimer                            = 86400;
    [SerializeField]
    private                         long                            m_hookTimer                                 = 900;
    [SerializeField]
    private                         long                            m_autoTimer                                 = 28800;
    [SerializeField]
    private                         long                            m_goldEventTimer                            = 10000;
    [SerializeField]
    private                         long                            m_cashEventTimer                            = 10000;
    [SerializeField]
    private                         long                            m_eventPackageTimer = 10000;

	/// <summary>
	/// Gates both the server-time advance and the water-flow countdown in Update.
	/// </summary>
	public							bool							isCheckFlowCompareServerTime				= false;
	
	public							bool							isCheckAutoCount							= false;

	[SerializeField]
	private							long							m_startPackageTimer							= 0;
	public							bool							isCheckStartPackage							= false;

    public bool isCheckGoldEvent = false;
    public bool isCheckCashEvent = false;
    public bool isCheckEventPackage = false;
    //---------------------------------------------------------------------------
    public long FlowCompareServerTime {
		get {
			return m_flowCompareServerTime;
		}
		
		set {
			m_flowCompareServerTime = value;			
		}
	}
	
	public long UpdateHookTime {
		get {
			return m_updateHookTime;
		}
		
		set {
			m_updateHookTime = value;			
		}
	}

	/// <summary>
	/// Read-only. Update reloads AutoTimer from the backing field directly.
	/// </summary>
	public long UpdateAutoTime {
		get {
			return m_updateAutoTime;
		}		
	}

    public long WaterFlowTime {
        get {
            return m_waterFlowTimer;
        }

        set {
            m_waterFlowTimer = value;
        }
    }

    public long HookTimer {
        get {
            return m_hookTimer;
        }

        set {
            m_hookTimer = value;
        }
    }

    public long AutoTimer {
        get {
            return m_autoTimer;
        }

        set {
            m_autoTimer = value;
        }
    }
    
    public long StartPackageTimer {
		get {
			return m_startPackageTimer;
		}
		
		set {
            m_startPackageTimer = value;
		}
	}

    public long GoldEventTimer {
        get {
            return m_goldEventTimer;
        }

        set {
            m_goldEventTimer = value;
        }
    }

    public long CashEventTimer {
        get {
            return m_cashEventTimer;
        }

        set {
            m_cashEventTimer = value;
        }
    }
    public long EventPackageTimer {
        get {
            return m_eventPackageTimer;
        }

        set {
            m_eventPackageTimer = value;
        }
    }
    //---------------------------------------------------------------------------
    private void Update()
	{
        // m_timer is set to the current time rather than advanced by m_time, so any overshoot is
        // dropped. A tick that fires at 2.03 makes the next one wait until after 3.03.
        if (Time.time > m_timer + m_time) {
			m_timer = Time.time;
			
			if (isCheckFlowCompareServerTime == true) {								
				// Keeps the held server time moving by one tick's worth of seconds while the flag
				// is on.
				FlowCompareServerTime += (long)m_time;
                m_waterFlowTimer -= (long)m_time; 

                // Expiry is tested with < 0, so a countdown of N takes N+1 ticks to fire.
                if (m_waterFlowTimer < 0) {
					m_lobbyUpdateWaterFlowTime = 86400;
                    WaterFlowTime = m_lobbyUpdateWaterFlowTime;
                    
					if (UpdateLobbyWaterFlowCallBack != null) {
						UpdateLobbyWaterFlowCallBack();
					}

					// Both calls overwrite WaterFlowTime with their own remainTime + 5.
					// GetStartTide runs second, so its value is the one that stays.
					GetStartMul(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
					GetStartTide(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
				}
			}

			//훅 충전
			if (SingletonMonoBehaviour<AppController>.Instance.Hook < SingletonMonoBehaviour<AppController>.Instance.MaxHook) {
                HookTimer -= (long)m_time;

                if (m_hookTimer < 0) {
                    HookTimer = UpdateHookTime;
					SingletonMonoBehaviour<AppController>.Instance.Hook++;

					if (UpdateHookCallBack != null) {
						UpdateHookCallBack();
					}
				}
			}
			
			//오토 충전
			if (isCheckAutoCount == true) {
				if (SingletonMonoBehaviour<AppController>.Instance.AutoCount < SingletonMonoBehaviour<AppController>.Instance.MaxAutoCount) {
                    AutoTimer -= (long)m_time;

					// Reloaded from m_updateAutoTime, 28800 seconds by default.
					if (AutoTimer < 0) {
                        AutoTimer = m_updateAutoTime;
						if (UpdateAutoCallBack != null) {
							UpdateAutoCallBack();
						}
					}
				}
			}

            // This countdown moves only while the timer is positive. Going below zero clears the
            // flag and pins the timer at -1.
            if (isCheckStartPackage == true) {
				if (StartPackageTimer > 0) {
					StartPackageTimer -= (long)m_time;
					if (StartPackageTimer < 0) {
						isCheckStartPackage = false;
						StartPackageTimer = -1;
					}
				}
			}

            // The three event timers expire at <= 0, unlike the others. Each clears its flag,
            // resets to 10000 and calls its callback once, so the flag must be set again for
            // another run.
            if(isCheckGoldEvent) {
                GoldEventTimer -= (long)m_time;

                if(GoldEventTimer <= 0) {
                    isCheckGoldEvent = false;

                    GoldEventTimer = 10000;
                    if(UpdateGoldEventCallBack != null) {
                        UpdateGoldEventCallBack();
                    }
                }
            }

            if(isCheckCashEvent) {
                CashEventTimer -= (long)m_time;
                if(CashEventTimer <= 0) {
                    isCheckCashEvent = false;
                    CashEventTimer = 10000;
                    if (UpdateCashEventCallBack != null) {
                        UpdateCashEventCallBack();
                    }
                }
            }

            if(isCheckEventPackage) {
                EventPackageTimer -= (long)m_time;
                if(EventPackageTimer <= 0) {
                    isCheckEventPackage = false;
                    EventPackageTimer = 10000;
                    if (UpdateEventPackageCallBack != null) {
                        UpdateEventPackageCallBack();
                    }
                }
            }
        }
    }
    //---------------------------------------------------------------------------
    public long GetStartMul(long mapIdx, bool isCheckTime = false) {
		// Without a table row for the map, the method returns 1 and changes no state.
		long _result = 1;
		long maxMul = 15;
		long remainTime = 1000;

		TBWaterScale tbWaterScale = global::SingletonMonoBehaviour<global::TableManager>.Instance.GetWaterScale(mapIdx);
		if (tbWaterScale != null) {
			DateTime currentTime = Util.GetDateTimeCheck(SingletonMonoBehaviour<AppController>.Instance.ServerTime, true);
			string standardTimeStr = tbWaterScale.StandardTime;
			DateTime standardTime = Util.GetDateTimeCheck(standardTimeStr, false);

			TimeSpan differenceTimeSpan = currentTime - standardTime;
			TimeSpan stStandardTimeSpan = new TimeSpan(standardTime.Hour, standardTime.Minute, standardTime.Second);
			TimeSpan stCurrentTimeSpan = new TimeSpan(currentTime.Hour, currentTime.Minute, currentTime.Second);

			// Counts calendar days between the two dates; the step below takes one back
			// when today's reference clock time has not yet arrived.
			long apart = (long)Math.Abs(Math.Round((currentTime.Date - standardTime.Date).TotalDays));
            // Compare returns 1 when the reference clock time is later than the current one,
            // meaning today's boundary has not yet passed. remainTime is then the seconds until
            // that boundary today; otherwise it is the seconds until it tomorrow. With a standard
            // of 06:00, a current time of 04:30 gives 5400, and 07:00 gives 30:00 − 07:00 = 82800.
            int sts = TimeSpan.Compare(stStandardTimeSpan, stCurrentTimeSpan);
            if (sts == 1) {
				apart--;
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else {
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(24, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			}

			long startMul = tbWaterScale.StartMul;
			long srt = startMul - 1;
			// Day 0 yields StartMul, and each later day adds one. Above 15 the value wraps modulo
			// 15, with 0 mapped to 15. For example, StartMul 3 after 20 days gives 22, then 22 %
			// 15 = 7, so values cycle within 1 to 15.
			_result = apart + srt;

			if (_result > maxMul) {
				_result %= maxMul;
				if (_result == 0) {
					_result = maxMul;
				}
			}

			// Anything still out of range, such as a negative count, falls back to the table's
			// StartMul with a 1000-second countdown.
			if (_result < 1 || _result > 15) {
				_result = startMul;
				remainTime = 1000;
			}

			// With isCheckTime, the countdown is set to five seconds past the boundary and MapMul
			// is published. Otherwise the countdown is only shortened, and only when this boundary
			// comes sooner than the one already recorded.
			if (isCheckTime) {
				WaterFlowTime = remainTime + 5;
				SingletonMonoBehaviour<AppController>.Instance.MapMul = _result;
			} else {
				if (m_lobbyUpdateWaterFlowTime > remainTime) {
					m_lobbyUpdateWaterFlowTime = remainTime;					
					WaterFlowTime = remainTime + 5;
				}
			}			
		}
		
		return _result;
	}

	/// <summary>
	/// Returns [tide, remainTime] only on the lobby path (isCheckTime false). It returns an empty
	/// list when isCheckTime is true or the map has no table row.
	/// </summary>
	public List<long> GetStartTide(long mapIdx, bool isCheckTime = false) {
		List<long> _tempList = new List<long>();
		long _result = 0;
		long maxType = 7;
		long remainTime = 1000;

		TBWaterScale tbWaterScale = SingletonMonoBehaviour<TableManager>.Instance.GetWaterScale(mapIdx);
		if(tbWaterScale != null) {
			long startTides = tbWaterScale.StartTides;
			DateTime currentTime = Util.GetDateTimeCheck(SingletonMonoBehaviour<AppController>.Instance.ServerTime, true);
			string standardTimeStr = tbWaterScale.StandardTime;
			DateTime standardTime = Util.GetDateTimeCheck(standardTimeStr, false);

			TimeSpan differenceTimeSpan = currentTime - standardTime;
			TimeSpan stStandardTimeSpan = new TimeSpan(standardTime.Hour, standardTime.Minute, standardTime.Second);
			TimeSpan stCurrentTimeSpan = new TimeSpan(currentTime.Hour, currentTime.Minute, currentTime.Second);

			// Hours is the hour component alone, so whole elapsed days are ignored. A negative
			// difference of an hour or more matches no branch, which leaves startTides unchanged
			// and remainTime at 1000.
			int diffHour = differenceTimeSpan.Hours;

			// Each three-hour window adds one step, and remainTime runs to the window's end at the
			// standard clock time plus 3k hours. With a standard of 06:00 and a current time of
			// 13:20, diffHour is 7, so 2 steps are added; the window ends at 15:00 and remainTime
			// is 6000.
			if(0 <= diffHour && diffHour < 3) {
                startTides = startTides;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(3, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(3 <= diffHour && diffHour < 6) {
				startTides += 1;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(6, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(6 <= diffHour && diffHour < 9) {
				startTides += 2;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(9, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(9 <= diffHour && diffHour < 12) {
				startTides += 3;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(12, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(12 <= diffHour && diffHour < 15) {
				startTides += 4;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(15, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(15 <= diffHour && diffHour < 18) {
				startTides += 5;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(18, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(18 <= diffHour && diffHour < 21) {
				startTides += 6;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(21, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			} else if(21 <= diffHour && diffHour < 24) {
				startTides += 7;
				stStandardTimeSpan = stStandardTimeSpan.Add(new TimeSpan(24, 0, 0));
				remainTime = (long)((stStandardTimeSpan - stCurrentTimeSpan).TotalSeconds);
			}

			// A window end that falls on the next day's clock is one day too far ahead here.
			if (remainTime > 86400) {
				// With a standard of 22:00 and a current time of 01:00, the window ends at 28:00,
				// so remainTime is 97200; taking off a day leaves 10800.
				remainTime -= 86400;
			}

			// Values up to 7 are used as they are. From 8 to 13, the result is (s % 7) − 1, so 10
			// gives 2. From 14, s − 8 is used, and anything above 7 folds back to (s % 7) − 1, so
			// 16 gives 1. At 21 or more, no branch assigns, and the result stays 0.
			if(startTides > maxType) {
				long tide = startTides / maxType;

				if(tide == 1) {
					_result = (startTides % maxType) - 1;
				} else if(tide == 2) {
					_result = startTides - maxType - 1;
					if(_result > maxType) {
						_result = (startTides % maxType) - 1;
					}
				}
			} else {
				_result = startTides;
			}

            // Out-of-range results fall back to the table's StartTides with a 1000-second
            // countdown.
            if (_result < 0 || _result > 7)
            {
                _result = tbWaterScale.StartTides;
                remainTime = 1000;
            }

			if(isCheckTime) {
				WaterFlowTime = remainTime + 5;
				SingletonMonoBehaviour<AppController>.Instance.MapTide = _result;
			} else {
				// Same rule as in GetStartMul: the lobby path only shortens the countdown toward
				// the nearest boundary.
				if(m_lobbyUpdateWaterFlowTime > remainTime) {
					m_lobbyUpdateWaterFlowTime = remainTime;
					WaterFlowTime = remainTime + 5;
				}

				_tempList.Add(_result);
				_tempList.Add(remainTime);				
			}
		}

		return _tempList;
	}

	/// <summary>
	/// Seconds above both a day and 10800 first lose a day, then are clamped to 10800 and counted
	/// in 1800-second steps capped at 5. For example, 7200 gives 4, 10800 gives 6 capped to 5, and
	/// 90000 becomes 3600, which gives 2.
	/// </summary>
	public long GetShowTide(long totalSeconds) {
        long totalDaySeconds = 86400;
        long remainTimerOneTideSeconds = 10800;
        long tideDegree = 1800;
    
        if(totalSeconds > remainTimerOneTideSeconds && totalSeconds > totalDaySeconds) {
            totalSeconds = totalSeconds - totalDaySeconds;
        }
         
		if(totalSeconds > remainTimerOneTideSeconds) {
			totalSeconds = remainTimerOneTideSeconds;
        }

		long tempValue = totalSeconds / tideDegree;
		long result = tempValue;

		if(result > 5) {
			result = 5;
        }
		return result;
	}
}
