/*
 * Wraps a native rewarded video ad for the iOS layer. It forwards mute, network and filter
 * settings and load/show requests through Externs, and raises C# events from native callbacks. A
 * GCHandle to the instance goes to the native create call and comes back as the first argument of
 * each static callback, which converts it to the instance and raises the matching event. Rewards
 * reach C# in two ways: the reward callback passes type and amount as plain values, while
 * GetRewardItem wraps a native pointer that is read on demand. The native pointer property
 * releases its old value on assignment, which Destroy and Dispose rely on.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class RewardedVideoClient : IRewardedVideoClient {

        /// <summary>
        /// Native rewarded video object; assigned only through RewardedVideoAdPtr so that each
        /// replacement releases the previous pointer.
        /// </summary>
        private IntPtr mRewardedVideoAdPtr;
        /// <summary>
        /// GCHandle to this instance as an IntPtr; it is the context for every native callback and
        /// is freed in Dispose.
        /// </summary>
        private IntPtr mRewardedVideoClientPtr;
        /// <summary>
        /// Consulted by LineItemFilterCallback; stored before the native filter callback is
        /// registered.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        private IntPtr RewardedVideoAdPtr {
            get => mRewardedVideoAdPtr;
            set {
                // Releases the old pointer before storing the new one, so assigning IntPtr.Zero
                // releases the current object.
                Externs.TXADRelease(mRewardedVideoAdPtr);
                mRewardedVideoAdPtr = value;
            }
        }

        public RewardedVideoClient(string placementName)
        {
            // Must be allocated before the create call, which takes it as the callback context.
            mRewardedVideoClientPtr = (IntPtr) GCHandle.Alloc(this);
            RewardedVideoAdPtr = Externs.TXADCreateRewardedVideoAd(mRewardedVideoClientPtr, placementName);
            // Registers nine callbacks covering load, open, leave-application, close, load
            // failure, video start, video completion, reward and reward failure.
            Externs.TXADSetRewardedVideoAdCallbacks(RewardedVideoAdPtr, RewardedVideoDidReceiveAdCallback,
                RewardedVideoDidOpenCallback, RewardedVideoWillLeaveApplicationCallback, RewardedVideoDidCloseCallback, RewardedVideoDidFailToReceiveAdWithErrorCallback,
                RewardedVideoDidStartCallback, RewardedVideoDidCompleteCallback, RewardedVideoDidRewardCallback, RewardedVideoDidFailedToRewardCallback);
        }

        /// <summary>
        /// The GCHandle from the constructor roots this object until Dispose frees it, and Dispose
        /// suppresses the finalizer.
        /// </summary>
        ~RewardedVideoClient() {
            Dispose();
        }

        /// <summary>
        /// Each event is raised by its callback only when it has subscribers.
        /// </summary>
        public event EventHandler<EventArgs>          OnAdLoaded;
        public event EventHandler<EventArgs>          OnAdShown;
        public event EventHandler<EventArgs>          OnAdClicked;
        public event EventHandler<EventArgs>          OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs>  OnAdFailedToLoad;
        public event EventHandler<EventArgs>          OnVideoStarted;
        public event EventHandler<EventArgs>           OnVideoCompleted;
        public event EventHandler<RewardedEventArgs>  OnRewarded;
        public event EventHandler<EventArgs>          OnRewardFailed;

        public void SetMuted(bool muted) {
            Externs.TXADSetRewardedVideoAdMuted(RewardedVideoAdPtr, muted);
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs) {
            Externs.TXADSetRewardedVideoAdNetworkConfigs(RewardedVideoAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        public void SetLineItemFilter(LineItemFilter filter) {
            // A null filter is ignored, so an existing filter cannot be cleared through this
            // method.
            if (filter != null) {
                mLineItemFilter = filter;
                Externs.TXADSetRewardedVideoAdLineItemFilterCallback(RewardedVideoAdPtr, LineItemFilterCallback);
            }
        }

        public void LoadAd() {
            Externs.TXADLoadRewardedVideoAd(RewardedVideoAdPtr);
        }

        public bool IsReady() {
            return Externs.TXADIsRewardedVideoAdReady(RewardedVideoAdPtr);
        }

        public LineItem GetReadyLineItem() {
            // Each call wraps the native ready line item in new objects.
            return new LineItem(new LineItemClient(Externs.TXADGetRewardedVideoAdReadyLineItem(RewardedVideoAdPtr)));
        }

        public RewardItem GetRewardItem() {
            // This RewardItemClient holds the native pointer, so its getters query native code on
            // each call instead of returning stored values.
            return new RewardItem(new RewardItemClient(Externs.TXADGetRewardedVideoAdRewardItem(RewardedVideoAdPtr)));
        }

        public void Show() {
            Externs.TXADShowRewardedVideoAd(RewardedVideoAdPtr);
        }

        public void Show(string sceneId) {
            Externs.TXADShowRewardedVideoAdWithSceneId(RewardedVideoAdPtr, sceneId);
        }

        public void Destroy() {
            // Native destroy runs on the live pointer, then IntPtr.Zero is assigned so the setter
            // releases it.
            Externs.TXADDestroyRewardedVideoAd(RewardedVideoAdPtr);
            RewardedVideoAdPtr = IntPtr.Zero;
        }

        public void Dispose() {
            // Destroys the native ad before freeing the handle used as callback context;
            // SuppressFinalize keeps the finalizer from repeating this.
            Destroy();
            ((GCHandle) mRewardedVideoClientPtr).Free();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Static and marked MonoPInvokeCallback so native code can call it under ahead-of-time
        /// compilation; the instance is found through the handle pointer.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidReceiveAdCallback))]
        private static void RewardedVideoDidReceiveAdCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnAdLoaded != null) {
                client.OnAdLoaded(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Native did-open is reported as OnAdShown.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidOpenCallback))]
        private static void RewardedVideoDidOpenCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnAdShown != null) {
                client.OnAdShown(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Leaving the application is reported as OnAdClicked.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoWillLeaveApplicationCallback))]
        private static void RewardedVideoWillLeaveApplicationCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnAdClicked != null) {
                client.OnAdClicked(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Native did-close is reported as OnAdClosed.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidCloseCallback))]
        private static void RewardedVideoDidCloseCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnAdClosed != null) {
                client.OnAdClosed(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidFailToReceiveAdWithErrorCallback))]
        private static void RewardedVideoDidFailToReceiveAdWithErrorCallback(IntPtr rewardedVideoClient, int errorCode, string errorMessage) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnAdFailedToLoad != null) {
                // The error code and message are wrapped in AdErrorClient and AdError only when
                // someone is subscribed.
                var args = new AdFailedToLoadEventArgs() {
                    AdError = new AdError(new AdErrorClient(errorCode, errorMessage))
                };
                client.OnAdFailedToLoad(client, args);
            }
        }

        /// <summary>
        /// Reports video playback starting as OnVideoStarted.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidStartCallback))]
        private static void RewardedVideoDidStartCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnVideoStarted != null) {
                client.OnVideoStarted(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reports video playback finishing as OnVideoCompleted.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidCompleteCallback))]
        private static void RewardedVideoDidCompleteCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnVideoCompleted != null) {
                client.OnVideoCompleted(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidRewardCallback))]
        private static void RewardedVideoDidRewardCallback(IntPtr rewardedVideoClient, string rewardType, int rewardAmount) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnRewarded != null) {
                // Type and amount arrive as values, so the value constructor is used and the
                // reward's getters return them without calling native code.
                var args = new RewardedEventArgs() {
                    RewardItem = new RewardItem(new RewardItemClient(rewardType, rewardAmount))
                };
                client.OnRewarded(client, args);
            }
        }

        /// <summary>
        /// Reports a failed reward as OnRewardFailed, with empty args.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidFailedToRewardCallback))]
        private static void RewardedVideoDidFailedToRewardCallback(IntPtr rewardedVideoClient) {
            RewardedVideoClient client = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (client.OnRewardFailed != null) {
                client.OnRewardFailed(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        private static bool LineItemFilterCallback(IntPtr rewardedVideoClient, IntPtr lineItem) {
            // Wraps the candidate line-item pointer and returns the filter's verdict to native
            // code.
            return IntPtrToRewardedVideoClient(rewardedVideoClient).mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        private static RewardedVideoClient IntPtrToRewardedVideoClient(IntPtr rewardedVideoClient) {
            // The as cast gives null when the handle's target is not a RewardedVideoClient.
            return GCHandle.FromIntPtr(rewardedVideoClient).Target as RewardedVideoClient;
        }

        /// <summary>
        /// Delegate types describing the native callback signatures named in the attributes above.
        /// </summary>
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        internal delegate void TXADRewardVideoDidCloseCallback(IntPtr rewardedVideoClient);

        internal delegate void TXADRewardVideoDidCompleteCallback(IntPtr rewardedVideoClient);

        internal delegate void TXADRewardVideoDidFailToReceiveAdWithErrorCallback(IntPtr rewardedVideoClient,int errorCode, string errorMessage);

        internal delegate void TXADRewardVideoDidFailedToRewardCallback(IntPtr rewardedVideoClient);

        internal delegate void TXADRewardVideoDidOpenCallback(IntPtr rewardedVideoClient);

        internal delegate void TXADRewardVideoDidReceiveAdCallback(IntPtr rewardedVideoClient);

        internal delegate void TXADRewardVideoDidRewardCallback(IntPtr rewardedVideoClient, string rewardType,int rewardAmount);

        internal delegate void TXADRewardVideoDidStartCallback(IntPtr rewardedVideoClient);

        internal delegate void TXADRewardVideoWillLeaveApplicationCallback(IntPtr rewardedVideoClient);
    }
}
