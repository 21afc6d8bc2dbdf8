// Stand-in for the VelneDor ad SDK (VelneDor.Platforms.iOS): the iOS classes the first commit lacks. The classes
// Externs imports with `using static` carry only their native callback delegates; the small readers wrap native
// records through Externs; Utils turns Api settings into native objects.
using System;
using System.Collections.Generic;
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
    /// (TrackAdUnit*) pointer, read with the TXADGetTrackerInfo* / TXADGetAdUnitInfo* accessors.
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
        /// <summary>
        /// The global filter: native code asks it about every line item of every ad.
        /// </summary>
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

        public int GetCode()
        {
            return mCode;
        }

        public string GetMessage()
        {
            return mMessage;
        }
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

        public string GetName()
        {
            return Externs.TXADGetAdUnitName(mAdUnit);
        }

        public string GetId()
        {
            return Externs.TXADGetAdUnitId(mAdUnit);
        }

        public AdType GetAdType()
        {
            return (AdType)Externs.TXADGetAdUnitAdType(mAdUnit);
        }

        public LoadMode GetLoadMode()
        {
            return new LoadMode(new LoadModeClient(Externs.TXADGetAdUnitLoadMode(mAdUnit)));
        }

        public BannerAdSize GetBannerAdSize()
        {
            return (BannerAdSize)Externs.TXADGetAdUnitBannerAdSize(mAdUnit);
        }

        public int GetBannerRefreshInterval()
        {
            return Externs.TXADGetAdUnitBannerRefreshInterval(mAdUnit);
        }

        public RewardItem GetRewardItem()
        {
            return new RewardItem(new RewardItemClient(Externs.TXADGetAdUnitRewardItem(mAdUnit)));
        }

        public Segment GetSegment()
        {
            return new Segment(new SegmentClient(Externs.TXADGetAdUnitSegment(mAdUnit)));
        }

        public List<LineItem> GetLineItems()
        {
            var lineItems = new List<LineItem>();
            IntPtr array = Externs.TXADGetAdUnitLineItemArray(mAdUnit);
            int count = Externs.TXADGetAdUnitLineItemArrayCount(array);
            for (int i = 0; i < count; i++)
            {
                lineItems.Add(new LineItem(new LineItemClient(Externs.TXADGetAdUnitLineItem(array, i))));
            }
            return lineItems;
        }
    }

    public class AutoLoadConfigClient : IAutoLoadConfigClient
    {
        private IntPtr mAutoLoadConfig;

        public AutoLoadConfigClient(IntPtr autoLoadConfig)
        {
            mAutoLoadConfig = autoLoadConfig;
        }

        public int GetCacheCount()
        {
            return Externs.TXADGetAutoLoadConfigCacheCount(mAutoLoadConfig);
        }

        public int GetParallelCount()
        {
            return Externs.TXADGetAutoLoadConfigParallelCount(mAutoLoadConfig);
        }

        public int GetMinErrorTime()
        {
            return Externs.TXADGetAutoLoadConfigMinErrorTime(mAutoLoadConfig);
        }

        public int GetMaxErrorTime()
        {
            return Externs.TXADGetAutoLoadConfigMaxErrorTime(mAutoLoadConfig);
        }

        public int GetMinFreezeTime()
        {
            return Externs.TXADGetAutoLoadConfigMinFreezeTime(mAutoLoadConfig);
        }

        public int GetMaxFreezeTime()
        {
            return Externs.TXADGetAutoLoadConfigMaxFreezeTime(mAutoLoadConfig);
        }

        public float GetDelayFactor()
        {
            return Externs.TXADGetAutoLoadConfigDelayFactor(mAutoLoadConfig);
        }
    }

    /// <summary>
    /// Builds the native objects that the ad setters take; each call makes a new native object.
    /// </summary>
    public static class Utils
    {
        public static IntPtr ToNetworkConfigs(NetworkConfigs networkConfigs)
        {
            if (networkConfigs == null) return IntPtr.Zero;
            return Externs.TXADCreateNetworkConfigs();
        }

        public static IntPtr ToUnityNativeAdLayout(NativeAdLayout layout)
        {
            if (layout == null) return IntPtr.Zero;
            IntPtr layoutPtr = Externs.TXADCreateNativeAdLayout(layout.Layout);
            foreach (var area in layout.InteractiveAreas)
            {
                switch (area)
                {
                    case NativeAdLayout.InteractiveArea.Title: Externs.TXADAddInteractiveAreaTitle(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.SubTitle: Externs.TXADAddInteractiveAreaSubTitle(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.Body: Externs.TXADAddInteractiveAreaBody(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.Advertiser: Externs.TXADAddInteractiveAreaAdvertiser(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.CallToAction: Externs.TXADAddInteractiveAreaCallToAction(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.Icon: Externs.TXADAddInteractiveAreaIcon(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.MediaView: Externs.TXADAddInteractiveAreaMediaView(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.AdChoices: Externs.TXADAddInteractiveAreaAdChoices(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.RatingView: Externs.TXADAddInteractiveAreaRatingView(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.RatingLabel: Externs.TXADAddInteractiveAreaRatingLabel(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.Price: Externs.TXADAddInteractiveAreaPrice(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.Store: Externs.TXADAddInteractiveAreaStore(layoutPtr); break;
                    case NativeAdLayout.InteractiveArea.RootView: Externs.TXADAddInteractiveAreaRootView(layoutPtr); break;
                }
            }
            return layoutPtr;
        }
    }
}
