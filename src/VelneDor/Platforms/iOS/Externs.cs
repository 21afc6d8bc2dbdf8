/*
 * Declares the P/Invoke entry points that the iOS platform clients use to drive the native ad SDK.
 * Every import is bound to "__Internal", which resolves symbols linked into the app executable
 * itself rather than a separate library. Each ad format (banner, interstitial, rewarded video, mix
 * view, mix full screen) follows the same sequence: create a native ad from a managed client
 * pointer and an ad unit id, register static callbacks, configure, load, query readiness and the
 * ready line item, show, then destroy. The remaining groups read fields from opaque handles
 * returned by other calls. For example, an ad unit leads to its load mode and then its auto-load
 * config, or to its line item array and then one line item. The static usings bring each client's
 * nested callback delegate types into scope for these parameter lists.
 */
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;
using static VelneDor.Platforms.iOS.BannerClient;
using static VelneDor.Platforms.iOS.InterstitialClient;
using static VelneDor.Platforms.iOS.MixFullScreenClient;
using static VelneDor.Platforms.iOS.MixViewClient;
using static VelneDor.Platforms.iOS.RewardedVideoClient;
using static VelneDor.Platforms.iOS.DorneZoTrackerClient;
using static VelneDor.Platforms.iOS.DorneZoClient;
using static VelneDor.Platforms.iOS.ATTrackingManagerClient;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Has no access modifier, so it is internal to this assembly, and it holds no state.
    /// TXADRelease, declared first, is what InterstitialClient calls to release a native ad pointer
    /// before replacing it.
    /// </summary>
    class Externs
    {
        // DorneZo Client
        [DllImport("__Internal")]
        internal static extern void TXADRelease(IntPtr obj);

        /// <summary>
        /// The app id is passed as a managed string, which the default marshaler converts to a
        /// null-terminated native string that lasts only for the call.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADInit(string appId);

        /// <summary>
        /// Takes a single bool for consent. No handle is involved, so it applies SDK-wide.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetGdprConsent(bool consent);
    
        /// <summary>
        /// Toggles SDK logging globally; it takes no ad handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetLogEnable(bool enable);

        /// <summary>
        /// Global test-mode flag, separate from the per-network test flags below.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetTestMode(bool testMode);

        /// <summary>
        /// Takes the test server as a plain string; nothing here checks its format.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetTestServer(string testServer);

        /// <summary>
        /// The global form applies debug mode to every network at once. The next declaration sets
        /// it for a single network.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetGlobalNetworkDebugMode(bool debugMode);

        /// <summary>
        /// Takes the network as a raw int. This is the same representation that
        /// LineItemClient.GetNetwork reads back and casts to the Network enum.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetNetworkDebugMode(int network, bool debugMode);

        /// <summary>
        /// Global counterpart of TXADSetNetworkTestMode, with no network argument.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetGlobalNetworkTestMode(bool testMode);

        /// <summary>
        /// Per-network test mode, with the network passed as a raw int like
        /// TXADSetNetworkDebugMode.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetNetworkTestMode(int network, bool testMode);

        /// <summary>
        /// Controls whether the app pauses when iOS sends it to the background; the value is a
        /// bool.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetiOSAppPauseOnBackground(bool pause);

        /// <summary>
        /// Expects a native configs handle, such as one built with TXADCreateNetworkConfigs and
        /// TXADAddNetworkConfig. InterstitialClient gets its equivalent from
        /// Utils.ToNetworkConfigs.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetGlobalNetworkConfigs(IntPtr networkConfigs);

        /// <summary>
        /// Takes a native segment handle, such as one from TXADCreateSegment.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetSegment(IntPtr segment);

        /// <summary>
        /// The SDK-wide filter uses TXADLineItemFilterCallback, resolved through the static
        /// imports. The per-format setters instead qualify their TXADAdLineItemFilterCallback with
        /// the client class, because several clients declare a nested type of that same name.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetLineItemFilterCallback(TXADLineItemFilterCallback lineItemFilterCallback);

        /// <summary>
        /// Returns a managed string copied from the native result by the default marshaler.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetUid();


        // DorneZo Tracker
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateTracker(IntPtr trackerClient);

        /// <summary>
        /// Takes the handle returned by TXADCreateTracker, which is created from a managed tracker
        /// client pointer. The 24 delegates are positional: twelve ad-level events (request,
        /// loaded, failed to load, call show, shown, clicked, skipped, closed, video started, video
        /// completed, rewarded, reward failed), then the same twelve at ad-unit level. Swapping two
        /// arguments of the same shape would not fail to compile if their delegate types matched.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetTrackerCallbacks(IntPtr tracker,
            TXADTrackAdRequestCallback adRequestCallback,
            TXADTrackAdLoadedCallback adLoadedCallback,
            TXADTrackAdFailedToLoadCallback adFailedToLoadCallback,
            TXADTrackAdCallShowCallback adCallShowCallback,
            TXADTrackAdShownCallback adShownCallback,
            TXADTrackAdClickedCallback adClickedCallback,
            TXADTrackAdSkippedCallback adSkippedCallback,
            TXADTrackAdClosedCallback adClosedCallback,
            TXADTrackVideoStartedCallback videoStartedCallback,
            TXADTrackVideoCompletedCallback videoCompletedCallback,
            TXADTrackRewardedCallback rewardedCallback,
            TXADTrackRewardFailedCallback rewardFailedCallback,
            TXADTrackAdUnitRequestCallback adUnitRequestCallback,
            TXADTrackAdUnitLoadedCallback adUnitLoadedCallback,
            TXADTrackAdUnitFailedToLoadCallback adUnitFailedToLoadCallback,
            TXADTrackAdUnitCallShowCallback adUnitCallShowCallback,
            TXADTrackAdUnitShownCallback adUnitShownCallback,
            TXADTrackAdUnitClickedCallback adUnitClickedCallback,
            TXADTrackAdUnitSkippedCallback adUnitSkippedCallback,
            TXADTrackAdUnitClosedCallback adUnitClosedCallback,
            TXADTrackAdUnitVideoStartedCallback adUnitVideoStartedCallback,
            TXADTrackAdUnitVideoCompletedCallback adUnitVideoCompletedCallback,
            TXADTrackAdUnitRewardedCallback adUnitRewardedCallback,
            TXADTrackAdUnitRewardFailedCallback adUnitRewardFailedCallback);

        /// <summary>
        /// A tracker info handle yields a line item handle and, through the next call, an ad
        /// content info handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetTrackerInfoLineItem(IntPtr trackerInfo);

        /// <summary>
        /// The ad content info handle returned here is read with the TXADGetAdContentInfo getters
        /// further down.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetTrackerInfoAdContentInfo(IntPtr trackerInfo);

        /// <summary>
        /// An ad unit info handle exposes an ad unit handle (read with the AdUnit getters) and its
        /// own ad content info handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitInfoAdUnit(IntPtr adUnitInfo);

        /// <summary>
        /// This gives the second path into ad content info; the TXADGetAdContentInfo getters below
        /// accept handles from either source.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitInfoAdContentInfo(IntPtr adUnitInfo);

        /// <summary>
        /// Ad content info links back to its line item, which is read with the LineItem getters.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdContentInfoLineItem(IntPtr adContentInfo);

        /// <summary>
        /// The text fields from here through call to action are each returned as a managed string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoTitle(IntPtr adContentInfo);

        /// <summary>
        /// Subtitle text, read the same way as the title.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoSubTitle(IntPtr adContentInfo);

        /// <summary>
        /// Body text of the ad content, returned as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoBody(IntPtr adContentInfo);

        /// <summary>
        /// Advertiser name, returned as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoAdvertiser(IntPtr adContentInfo);

        /// <summary>
        /// Call-to-action text, returned as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoCallToAction(IntPtr adContentInfo);

        /// <summary>
        /// Returned as an int, not a bool.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdContentInfoIsApp(IntPtr adContentInfo);

        /// <summary>
        /// Content type, render type and ad mode are all returned as raw ints. No mapping to enums
        /// is declared here.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdContentInfoContentType(IntPtr adContentInfo);

        /// <summary>
        /// Render type as a raw int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdContentInfoRenderType(IntPtr adContentInfo);

        /// <summary>
        /// Ad mode as a raw int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdContentInfoAdMode(IntPtr adContentInfo);

        /// <summary>
        /// The URL fields from here through the video URL come back as plain strings, unparsed.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoIconUrl(IntPtr adContentInfo);

        /// <summary>
        /// Image URL string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoImageUrl(IntPtr adContentInfo);

        /// <summary>
        /// Click URL string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoClickUrl(IntPtr adContentInfo);

        /// <summary>
        /// Video URL string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoVideoUrl(IntPtr adContentInfo);

        /// <summary>
        /// Video duration is an int; its unit is not stated here.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdContentInfoVideoDuration(IntPtr adContentInfo);

        /// <summary>
        /// Rating is returned as a string rather than a number.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoRating(IntPtr adContentInfo);

        /// <summary>
        /// Store text as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoStore(IntPtr adContentInfo);

        /// <summary>
        /// Price is returned as a string, not a numeric type.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdContentInfoPrice(IntPtr adContentInfo);

        
        // Banner
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateBannerAd(IntPtr bannerClient, string adUnitId);

        /// <summary>
        /// The callbacks follow TXADCreateBannerAd, which takes a managed banner client pointer and
        /// an ad unit id. The five delegates are: received, failed with error, will present, did
        /// dismiss, will leave application.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdCallbacks(IntPtr bannerAd,
            TXADBannerAdDidReceiveAdCallback adReceivedCallback,
            TXADBannerAdDidFailToReceiveAdWithErrorCallback adFailedCallback,
            TXADBannerAdWillPresentScreenCallback willPresentCallback,
            TXADBannerAdDidDismissScreenCallback didDismissCallback,
            TXADBannerAdWillLeaveApplicationCallback willLeaveCallback);

        /// <summary>
        /// The ad size is a raw int size code. The express size setter below takes explicit float
        /// dimensions instead.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdSize(IntPtr bannerAd, int adSize);

        /// <summary>
        /// Width and height are passed as floats.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdExpressAdSize(IntPtr bannerAd, float width, float height);

        /// <summary>
        /// Takes the banner handle and a bool.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdMuted(IntPtr bannerAd, bool muted);

        /// <summary>
        /// The configs argument is a native handle, not a managed object.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdNetworkConfigs(IntPtr bannerAd, IntPtr networkConfigs);

        /// <summary>
        /// Uses BannerClient's own TXADAdLineItemFilterCallback type, named with its class to avoid
        /// clashing with the other clients' types.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerLineItemFilterCallback(IntPtr bannerAd, BannerClient.TXADAdLineItemFilterCallback lineItemFilterCallback);

        /// <summary>
        /// Starts a load. Its outcome arrives through the callbacks set by
        /// TXADSetBannerAdCallbacks, not through a return value.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADLoadBannerAd(IntPtr bannerAd);

        /// <summary>
        /// Returns a bool readiness flag for this banner handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADIsBannerAdReady(IntPtr bannerAd);

        /// <summary>
        /// Returns a native line item handle, which the platform clients wrap in a LineItemClient.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetBannerAdReadyLineItem(IntPtr bannerAd);

        /// <summary>
        /// Show takes only the handle. Placement comes from the position setters below.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowBanner(IntPtr bannerAd);

        /// <summary>
        /// Hides the banner, keeping the handle for a later show.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADHideBannerAd(IntPtr bannerAd);

        /// <summary>
        /// The position form takes a single raw int; the next form takes separate x and y ints.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdPosition(IntPtr bannerAd, int position);

        /// <summary>
        /// Explicit x and y as ints.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetBannerAdPositionWithPos(IntPtr bannerAd, int x, int y);

        /// <summary>
        /// Ends the group. Destroy has its own call, separate from TXADRelease, which releases a
        /// held pointer.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADDestroyBannerView(IntPtr bannerAd);


        // Interstitial
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateInterstitialAd(IntPtr interstitialClient, string adUnitId);

        /// <summary>
        /// Seven delegates in this exact order: received, failed, will present, will leave
        /// application, video start, video complete, did dismiss. InterstitialClient's constructor
        /// passes its static handlers in the same order.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetInterstitialAdCallbacks(IntPtr interstitialAd,
            TXADInterstitialDidReceiveAdCallback adReceivedCallback,
            TXADInterstitialDidFailToReceiveAdWithErrorCallback adFailedCallback,
            TXADInterstitialWillPresentScreenCallback willPresentCallback,
            TXADInterstitialWillLeaveApplicationCallback willLeaveCallback,
            TXADInterstitialVideoStartCallback videoStartCallback,
            TXADInterstitialVideoCompleteCallback videoCompleteCallback,
            TXADInterstitialDidDismissScreenCallback didDismissCallback);

        /// <summary>
        /// Express size, as two floats.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetInterstitialAdExpressAdSize(IntPtr interstitialAd, float width, float height);

        /// <summary>
        /// Mute flag for the interstitial handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetInterstitialAdMuted(IntPtr interstitialAd, bool muted);

        /// <summary>
        /// Takes the native configs handle produced by Utils.ToNetworkConfigs in
        /// InterstitialClient.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetInterstitialAdNetworkConfigs(IntPtr interstitialAd, IntPtr networkConfigs);

        /// <summary>
        /// Uses InterstitialClient's nested filter delegate, which takes the client pointer and a
        /// line item handle and returns accept or reject.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetInterstitialLineItemFilterCallback(IntPtr interstitialAd, InterstitialClient.TXADAdLineItemFilterCallback lineItemFilterCallback);

        /// <summary>
        /// Load is asynchronous from the managed side; results come back through the registered
        /// callbacks.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADLoadInterstitialAd(IntPtr interstitialAd);

        /// <summary>
        /// InterstitialClient.IsReady returns this value directly.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADIsInterstitialAdReady(IntPtr interstitialAd);

        /// <summary>
        /// The returned handle is wrapped in a LineItemClient by GetReadyLineItem.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetInterstitialAdReadyLineItem(IntPtr interstitialAd);

        /// <summary>
        /// Plain show; the next call adds a scene id string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowInterstitialAd(IntPtr interstitialAd);

        /// <summary>
        /// Called by InterstitialClient.Show(String).
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowInterstitialAdWithSceneId(IntPtr interstitialAd, string sceneId);

        /// <summary>
        /// InterstitialClient.Destroy calls this before clearing its pointer, and that clearing
        /// step also releases the pointer.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADDestroyInterstitialAd(IntPtr interstitialAd);


        // Rewarded Video
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateRewardedVideoAd(IntPtr rewardedVideoClient, string adUnitId);

        /// <summary>
        /// Nine delegates in this order: received, did open, will leave application, did close,
        /// failed to receive, did start, did complete, did reward, failed to reward. The
        /// failure-to-receive slot comes after close, not right after received.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetRewardedVideoAdCallbacks(IntPtr rewardedVideoAd,
            TXADRewardVideoDidReceiveAdCallback adReceivedCallback,
            TXADRewardVideoDidOpenCallback didOpenCallback,
            TXADRewardVideoWillLeaveApplicationCallback willLeaveAppCallback,
            TXADRewardVideoDidCloseCallback didCloseCallback,
            TXADRewardVideoDidFailToReceiveAdWithErrorCallback adFailToReeciveCallback,
            TXADRewardVideoDidStartCallback didStartCallback,
            TXADRewardVideoDidCompleteCallback didCompleteCallback,
            TXADRewardVideoDidRewardCallback didRewardCallback,
            TXADRewardVideoDidFailedToRewardCallback didFailedToRewardCallback);

        /// <summary>
        /// Mute flag for the rewarded video handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetRewardedVideoAdMuted(IntPtr rewardedVideoAd, bool muted);

        /// <summary>
        /// Native configs handle, as for the other formats.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetRewardedVideoAdNetworkConfigs(IntPtr rewardedVideoAd, IntPtr networkConfigs);

        /// <summary>
        /// Uses RewardedVideoClient's own nested filter delegate type.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetRewardedVideoAdLineItemFilterCallback(IntPtr rewardedVideoAd, RewardedVideoClient.TXADAdLineItemFilterCallback lineItemFilterCallback);

        /// <summary>
        /// Starts a load of the rewarded video ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADLoadRewardedVideoAd(IntPtr rewardedVideoAd);

        /// <summary>
        /// Returns a bool readiness flag.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADIsRewardedVideoAdReady(IntPtr rewardedVideoAd);

        /// <summary>
        /// Returns a native line item handle for the ready ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetRewardedVideoAdReadyLineItem(IntPtr rewardedVideoAd);

        /// <summary>
        /// Returns a reward item handle, which is read with TXADGetRewardItemType and
        /// TXADGetRewardItemAmount below.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetRewardedVideoAdRewardItem(IntPtr rewardedVideoAd);

        /// <summary>
        /// Plain show of the rewarded video.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowRewardedVideoAd(IntPtr rewardedVideoAd);

        /// <summary>
        /// Show with a scene id string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowRewardedVideoAdWithSceneId(IntPtr rewardedVideoAd, string sceneId);

        /// <summary>
        /// Destroys the native rewarded video ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADDestroyRewardedVideoAd(IntPtr rewardedVideoAd);

        /// <summary>
        /// Reward type is a string and reward amount is an int. These getters also serve handles
        /// from TXADGetAdUnitRewardItem.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetRewardItemType(IntPtr rewardItem);

        /// <summary>
        /// Amount as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetRewardItemAmount(IntPtr rewardItem);


        // MixView
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateMixViewAd(IntPtr mixViewClient, string adUnitId);

        /// <summary>
        /// Five delegates in the same order as the banner set: received, failed, will present, did
        /// dismiss, will leave application.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdCallbacks(IntPtr mixViewAd,
            TXADMixViewAdDidReceiveAdCallback adReceivedCallback,
            TXADMixViewAdDidFailToReceiveAdWithErrorCallback adFailedCallback,
            TXADMixViewAdWillPresentScreenCallback willPresentCallback,
            TXADMixViewAdDidDismissScreenCallback didDismissCallback,
            TXADMixViewAdWillLeaveApplicationCallback willLeaveCallback);
        
        /// <summary>
        /// Mix view takes both a banner size code and, below, a native layout handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdBannerAdSize(IntPtr mixViewAd, int adSize);

        /// <summary>
        /// The layout handle comes from TXADCreateNativeAdLayout, after the AddInteractiveArea
        /// calls.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdLayout(IntPtr mixViewAd, IntPtr layout);

        /// <summary>
        /// Express size as two floats.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdExpressAdSize(IntPtr mixViewAd, float width, float height);

        /// <summary>
        /// Mute flag for the mix view.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdMuted(IntPtr mixViewAd, bool muted);

        /// <summary>
        /// Native configs handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdNetworkConfigs(IntPtr mixViewAd, IntPtr networkConfigs);

        /// <summary>
        /// Uses MixViewClient's own nested filter delegate type.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdLineItemFilterCallback(IntPtr mixViewAd, MixViewClient.TXADAdLineItemFilterCallback lineItemFilterCallback);

        /// <summary>
        /// Starts a load of the mix view ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADLoadMixViewAd(IntPtr mixViewAd);

        /// <summary>
        /// Returns a bool readiness flag.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADIsMixViewAdReady(IntPtr mixViewAd);

        /// <summary>
        /// Returns a native line item handle for the ready ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetMixViewAdReadyLineItem(IntPtr mixViewAd);

        /// <summary>
        /// Unlike the banner, mix view also has a scene-id show variant.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowMixView(IntPtr mixViewAd);

        /// <summary>
        /// Show with a scene id string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowMixViewWithSceneId(IntPtr mixViewAd, string sceneId);

        /// <summary>
        /// Hides the mix view.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADHideMixViewAd(IntPtr mixViewAd);

        /// <summary>
        /// Three ways to position the view: a preset int, raw x and y, or a preset int combined
        /// with x and y.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdPosition(IntPtr mixViewAd, int position);

        /// <summary>
        /// Raw x and y as ints.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdPositionWithPos(IntPtr mixViewAd, int x, int y);

        /// <summary>
        /// Combines a preset position int with x and y ints.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixViewAdPositionRelative(IntPtr mixViewAd, int position, int x, int y);

        /// <summary>
        /// Destroys the native mix view ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADDestroyMixViewAd(IntPtr mixViewAd);


        // Mix Full Screen
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateMixFullScreenAd(IntPtr mixFullScreenClient, string adUnitId);
        
        /// <summary>
        /// Same five-callback order as mix view and banner.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdCallbacks(IntPtr mixFullScreenAd,
            TXADMixFullScreenAdDidReceiveAdCallback adReceivedCallback,
            TXADMixFullScreenAdDidFailToReceiveAdWithErrorCallback adFailedCallback,
            TXADMixFullScreenAdWillPresentScreenCallback willPresentCallback,
            TXADMixFullScreenAdDidDismissScreenCallback didDismissCallback,
            TXADMixFullScreenAdWillLeaveApplicationCallback willLeaveCallback);

        /// <summary>
        /// Takes a banner size code and a layout handle, like mix view.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdBannerAdSize(IntPtr mixFullScreenAd, int adSize);

        /// <summary>
        /// Layout handle from TXADCreateNativeAdLayout.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdLayout(IntPtr mixFullScreenAd, IntPtr layout);

        /// <summary>
        /// Express size as two floats.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdExpressAdSize(IntPtr mixFullScreenAd, float width, float height);

        /// <summary>
        /// Mute flag.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdMuted(IntPtr mixFullScreenAd, bool muted);

        /// <summary>
        /// Native configs handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdNetworkConfigs(IntPtr mixFullScreenAd, IntPtr networkConfigs);

        /// <summary>
        /// Uses MixFullScreenClient's own nested filter delegate type.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetMixFullScreenAdLineItemFilterCallback(IntPtr mixFullScreenAd, MixFullScreenClient.TXADAdLineItemFilterCallback lineItemFilterCallback);

        /// <summary>
        /// Starts a load.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADLoadMixFullScreenAd(IntPtr mixFullScreenAd);

        /// <summary>
        /// Returns a bool readiness flag.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADIsMixFullScreenAdReady(IntPtr mixFullScreenAd);

        /// <summary>
        /// Returns a native line item handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetMixFullScreenAdReadyLineItem(IntPtr mixFullScreenAd);

        /// <summary>
        /// Full-screen show; no position setters exist for this format.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowMixFullScreenAd(IntPtr mixFullScreenAd);

        /// <summary>
        /// Show with a scene id string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADShowMixFullScreenAdWithSceneId(IntPtr mixFullScreenAd, string sceneId);

        /// <summary>
        /// Destroys the native full-screen ad.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADDestroyMixFullScreenAd(IntPtr mixFullScreenAd);


        // Native View
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateNativeAdLayout(string layout);

        /// <summary>
        /// Each AddInteractiveArea call takes the handle from TXADCreateNativeAdLayout, which is
        /// built from a layout string, and adds the named element as an interactive area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaTitle(IntPtr layout);

        /// <summary>
        /// Subtitle area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaSubTitle(IntPtr layout);

        /// <summary>
        /// Body area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaBody(IntPtr layout);

        /// <summary>
        /// Advertiser area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaAdvertiser(IntPtr layout);

        /// <summary>
        /// Call-to-action area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaCallToAction(IntPtr layout);

        /// <summary>
        /// Icon area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaIcon(IntPtr layout);

        /// <summary>
        /// Media view area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaMediaView(IntPtr layout);

        /// <summary>
        /// Ad choices area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaAdChoices(IntPtr layout);

        /// <summary>
        /// Rating view area; the next call adds the rating label as a separate area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaRatingView(IntPtr layout);

        /// <summary>
        /// Rating label area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaRatingLabel(IntPtr layout);

        /// <summary>
        /// Price area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaPrice(IntPtr layout);

        /// <summary>
        /// Store area.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaStore(IntPtr layout);

        /// <summary>
        /// Root view area. The layout then goes to the mix view or mix full screen SetLayout call.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddInteractiveAreaRootView(IntPtr layout);


        // NetworkConfigs
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateNetworkConfigs();

        /// <summary>
        /// Adds one config handle to a collection created by TXADCreateNetworkConfigs. The filled
        /// collection is what the SetNetworkConfigs calls take.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADAddNetworkConfig(IntPtr networkConfigs, IntPtr networkConfig);


        // Segment
        [DllImport("__Internal")]
        internal static extern IntPtr TXADCreateSegment();

        /// <summary>
        /// Segment id is read-only here; channel is the only segment field with a setter.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetSegmentId(IntPtr segment);

        /// <summary>
        /// Segment priority as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetSegmentPriority(IntPtr segment);

        /// <summary>
        /// Sets the channel string on a segment handle.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADSetSegmentChannel(IntPtr segment, string channel);

        /// <summary>
        /// Reads the channel back as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetSegmentChannel(IntPtr segment);

        /// <summary>
        /// Condition comes back as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetSegmentCondition(IntPtr segment);

        // LineItem
        [DllImport("__Internal")]
        internal static extern string TXADGetLineItemMediationVersion(IntPtr lineItem);

        /// <summary>
        /// Line item name as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetLineItemName(IntPtr lineItem);

        /// <summary>
        /// Ad type and network come back as raw ints, which LineItemClient casts to AdType and
        /// Network.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetLineItemAdType(IntPtr lineItem);

        /// <summary>
        /// Network as a raw int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetLineItemNetwork(IntPtr lineItem);

        /// <summary>
        /// Priority as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetLineItemPriority(IntPtr lineItem);

        /// <summary>
        /// eCPM is the only float field of a line item.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern float TXADGetLineItemEcpm(IntPtr lineItem);

        /// <summary>
        /// Request timeout as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetLineItemRequestTimeOut(IntPtr lineItem);

        /// <summary>
        /// Header-bidding flag as a bool.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADGetLineItemIsHeaderBidding(IntPtr lineItem);

        /// <summary>
        /// Header-bidding timeout as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetLineItemHeaderBiddingTimeOut(IntPtr lineItem);

        /// <summary>
        /// Server extras come back as a single string, which LineItemClient.GetServerExtras parses
        /// as a JSON object.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetLineItemServerExtras(IntPtr lineItem);

        /// <summary>
        /// Network ad unit id as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetLineItemNetworkAdUnitId(IntPtr lineItem);

        /// <summary>
        /// Returns an ad unit handle, which LineItemClient wraps in AdUnitClient.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetLineItemAdUnit(IntPtr lineItem);


        // AdUnit
        [DllImport("__Internal")]
        internal static extern string TXADGetAdUnitName(IntPtr adUnit);

        /// <summary>
        /// Ad unit id as a string.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern string TXADGetAdUnitId(IntPtr adUnit);

        /// <summary>
        /// Ad type as a raw int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdUnitAdType(IntPtr adUnit);

        /// <summary>
        /// Unlike the other AdUnit getters, load mode comes back as a handle, which LoadModeClient
        /// reads.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitLoadMode(IntPtr adUnit);

        /// <summary>
        /// Banner size and refresh interval are raw ints.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdUnitBannerAdSize(IntPtr adUnit);

        /// <summary>
        /// Refresh interval as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAdUnitBannerRefreshInterval(IntPtr adUnit);

        /// <summary>
        /// Reward item handle, read with the same getters as TXADGetRewardedVideoAdRewardItem.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitRewardItem(IntPtr adUnit);

        /// <summary>
        /// Segment handle, read with the Segment getters.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitSegment(IntPtr adUnit);

        /// <summary>
        /// Returns an array handle. Its size comes from TXADGetAdUnitLineItemArrayCount, and each
        /// entry from TXADGetAdUnitLineItem.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitLineItemArray(IntPtr adUnit);


        // LineItem Array
        [DllImport("__Internal")]
        internal static extern int TXADGetAdUnitLineItemArrayCount(IntPtr lineItemArray);

        /// <summary>
        /// Despite its name, this takes the array handle plus an int index, not an ad unit.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetAdUnitLineItem(IntPtr lineItemArray, int index);

        // LoadMode
        [DllImport("__Internal")]
        internal static extern int TXADGetLoadModeId(IntPtr loadMode);

        /// <summary>
        /// Parallel count of the load mode, as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetLoadModeParallelCount(IntPtr loadMode);

        /// <summary>
        /// Cache-first flag as a bool.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADGetLoadModeIsUseWaterfallCacheFirst(IntPtr loadMode);

        /// <summary>
        /// Returns an auto-load config handle, which LoadModeClient wraps in AutoLoadConfigClient.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern IntPtr TXADGetLoadModeAutoLoadConfig(IntPtr loadMode);

        // Auto Load Config
        [DllImport("__Internal")]
        internal static extern int TXADGetAutoLoadConfigCacheCount(IntPtr autoLoadConfig);

        /// <summary>
        /// The auto-load values are ints, apart from the delay factor, which is a float.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAutoLoadConfigParallelCount(IntPtr autoLoadConfig);

        /// <summary>
        /// Minimum error time as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMinErrorTime(IntPtr autoLoadConfig);

        /// <summary>
        /// Maximum error time as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMaxErrorTime(IntPtr autoLoadConfig);

        /// <summary>
        /// Minimum freeze time as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMinFreezeTime(IntPtr autoLoadConfig);

        /// <summary>
        /// Maximum freeze time as an int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMaxFreezeTime(IntPtr autoLoadConfig);

        /// <summary>
        /// Delay factor as a float.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern float TXADGetAutoLoadConfigDelayFactor(IntPtr autoLoadConfig);


        // VelneDor
        [DllImport("__Internal")]
        internal static extern bool TXADScreen_IsPortrait();

        /// <summary>
        /// Both screen queries take no handle and return a bool.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern bool TXADScreen_IsTablet();

        /// <summary>
        /// Returns the tracking authorization status as a raw int.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern int TXADTrackingAuthorizationStatus();

        /// <summary>
        /// The callback type comes from ATTrackingManagerClient through the static import; the
        /// result arrives through it rather than as a return value.
        /// </summary>
        [DllImport("__Internal")]
        internal static extern void TXADRequestTrackingAuthorization(TXADATTrackingAuthorizationCallback callback);
    }
}
