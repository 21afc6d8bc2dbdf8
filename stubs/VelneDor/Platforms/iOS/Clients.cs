// Stand-in for the VelneDor ad SDK (VelneDor.Platforms.iOS): the iOS classes src does not hold. The classes
// Externs imports with `using static` carry only their native callback delegates; the small readers wrap native
// records through Externs; Utils turns Api settings into native objects.
using System;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class BannerClient
    {
        internal delegate void TXADBannerAdDidReceiveAdCallback(IntPtr bannerClient);
        internal delegate void TXADBannerAdDidFailToReceiveAdWithErrorCallback(IntPtr bannerClient, int errorCode, string errorMessage);
        internal delegate void TXADBannerAdWillPresentScreenCallback(IntPtr bannerClient);
        internal delegate void TXADBannerAdDidDismissScreenCallback(IntPtr bannerClient);
        internal delegate void TXADBannerAdWillLeaveApplicationCallback(IntPtr bannerClient);
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr bannerClient, IntPtr lineItem);
    }

    /// <summary>
    /// Tracker callbacks get the tracker client handle and a tracker info (TrackAd*) or ad unit info
    /// (TrackAdUnit*) pointer.
    /// </summary>
    public class DorneZoTrackerClient
    {
        internal delegate void TXADTrackAdRequestCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdLoadedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdFailedToLoadCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdCallShowCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdShownCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdClickedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdSkippedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdClosedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackVideoStartedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackVideoCompletedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackRewardedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackRewardFailedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdUnitRequestCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitLoadedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitFailedToLoadCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitCallShowCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitShownCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitClickedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitSkippedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitClosedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitVideoStartedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitVideoCompletedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitRewardedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitRewardFailedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
    }

    public class DorneZoClient
    {
        internal delegate bool TXADLineItemFilterCallback(IntPtr lineItem);
    }

    public class ATTrackingManagerClient
    {
        internal delegate void TXADATTrackingAuthorizationCallback(int status);
    }

    public class AdErrorClient : IAdErrorClient
    {
        private readonly int mCode;
        private readonly string mMessage;

        public AdErrorClient(int errorCode, string errorMessage)
        {
            mCode = errorCode;
            mMessage = errorMessage;
        }

        public int GetCode() { return mCode; }
        public string GetMessage() { return mMessage; }
    }

    /// <summary>
    /// Reads a native ad unit through its pointer on each call; the pointer is not owned.
    /// </summary>
    public class AdUnitClient : IAdUnitClient
    {
        private IntPtr mAdUnit;

        public AdUnitClient(IntPtr adUnit)
        {
            mAdUnit = adUnit;
        }

        public LoadMode GetLoadMode()
        {
            return new LoadMode(new LoadModeClient(Externs.TXADGetAdUnitLoadMode(mAdUnit)));
        }

        public Segment GetSegment()
        {
            return new Segment(new SegmentClient(Externs.TXADGetAdUnitSegment(mAdUnit)));
        }
    }

    /// <summary>
    /// The native stand-in has no auto-load settings to read.
    /// </summary>
    public class AutoLoadConfigClient
    {
        public AutoLoadConfigClient(IntPtr autoLoadConfig)
        {
        }
    }

    /// <summary>
    /// Builds the native objects that the ad setters take: the native stand-in takes no network settings or
    /// templates, so each is the null object.
    /// </summary>
    public static class Utils
    {
        public static IntPtr ToNetworkConfigs(NetworkConfigs networkConfigs)
        {
            return IntPtr.Zero;
        }

        public static IntPtr ToUnityNativeAdLayout(NativeAdLayout layout)
        {
            return IntPtr.Zero;
        }
    }
}
