/*
 * An AdCom subclass that reports AppLovin as its network; the zone ids start out null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// App lovin client.
/// </summary>

public class AppLovinClient : AdCom
{
    string m_interstitialZoneId = null;
    string m_rewardZoneId = null;

    public AppLovinClient() : base()
    {

    }

    public override AdCom.eAdCom adCom { get { return eAdCom.AppLovin; } }
}
