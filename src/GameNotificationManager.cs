using System;


public class GameNotificationManager : SingletonMonoBehaviour<GameNotificationManager>
{
	GameNotification m_notification;

    /// <summary>
    /// Fixed ids per reminder type, so scheduling the same type again replaces the earlier one
    /// instead of stacking.
    /// </summary>
    protected int m_attendanceId = 1;
    protected int m_hookChargeId = 2;
    protected int m_waterTankeId= 3;
    protected int m_rankingRewardId = 4;
	protected int m_testId = 100;
    

    /// <summary>
	/// Awake 메소드 실행
	/// </summary>
	void Awake()
	{
		initialize();
	}

    /// <summary>
	/// 초기 설정
	/// </summary>
	public void initialize()
	{
		// Notification 생성
		createNotification();

		// 기존 설정된 노티피케이션 삭제
		cancelNotifications();
	}
    
    /// <summary>
    /// Notification 생성
    /// </summary>
	void createNotification()
	{
		m_notification = GameNotification.create();
	}

    /// <summary>
    /// 앱종료 직전 이벤트 메소드 실행
    /// </summary>
    protected void OnApplicationQuit()
	{
		setNotifications();
	}
    
    /// <summary>
    /// 앱 Pause/Resume 이벤트 메소드 실행
    /// <param name="pauseStatus"> : 앱 상태
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Reminders are scheduled only while the app is in the background and cleared on resume,
        // so they never fire during play.
        if (pauseStatus)
            setNotifications();
        else
            cancelNotifications();
    }
    
    /// <summary>
    /// 일일 출석 Notification 설정
    /// </summary>
    void setAttendanceNotification()
    {
		if (m_notification == null)
			return;

		if (!SingletonMonoBehaviour<ConfigManager>.Instance.EnablePushAlram)
		{
			CDebug.log("setAttendanceNotification disable alarm");
			return;
		}

		// 일일 출석부
		int remainTime = 3600 * 24;
		CDebug.logFormat("setDailyAttendanceNotification remainTime {0}", remainTime);
		string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("push_text_03");
		m_notification.setNotification(m_attendanceId, remainTime, message);
    }

    /// <summary>
    /// 글로벌 테이블의 미끼 충전 시간 설정으로 
    /// 최대 미끼 양에 도달하는 시간 계산
    /// </summary>
    void setHookChargeNotification()
    {
        if (m_notification == null)
            return;

		if (!SingletonMonoBehaviour<ConfigManager>.Instance.EnablePushAlram)
		{
			CDebug.log("setHookChargeNotification disable alarm");
			return;
		}

        int chargedHook = (int)(SingletonMonoBehaviour<AppController>.Instance.MaxHook - SingletonMonoBehaviour<AppController>.Instance.Hook);
        // A full or over-full stock means nothing is recharging, so no reminder is sent.
        if (0 >= chargedHook)
            return;

		// 앱에서 갖고 있는 미끼량 계산
		// 미끼 시간 단위
		int chargeTime = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("hook_charge_time");

		// 미끼 차지되는 총 시간 = (최대 미끼량 - 현재 미끼량) * 미끼 단위 시간
		int totalChargeTime = chargedHook * chargeTime;

		// 미끼 풀 충전 후 900초(==15분)
		int pushRemainTime = totalChargeTime + 900;

    	CDebug.logFormat("setHookChargeNotification hook push, hook count {0}, chargeTime {1}, totalChargeTime {2}, pushRemainTime {3}",
                        SingletonMonoBehaviour<AppController>.Instance.Hook,
                        chargeTime, totalChargeTime, pushRemainTime);

		string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("push_text_04");
		m_notification.setNotification(m_hookChargeId, pushRemainTime, message);
    }

    void setWaterTankNotification()
    {
        if (m_notification == null)
            return;

		if (!SingletonMonoBehaviour<ConfigManager>.Instance.EnablePushAlram)
		{
			CDebug.log("setWaterTankNotification disable alarm");
			return;
		}

		// 각 환경실 최소 남은 시간이 만들어진 날짜(일시)를 가져온다
		VirtualUserWaterTanksDAO dao = new VirtualUserWaterTanksDAO();
		string date = dao.readMinimumMaxDateByWaterTank((int)SingletonMonoBehaviour<AppController>.Instance.UIdx);

		if (string.IsNullOrEmpty(date))
			return;

		// 현재 날짜와 날짜 차이 계산
		DateTime maxDate = DateTime.Parse(date);
		TimeSpan ts = maxDate - DateTime.Now;

		// Tanks already past their time get no reminder.
		if (ts.TotalSeconds <= 0)
			return;

		// 환경실의 최소 수명에 날짜 차이를 check 후 남은 시간 초 단위를 계산
		int remainTime = (int)ts.TotalSeconds;

		string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("push_text_05");

		CDebug.logFormat("setWaterTankNotification remainTime {0}", remainTime);
		m_notification.setNotification(m_waterTankeId, remainTime, message);
    }
    
    void setRankingRewardNotification()
    {
    }

	void setTestNotification()
	{
		if (m_notification == null)
			return;

		// Only debug builds get a 60-second test reminder.
		if (AppSettings.Instance.IsDebug)
		{
			int remainTime = 60;
			m_notification.setNotification(m_testId, remainTime, "test notification");
		}
	}
    
    void setNotifications()
    {
        setAttendanceNotification();
        setHookChargeNotification();
        setWaterTankNotification();
        setRankingRewardNotification();
		setTestNotification();
    }
    
    /// <summary>
    /// 설정된 Notification 모두 삭제
    /// </summary>
    void cancelNotifications()
    {
		if (m_notification == null)
			return;

		m_notification.cancelNotifications();
    }
}
