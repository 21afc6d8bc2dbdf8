// Stand-in for the VelneDor ad SDK (VelneDor.Api): the plain value types the iOS clients build and hand out.
// Enum values are the numbers the native stand-in (stubs/txad/txad.c) uses.
using System;
using System.Collections.Generic;
using VelneDor.Common;

namespace VelneDor.Api
{
    public enum AdType
    {
        Unknown = 0,
        Banner = 1,
        Interstitial = 2,
        RewardedVideo = 3,
        MixView = 4,
        MixFullScreen = 5,
        Splash = 6,
        Native = 7
    }

    public enum Network
    {
        Unknown = 0,
        Mock = 1
    }

    public enum BannerAdSize
    {
        Size320x50 = 0,
        Size320x100 = 1,
        Size300x250 = 2,
        SmartBanner = 3
    }

    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }

    public enum SplashOrientation
    {
        Portrait = 0,
        Landscape = 1
    }

    /// <summary>
    /// Decides, while an ad loads, whether an offered line item may be used.
    /// </summary>
    public abstract class LineItemFilter
    {
        public abstract bool Accept(LineItem lineItem);
    }

    /// <summary>
    /// Per-request network settings; the native stand-in takes an empty set.
    /// </summary>
    public class NetworkConfigs
    {
    }

    /// <summary>
    /// A native template name and the parts of the ad that react to taps.
    /// </summary>
    public class NativeAdLayout
    {
        public enum InteractiveArea { Title, SubTitle, Body, Advertiser, CallToAction, Icon, MediaView, AdChoices, RatingView, RatingLabel, Price, Store, RootView }

        public string Layout { get; }
        public List<InteractiveArea> InteractiveAreas { get; } = new List<InteractiveArea>();

        public NativeAdLayout(string layout)
        {
            Layout = layout;
        }
    }

    public class AdError
    {
        private readonly IAdErrorClient mClient;

        public AdError(IAdErrorClient client)
        {
            mClient = client;
        }

        public int GetCode()
        {
            return mClient.GetCode();
        }

        public string GetMessage()
        {
            return mClient.GetMessage();
        }

        public override string ToString()
        {
            return GetCode() + ": " + GetMessage();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdError AdError { get; set; }
    }

    public class RewardedEventArgs : EventArgs
    {
        public RewardItem RewardItem { get; set; }
    }

    public class RewardItem
    {
        private readonly IRewardItemClient mClient;

        public RewardItem(IRewardItemClient client)
        {
            mClient = client;
        }

        public string GetRewardType()
        {
            return mClient.GetRewardType();
        }

        public int GetAmount()
        {
            return mClient.GetAmount();
        }
    }

    public class LineItem
    {
        private readonly ILineItemClient mClient;

        public LineItem(ILineItemClient client)
        {
            mClient = client;
        }

        public string GetMediationVersion() { return mClient.GetMediationVersion(); }
        public string GetName() { return mClient.GetName(); }
        public AdType GetAdType() { return mClient.GetAdType(); }
        public Network GetNetwork() { return mClient.GetNetwork(); }
        public int GetPriority() { return mClient.GetPriority(); }
        public float GetEcpm() { return mClient.GetEcpm(); }
        public int GetRequestTimeOut() { return mClient.GetRequestTimeOut(); }
        public bool IsHeaderBidding() { return mClient.IsHeaderBidding(); }
        public int GetHeaderBiddingTimeOut() { return mClient.GetHeaderBiddingTimeOut(); }
        public Dictionary<string, string> GetServerExtras() { return mClient.GetServerExtras(); }
        public string GetNetworkAdUnitId() { return mClient.GetNetworkAdUnitId(); }
        public AdUnit GetAdUnit() { return mClient.GetAdUnit(); }
    }

    public class AdUnit
    {
        private readonly IAdUnitClient mClient;

        public AdUnit(IAdUnitClient client)
        {
            mClient = client;
        }

        public string GetName() { return mClient.GetName(); }
        public string GetId() { return mClient.GetId(); }
        public AdType GetAdType() { return mClient.GetAdType(); }
        public LoadMode GetLoadMode() { return mClient.GetLoadMode(); }
        public BannerAdSize GetBannerAdSize() { return mClient.GetBannerAdSize(); }
        public int GetBannerRefreshInterval() { return mClient.GetBannerRefreshInterval(); }
        public RewardItem GetRewardItem() { return mClient.GetRewardItem(); }
        public Segment GetSegment() { return mClient.GetSegment(); }
        public List<LineItem> GetLineItems() { return mClient.GetLineItems(); }
    }

    public class LoadMode
    {
        public enum Mode { Serial, Parallel, Shuffle, AutoLoad }

        private readonly ILoadModeClient mClient;

        public LoadMode(ILoadModeClient client)
        {
            mClient = client;
        }

        public Mode GetMode() { return mClient.GetMode(); }
        public int GetParallelCount() { return mClient.GetParallelCount(); }
        public bool IsUseWaterfallCacheFirst() { return mClient.IsUseWaterfallCacheFirst(); }
        public AutoLoadConfig GetAutoLoadConfig() { return mClient.GetAutoLoadConfig(); }
    }

    public class AutoLoadConfig
    {
        private readonly IAutoLoadConfigClient mClient;

        public AutoLoadConfig(IAutoLoadConfigClient client)
        {
            mClient = client;
        }

        public int GetCacheCount() { return mClient.GetCacheCount(); }
        public int GetParallelCount() { return mClient.GetParallelCount(); }
        public int GetMinErrorTime() { return mClient.GetMinErrorTime(); }
        public int GetMaxErrorTime() { return mClient.GetMaxErrorTime(); }
        public int GetMinFreezeTime() { return mClient.GetMinFreezeTime(); }
        public int GetMaxFreezeTime() { return mClient.GetMaxFreezeTime(); }
        public float GetDelayFactor() { return mClient.GetDelayFactor(); }
    }

    public class Segment
    {
        private readonly ISegmentClient mClient;

        public Segment(ISegmentClient client)
        {
            mClient = client;
        }

        public string GetId() { return mClient.GetId(); }
        public int GetPriority() { return mClient.GetPriority(); }
        public string GetChannel() { return mClient.GetChannel(); }
        public string GetCondition() { return mClient.GetCondition(); }
    }
}
