/*
 * Reports itself as the AdColony network and, on initialize, copies the fixed app and zone ids
 * into its fields; loadBanner is ignored.
 */
using UnityEngine;

public class AdColonyClient : AdCom
{
	private const string m_androidAppId = "YOUR_ADCOLONY_APP_ID";
	private const string m_androidZoneId = "YOUR_ADCOLONY_ZONE_ID";

	private bool IsAdAvailable;
	private string m_appId = string.Empty;
	private string m_zoneId = string.Empty;


	public override eAdCom adCom
	{
		get { return eAdCom.AdColony; }
	}

	public override void initialize(bool loadBanner)
	{
		m_appId = m_androidAppId;
		m_zoneId = m_androidZoneId;
	}
}
