// Stand-in for the VelneDor ad SDK (VelneDor.Common): the platform client interfaces that the Api classes call
// through; the iOS clients in src/VelneDor/Platforms/iOS implement them.
using System;
using System.Collections.Generic;
using VelneDor.Api;

namespace VelneDor.Common
{
    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdShown;
        event EventHandler<EventArgs> OnAdClicked;
        event EventHandler<EventArgs> OnAdClosed;

        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        void Show();
        void Show(string sceneId);
        void Destroy();
        void Dispose();
    }

    public interface IRewardedVideoClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdShown;
        event EventHandler<EventArgs> OnAdClicked;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnVideoStarted;
        event EventHandler<EventArgs> OnVideoCompleted;
        event EventHandler<RewardedEventArgs> OnRewarded;
        event EventHandler<EventArgs> OnRewardFailed;

        void SetMuted(bool muted);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        RewardItem GetRewardItem();
        void Show();
        void Show(string sceneId);
        void Destroy();
        void Dispose();
    }

    public interface IMixViewClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdShown;
        event EventHandler<EventArgs> OnAdClicked;
        event EventHandler<EventArgs> OnAdClosed;

        void SetPosition(AdPosition position);
        void SetPosition(int x, int y);
        void SetPositionRelative(AdPosition position, int offsetX, int offsetY);
        void SetBannerAdSize(BannerAdSize adSize);
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetNativeAdLayout(NativeAdLayout layout);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void SetWidth(int widthPx);
        void SetHeight(int heightPx);
        void SetAndroidWidth(float widthDp);
        void SetAndroidHeight(float heightDp);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        void Show();
        void Show(string sceneId);
        void Hide();
        void Destroy();
        void Dispose();
    }

    public interface IMixFullScreenClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdShown;
        event EventHandler<EventArgs> OnAdClicked;
        event EventHandler<EventArgs> OnAdClosed;

        void SetBannerAdSize(BannerAdSize adSize);
        void SetNativeAdLayout(NativeAdLayout layout);
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void SetBackPressEnable(bool enable);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        void Show();
        void Show(string sceneId);
        void Destroy();
        void Dispose();
    }

    public interface ISplashClient
    {
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetBottomView(string bottomView);
        void SetBottomText(string title, string desc);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void Show(SplashOrientation orientation);
        void Show(string sceneId, SplashOrientation orientation);
        void Destroy();
        void Dispose();
    }

    public interface ILineItemClient
    {
        string GetMediationVersion();
        string GetName();
        AdType GetAdType();
        Network GetNetwork();
        int GetPriority();
        float GetEcpm();
        int GetRequestTimeOut();
        bool IsHeaderBidding();
        int GetHeaderBiddingTimeOut();
        Dictionary<string, string> GetServerExtras();
        string GetNetworkAdUnitId();
        AdUnit GetAdUnit();
    }

    public interface IAdUnitClient
    {
        string GetName();
        string GetId();
        AdType GetAdType();
        LoadMode GetLoadMode();
        BannerAdSize GetBannerAdSize();
        int GetBannerRefreshInterval();
        RewardItem GetRewardItem();
        Segment GetSegment();
        List<LineItem> GetLineItems();
    }

    public interface ILoadModeClient
    {
        LoadMode.Mode GetMode();
        int GetParallelCount();
        bool IsUseWaterfallCacheFirst();
        AutoLoadConfig GetAutoLoadConfig();
    }

    public interface IAutoLoadConfigClient
    {
        int GetCacheCount();
        int GetParallelCount();
        int GetMinErrorTime();
        int GetMaxErrorTime();
        int GetMinFreezeTime();
        int GetMaxFreezeTime();
        float GetDelayFactor();
    }

    public interface ISegmentClient
    {
        string GetId();
        int GetPriority();
        string GetChannel();
        string GetCondition();
    }

    public interface IScreenUtilClient
    {
        bool IsPortrait();
        bool IsTablet();
    }

    public interface IRewardItemClient
    {
        string GetRewardType();
        int GetAmount();
    }

    public interface IAdErrorClient
    {
        int GetCode();
        string GetMessage();
    }
}
