// Stand-in for the VelneDor ad SDK (VelneDor.Api): the plain value types the iOS clients build and hand out.
// Enum values are the numbers the native stand-in (stubs/txad/txad.c) uses.
using System;
using System.Collections.Generic;
using VelneDor.Common;
using VelneDor.Platforms.iOS;

namespace VelneDor.Api
{
    public enum AdType { Unknown, Banner, Interstitial, RewardedVideo, MixView, MixFullScreen }

    public enum Network { Unknown, Mock }

    public enum BannerAdSize { Size320x50, Size320x100, Size300x250, SmartBanner }

    public enum AdPosition { Top, Bottom }

    public enum SplashOrientation { Portrait, Landscape }

    /// <summary>
    /// Decides, while an ad loads, whether an offered line item may be used.
    /// </summary>
    public abstract class LineItemFilter
    {
        public abstract bool Accept(LineItem lineItem);
    }

    /// <summary>
    /// Per-request network settings and a native template: the native stand-in takes none (see Utils).
    /// </summary>
    public class NetworkConfigs
    {
    }

    public class NativeAdLayout
    {
    }

    public class AdError
    {
        private readonly IAdErrorClient mClient;

        public AdError(IAdErrorClient client)
        {
            mClient = client;
        }

        public int GetCode() { return mClient.GetCode(); }
        public string GetMessage() { return mClient.GetMessage(); }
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

        public string GetRewardType() { return mClient.GetRewardType(); }
        public int GetAmount() { return mClient.GetAmount(); }
    }

    public class LineItem
    {
        private readonly ILineItemClient mClient;

        public LineItem(ILineItemClient client)
        {
            mClient = client;
        }

        public string GetName() { return mClient.GetName(); }
        public AdType GetAdType() { return mClient.GetAdType(); }
        public Dictionary<string, string> GetServerExtras() { return mClient.GetServerExtras(); }
        public AdUnit GetAdUnit() { return mClient.GetAdUnit(); }
    }

    public class AdUnit
    {
        private readonly IAdUnitClient mClient;

        public AdUnit(IAdUnitClient client)
        {
            mClient = client;
        }

        public LoadMode GetLoadMode() { return mClient.GetLoadMode(); }
        public Segment GetSegment() { return mClient.GetSegment(); }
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
    }

    public class AutoLoadConfig
    {
        public AutoLoadConfig(AutoLoadConfigClient client)
        {
        }
    }

    public class Segment
    {
        private readonly ISegmentClient mClient;

        public Segment(ISegmentClient client)
        {
            mClient = client;
        }

        public string GetId() { return mClient.GetId(); }
        public string GetChannel() { return mClient.GetChannel(); }
    }
}
