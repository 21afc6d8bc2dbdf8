// Stand-in for the VelneDor ad SDK (VelneDor.Common): the platform client interfaces that the Api classes call
// through; the iOS clients in src/VelneDor/Platforms/iOS implement them. Each holds what the Api classes use.
using System;
using System.Collections.Generic;
using VelneDor.Api;

namespace VelneDor.Common
{
    /// <summary>
    /// What every full ad client offers the Api classes.
    /// </summary>
    public interface IAdClient : IDisposable
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdClosed;
        void LoadAd();
        bool IsReady();
        void Show();
    }

    public interface IRewardedVideoClient : IAdClient
    {
        event EventHandler<RewardedEventArgs> OnRewarded;
    }

    public interface IInterstitialClient : IAdClient
    {
    }

    public interface IMixViewClient : IAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        void SetPosition(AdPosition position);
        void Hide();
    }

    public interface IMixFullScreenClient
    {
    }

    public interface ISplashClient
    {
    }

    public interface ILineItemClient
    {
        string GetName();
        AdType GetAdType();
        Dictionary<string, string> GetServerExtras();
        AdUnit GetAdUnit();
    }

    public interface IAdUnitClient
    {
        LoadMode GetLoadMode();
        Segment GetSegment();
    }

    public interface ILoadModeClient
    {
        LoadMode.Mode GetMode();
        int GetParallelCount();
    }

    public interface ISegmentClient
    {
        string GetId();
        string GetChannel();
    }

    public interface IScreenUtilClient
    {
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
