using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;


/// <summary>
/// Wraps Google Mobile Ads behind AdCom. The interstitial is driven as the "video" ad and the
/// rewarded video as the "reward" ad, and each reports how it ended through the AdCom callback.
/// </summary>
public class AdMobClient : AdCom
{
    const string m_googleAppId = "YOUR_ADMOB_APP_ID";
    const string m_googleBannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
    const string m_googleVideoUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    const string m_googleRewardUnitId = "YOUR_ADMOB_REWARD_UNIT_ID";        

    BannerView m_bannerView;
    InterstitialAd m_video;
    RewardBasedVideoAd m_reward;
    bool m_isShowingVideo = false;


    public AdMobClient() : base()
    {

    }
    public override AdCom.eAdCom adCom { get { return eAdCom.AdMob; } }    

    /// <summary>
    /// Rewarded handlers are attached once to the shared RewardBasedVideoAd instance, so they must
    /// be in place before requestReward. Calling this twice would attach every handler a second
    /// time.
    /// </summary>
    public override void initialize(bool loadBanner)
    {    
        string googleAppId = m_googleAppId;

        MobileAds.Initialize(googleAppId);
                
        this.m_reward = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.m_reward.OnAdLoaded += this.HandleRewardLoaded;
        // Called when an ad request failed to load.
        this.m_reward.OnAdFailedToLoad += this.HandleRewardFailedToLoad;
        // Called when an ad is shown.
        this.m_reward.OnAdOpening += this.HandleRewardOpened;
        // Called when the ad starts to play.
        this.m_reward.OnAdStarted += this.HandleRewardStarted;
        // Called when the user should be rewarded for watching a video.
        this.m_reward.OnAdRewarded += this.HandleRewardRewarded;
        // Called when the ad is closed.
        this.m_reward.OnAdClosed += this.HandleRewardClosed;
        // Called when the ad click caused the user to leave the application.
        this.m_reward.OnAdLeavingApplication += this.HandleRewardLeftApplication;


        // banner
        if (loadBanner)
        {
            this.requestBanner();
        }

        // video
        this.requestVideo();

        // reward
        this.requestReward();
    }

    /// <summary>
    /// The callback is stored through the base class before Show, so the close and failure handlers
    /// can reach it. Returns false without storing anything when no ad is loaded.
    /// </summary>
    protected override bool showReward(Action<eCallBackResult, eAdCom> callback)
    {
        if (isLoadedReward() == true)
        {
            base.showReward(callback);
            this.m_reward.Show();
            return true;
        }

        return false;
    }

    protected override bool showVideo(Action<eCallBackResult, eAdCom> callback)
    {
        if (isLoadedVideo() == true)
        {
            base.showVideo(callback);
            m_isShowingVideo = true;
            this.m_video.Show();
            return true;
        }

        return false;
    }

    public override void showBanner()
    {
        if (this.m_bannerView == null)
        {
            return;
        }

        this.m_bannerView.Show();
    }

    public override void hideBanner()
    {
        if (this.m_bannerView == null)
        {
            return;
        }

        this.m_bannerView.Hide();
    }


