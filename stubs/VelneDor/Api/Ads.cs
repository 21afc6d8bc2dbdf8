// Stand-in for the VelneDor ad SDK (VelneDor.Api): the public ad classes a game uses. Each creates the iOS
// client of src/VelneDor/Platforms/iOS (the only platform here) and passes its events on with itself as sender.
using System;
using VelneDor.Common;
using VelneDor.Platforms.iOS;

namespace VelneDor.Api
{
    public static class DorneZo
    {
        public static void Init(string appId)
        {
            Externs.TXADInit(appId);
        }
    }

    public class RewardedVideoAd
    {
        private IRewardedVideoClient mClient;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnVideoStarted;
        public event EventHandler<EventArgs> OnVideoCompleted;
        public event EventHandler<RewardedEventArgs> OnRewarded;
        public event EventHandler<EventArgs> OnRewardFailed;

        public RewardedVideoAd(string adUnitId)
        {
            mClient = new RewardedVideoClient(adUnitId);
            mClient.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdShown += (sender, args) => OnAdShown?.Invoke(this, args);
            mClient.OnAdClicked += (sender, args) => OnAdClicked?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
            mClient.OnVideoStarted += (sender, args) => OnVideoStarted?.Invoke(this, args);
            mClient.OnVideoCompleted += (sender, args) => OnVideoCompleted?.Invoke(this, args);
            mClient.OnRewarded += (sender, args) => OnRewarded?.Invoke(this, args);
            mClient.OnRewardFailed += (sender, args) => OnRewardFailed?.Invoke(this, args);
        }

        public void SetMuted(bool muted) { mClient?.SetMuted(muted); }
        public void SetNetworkConfigs(NetworkConfigs networkConfigs) { mClient?.SetNetworkConfigs(networkConfigs); }
        public void SetLineItemFilter(LineItemFilter filter) { mClient?.SetLineItemFilter(filter); }
        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public LineItem GetReadyLineItem() { return mClient?.GetReadyLineItem(); }
        public RewardItem GetRewardItem() { return mClient?.GetRewardItem(); }
        public void Show() { mClient?.Show(); }
        public void Show(string sceneId) { mClient?.Show(sceneId); }

        /// <summary>
        /// Frees the native ad and the client; the ad does nothing afterwards.
        /// </summary>
        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }

    public class InterstitialAd
    {
        private IInterstitialClient mClient;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            mClient = new InterstitialClient(adUnitId);
            mClient.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdShown += (sender, args) => OnAdShown?.Invoke(this, args);
            mClient.OnAdClicked += (sender, args) => OnAdClicked?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
        }

        public void SetExpressAdSize(float width, float height) { mClient?.SetExpressAdSize(width, height); }
        public void SetMuted(bool muted) { mClient?.SetMuted(muted); }
        public void SetNetworkConfigs(NetworkConfigs networkConfigs) { mClient?.SetNetworkConfigs(networkConfigs); }
        public void SetLineItemFilter(LineItemFilter filter) { mClient?.SetLineItemFilter(filter); }
        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public LineItem GetReadyLineItem() { return mClient?.GetReadyLineItem(); }
        public void Show() { mClient?.Show(); }
        public void Show(string sceneId) { mClient?.Show(sceneId); }

        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }

    /// <summary>
    /// An ad view placed on the screen (banner or native); it stays loaded while shown and hidden.
    /// </summary>
    public class MixViewAd
    {
        private IMixViewClient mClient;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;

        public MixViewAd(string adUnitId)
        {
            mClient = new MixViewClient(adUnitId);
            mClient.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdShown += (sender, args) => OnAdShown?.Invoke(this, args);
            mClient.OnAdClicked += (sender, args) => OnAdClicked?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
        }

        public void SetPosition(AdPosition position) { mClient?.SetPosition(position); }
        public void SetPosition(int x, int y) { mClient?.SetPosition(x, y); }
        public void SetPositionRelative(AdPosition position, int offsetX, int offsetY) { mClient?.SetPositionRelative(position, offsetX, offsetY); }
        public void SetBannerAdSize(BannerAdSize adSize) { mClient?.SetBannerAdSize(adSize); }
        public void SetExpressAdSize(float width, float height) { mClient?.SetExpressAdSize(width, height); }
        public void SetMuted(bool muted) { mClient?.SetMuted(muted); }
        public void SetNativeAdLayout(NativeAdLayout layout) { mClient?.SetNativeAdLayout(layout); }
        public void SetNetworkConfigs(NetworkConfigs networkConfigs) { mClient?.SetNetworkConfigs(networkConfigs); }
        public void SetLineItemFilter(LineItemFilter filter) { mClient?.SetLineItemFilter(filter); }
        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public LineItem GetReadyLineItem() { return mClient?.GetReadyLineItem(); }
        public void Show() { mClient?.Show(); }
        public void Show(string sceneId) { mClient?.Show(sceneId); }
        public void Hide() { mClient?.Hide(); }

        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }

    public class MixFullScreenAd
    {
        private IMixFullScreenClient mClient;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;

        public MixFullScreenAd(string adUnitId)
        {
            mClient = new MixFullScreenClient(adUnitId);
            mClient.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdShown += (sender, args) => OnAdShown?.Invoke(this, args);
            mClient.OnAdClicked += (sender, args) => OnAdClicked?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
        }

        public void SetBannerAdSize(BannerAdSize adSize) { mClient?.SetBannerAdSize(adSize); }
        public void SetNativeAdLayout(NativeAdLayout layout) { mClient?.SetNativeAdLayout(layout); }
        public void SetExpressAdSize(float width, float height) { mClient?.SetExpressAdSize(width, height); }
        public void SetMuted(bool muted) { mClient?.SetMuted(muted); }
        public void SetNetworkConfigs(NetworkConfigs networkConfigs) { mClient?.SetNetworkConfigs(networkConfigs); }
        public void SetLineItemFilter(LineItemFilter filter) { mClient?.SetLineItemFilter(filter); }
        public void SetBackPressEnable(bool enable) { mClient?.SetBackPressEnable(enable); }
        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public LineItem GetReadyLineItem() { return mClient?.GetReadyLineItem(); }
        public void Show() { mClient?.Show(); }
        public void Show(string sceneId) { mClient?.Show(sceneId); }

        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }

    /// <summary>
    /// On iOS the splash client shows nothing (see SplashClient).
    /// </summary>
    public class SplashAd
    {
        private ISplashClient mClient;

        public SplashAd(string adUnitId)
        {
            mClient = new SplashClient(adUnitId);
        }

        public void SetMuted(bool muted) { mClient?.SetMuted(muted); }
        public void SetBottomText(string title, string desc) { mClient?.SetBottomText(title, desc); }
        public void Show(SplashOrientation orientation) { mClient?.Show(orientation); }
        public void Show(string sceneId, SplashOrientation orientation) { mClient?.Show(sceneId, orientation); }

        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }
}
