// Stands in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no ad is shown; a rewarded video loads and reports it was watched; banners and interstitials never load. Events arrive on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            readonly AdRequest m_request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                m_request.TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() => m_request;
        }
    }

    public class AdSize
    {
        public const int FullWidth = -1;

        public AdSize(int width, int height) { }
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool m_loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId) => MobileAdsEventExecutor.Post(() =>
        {
            m_loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => m_loaded;

        public void Show()
        {
            if (!m_loaded) return;
            m_loaded = false;
            MobileAdsEventExecutor.Post(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request) { }
        public void Show() { }
        public void Hide() { }
        public void Destroy() { }
        public void SetPosition(AdPosition position) { }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request) { }
        public bool IsLoaded() => false;
        public void Show() { }
        public void Destroy() { }
    }
}

namespace GoogleMobileAds.Common
{
    /// <summary>Runs the plug-in's callbacks on the game's frame loop, one frame after they were raised.</summary>
    internal class MobileAdsEventExecutor : MonoBehaviour
    {
        static MobileAdsEventExecutor s_instance;
        readonly Queue<Action> m_pending = new Queue<Action>();

        internal static void Post(Action action)
        {
            if (s_instance == null)
            {
                var go = new GameObject("MobileAdsMainThreadExecuter");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<MobileAdsEventExecutor>();
            }
            s_instance.m_pending.Enqueue(action);
        }

        void Update()
        {
            for (int n = m_pending.Count; n > 0; n--) m_pending.Dequeue()();
        }
    }
}