    // Returns an ad request with custom ad targeting.
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("TEST_DEVICE_ID_IPHONE")  // Test iPhone 5s
                .AddTestDevice("TEST_DEVICE_ID_GALAXY")  // Test Galaxy note5                
                .Build();
    }

    /// <summary>
    /// Returns null if building the request throws, and that null goes straight to LoadAd.
    /// </summary>
    AdRequest CreateRewardAdRequest()
    {
        Debug.Log("CreateRewardAdeRequest");

        AdRequest adRequest = null;

        try
        {
            adRequest = new AdRequest.Builder()
               .AddTestDevice(AdRequest.TestDeviceSimulator)
               .AddTestDevice("TEST_DEVICE_ID_IPHONE")  // Test iPhone 5s
               .AddTestDevice("TEST_DEVICE_ID_GALAXY")  // Test Galaxy note5                
               .Build();
        }
        catch(System.Exception e)
        {
            CDebug.errorFormat("exception {0}", e.ToString());
        }

        return adRequest;
                
    }

    // banner    
    void requestBanner()
    {
        string googleBannerUnitId = m_googleBannerUnitId;

        // Destroy old banner.
        if (this.m_bannerView != null)
        {
            this.m_bannerView.Destroy();
        }
        
        // The banner is full width and 50 units high at the bottom of the screen. It is hidden
        // right after loading, so it only appears once showBanner is called.
        this.m_bannerView = new BannerView(googleBannerUnitId, new AdSize(AdSize.FullWidth, 50), AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        this.m_bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this.m_bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this.m_bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this.m_bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.m_bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
        
        this.m_bannerView.LoadAd(CreateAdRequest());

        this.m_bannerView.Hide();
    }

    // interstital
    protected override void requestVideo()
    {
        CDebug.log("requestVideo");

        string googleVideoUnitId = m_googleVideoUnitId;

        // Destroy old interstitial.
        if (this.m_video != null)
        {
            this.m_video.Destroy();
        }

         m_video = new InterstitialAd(googleVideoUnitId);

        // Called when an ad request has successfully loaded.
        this.m_video.OnAdLoaded += this.HandleVideoLoaded;
        // Called when an ad request failed to load.
        this.m_video.OnAdFailedToLoad += this.HandleVideoFailedToLoad;
        // Called when an ad is shown.
        this.m_video.OnAdOpening += this.HandleVideoOpened;
        // Called when the ad is closed.
        this.m_video.OnAdClosed += this.HandleVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.m_video.OnAdLeavingApplication += this.HandleVideoLeftApplication;

        // Load the interstitial with the request.
        this.m_video.LoadAd(CreateAdRequest());
    }

    // rewarded
    protected override void requestReward()
    {
        CDebug.log("requestReward");

        string googleRewardUnitId = m_googleRewardUnitId;
                
        // Load the rewarded video ad with the request.
        this.m_reward.LoadAd(CreateRewardAdRequest(), googleRewardUnitId);

        // Clearing the flag here makes every new load start as not rewarded. It is only set again
        // by HandleRewardRewarded.
        m_isRecvedReward = false;
    }
    
    protected override bool isLoadedVideo()
    {
        if (m_video == null)
        {
            return false;
        }

        return this.m_video.IsLoaded();
    }

    protected override bool isLoadedReward()
    {
        if (m_reward == null)
        {
            return false;
        }

        return this.m_reward.IsLoaded();
    }


    #region AdCallbacks
    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }

    public void HandleVideoLoaded(object sender, EventArgs args)
    {
        CDebug.log("HandleVideoLoaded event received");
    }

    /// <summary>
    /// A load failure finishes the pending callback with Fail only while the interstitial is being
    /// shown, so a callback stored by another ad is left alone.
    /// </summary>
    public void HandleVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        CDebug.log("HandleVideoFailedToLoad event received with message: " + args.Message);

        if (m_isShowingVideo == true)
        {
            m_isShowingVideo = false;
            runCallBack(eCallBackResult.Fail, adCom);
            clearCallBack();
        }
    }


    public void HandleVideoOpened(object sender, EventArgs args)
    {
        CDebug.log("HandleVideoOpened event received");
    }

    /// <summary>
    /// The interstitial is single-use: the callback finishes with Done, then a fresh one is loaded
    /// for the next show.
    /// </summary>
    public void HandleVideoClosed(object sender, EventArgs args)
    {
        CDebug.log("HandleVideoClosed event received");

        m_isShowingVideo = false;
        runCallBack(eCallBackResult.Done, adCom);
        clearCallBack();

        requestVideo();
    }

    public void HandleVideoLeftApplication(object sender, EventArgs args)
    {
        CDebug.log("HandleVideoLeftApplication event received");
    }


    public void HandleRewardLoaded(object sender, EventArgs args)
    {
        CDebug.log("HandleRewardLoaded event received");
    }


    // 에러
    public void HandleRewardFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        CDebug.log("HandleRewardFailedToLoad event received with message: " + args.Message);

        runCallBack(eCallBackResult.Fail, adCom);
        clearCallBack();
    }

    public void HandleRewardOpened(object sender, EventArgs args)
    {
        CDebug.log("HandleRewardOpened event received");
    }

    public void HandleRewardStarted(object sender, EventArgs args)
    {
        CDebug.log("HandleRewardStarted event received");
    }

    // 종료
    public void HandleRewardClosed(object sender, EventArgs args)
    {
        CDebug.log("HandleRewardClosed event received");

        eCallBackResult result = m_isRecvedReward == true ? eCallBackResult.Done : eCallBackResult.Stop;
        runCallBack(result, adCom);
        clearCallBack();

        requestReward();
    }

    /// <summary>
    /// This only records that the reward was earned. The reward type and amount are logged but not
    /// used.
    /// </summary>
    public void HandleRewardRewarded(object sender, Reward args)
    {           
        m_isRecvedReward = true;
        
        string type = args.Type;
        double amount = args.Amount;
        CDebug.log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);        
    }

    public void HandleRewardLeftApplication(object sender, EventArgs args)
    {
        CDebug.log("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion

    /// <summary>
    /// When the app resumes, the banner is put back at the bottom.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            if(m_bannerView != null)
                m_bannerView.SetPosition(AdPosition.Bottom);
        }
    }    
}
