/*
 * Wraps a native full-screen mixed-format ad for the iOS layer. It forwards settings and load/show
 * requests through Externs and turns native callbacks into C# events. The constructor pins the
 * instance with a GCHandle and passes that handle's pointer to the native create call, which hands
 * it back as the first argument of every callback. Static callback methods turn the pointer back
 * into the instance and raise the matching event. The native ad pointer sits behind one property
 * whose setter releases the previous value, so Destroy and Dispose end the native object's
 * lifetime through that setter.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class MixFullScreenClient : IMixFullScreenClient {
        /// <summary>
        /// Native ad object created in the constructor; always read and written through
        /// MixFullScreenAdPtr so that each replacement releases the old pointer.
        /// </summary>
        private IntPtr mMixFullScreenAdPtr;
        /// <summary>
        /// GCHandle to this instance, stored as an IntPtr; given to native code as the context of
        /// every callback and freed in Dispose.
        /// </summary>
        private IntPtr mMixFullScreenClientPtr;

        /// <summary>
        /// Filter consulted by LineItemFilterCallback. It is stored only when non-null and before
        /// the native callback is registered, so that callback finds it set.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        private IntPtr MixFullScreenAdPtr {
            get => mMixFullScreenAdPtr;
            // Releases the pointer being replaced before storing the new one; assigning
            // IntPtr.Zero therefore releases the current native object without taking another.
            set {
                Externs.TXADRelease(mMixFullScreenAdPtr);
                mMixFullScreenAdPtr = value;
            }
        }

        public MixFullScreenClient(string adUnitId) {
            // The handle must exist before the create call, because the native side keeps it as
            // the context pointer that callbacks use to find this instance.
            mMixFullScreenClientPtr = (IntPtr) GCHandle.Alloc(this);
            MixFullScreenAdPtr = Externs.TXADCreateMixFullScreenAd(mMixFullScreenClientPtr, adUnitId);
            // Registers the five static callbacks; each is later called with
            // mMixFullScreenClientPtr, which it converts back to this object.
            Externs.TXADSetMixFullScreenAdCallbacks(MixFullScreenAdPtr,
                MixFullScreenDidReceiveAdCallback,
                MixFullScreenDidFailToReceiveAdWithErrorCallback,
                MixFullScreenWillPresentScreenCallback,
                MixFullScreenDidDismissScreenCallback,
                MixFullScreenWillLeaveApplicationCallback);
        }

        /// <summary>
        /// The handle allocated in the constructor roots this object until Dispose frees it, and
        /// Dispose suppresses the finalizer, so the handle is freed once.
        /// </summary>
        ~MixFullScreenClient() {
            Dispose();
        }

        /// <summary>
        /// Each callback checks its event for subscribers before raising it, so an event with no
        /// handlers is skipped rather than throwing.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;


        public void SetBannerAdSize(BannerAdSize adSize) {
            // The enum crosses to native code as its integer value, so the numbering of
            // BannerAdSize must agree with what the native side reads.
            Externs.TXADSetMixFullScreenAdBannerAdSize(MixFullScreenAdPtr, (int)adSize);
        }

        public void SetNativeAdLayout(NativeAdLayout layout) {
            // A null layout is ignored, leaving any layout set earlier in place.
            if (layout != null) {
                IntPtr layoutPtr = Utils.ToUnityNativeAdLayout(layout);
                Externs.TXADSetMixFullScreenAdLayout(MixFullScreenAdPtr, layoutPtr);
            }
        }

        public void SetExpressAdSize(float width, float height) {
            Externs.TXADSetMixFullScreenAdExpressAdSize(MixFullScreenAdPtr, width, height);
        }

        public void SetMuted(bool muted) {
            Externs.TXADSetMixFullScreenAdMuted(MixFullScreenAdPtr, muted);
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs) {
            // Configs are converted by Utils before being handed to native code.
            Externs.TXADSetMixFullScreenAdNetworkConfigs(MixFullScreenAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        public void SetLineItemFilter(LineItemFilter filter) {
            // A null filter is ignored: the stored filter and the native registration stay as they
            // were, so this call cannot clear a filter.
            if (filter != null) {
                mLineItemFilter = filter;
                Externs.TXADSetMixFullScreenAdLineItemFilterCallback(MixFullScreenAdPtr, LineItemFilterCallback);
            }
        }

        public void SetBackPressEnable(bool enable) {
        }

        public void LoadAd() {
            Externs.TXADLoadMixFullScreenAd(MixFullScreenAdPtr);
        }

        public bool IsReady() {
            return Externs.TXADIsMixFullScreenAdReady(MixFullScreenAdPtr);
        }

        public LineItem GetReadyLineItem() {
            // Each call wraps the native ready-line-item pointer in new LineItemClient and
            // LineItem objects; nothing is cached on this side.
            return new LineItem(new LineItemClient(Externs.TXADGetMixFullScreenAdReadyLineItem(MixFullScreenAdPtr)));
        }

        public void Show() {
            Externs.TXADShowMixFullScreenAd(MixFullScreenAdPtr);
        }

        public void Show(string sceneId) {
            Externs.TXADShowMixFullScreenAdWithSceneId(MixFullScreenAdPtr, sceneId);
        }

        public void Destroy() {
            // Native destroy runs while the pointer is still valid, then IntPtr.Zero is assigned
            // so the setter releases it; calls made after this pass IntPtr.Zero to native code.
            Externs.TXADDestroyMixFullScreenAd(MixFullScreenAdPtr);
            MixFullScreenAdPtr = IntPtr.Zero;
        }

        public void Dispose() {
            // Tears down the native ad before freeing the handle that its callbacks use as
            // context; suppressing finalization keeps the finalizer from repeating the teardown.
            Destroy();
            ((GCHandle) mMixFullScreenClientPtr).Free();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Static and marked MonoPInvokeCallback so the method can be handed to native code under
        /// ahead-of-time compilation; instance state is reached only through the handle pointer.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidReceiveAdCallback))]
        private static void MixFullScreenDidReceiveAdCallback(IntPtr mixFullScreenClient) {
            MixFullScreenClient client = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (client.OnAdLoaded != null) {
                client.OnAdLoaded(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidFailToReceiveAdWithErrorCallback))]
        private static void MixFullScreenDidFailToReceiveAdWithErrorCallback(IntPtr mixFullScreenClient,
            int errorCode, string errorMessage) {
            MixFullScreenClient client = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (client.OnAdFailedToLoad != null) {
                // The native error code and message are wrapped in AdErrorClient and then AdError;
                // the args object is built only when someone is subscribed.
                var args = new AdFailedToLoadEventArgs() {
                    AdError = new AdError(new AdErrorClient(errorCode, errorMessage))
                };
                client.OnAdFailedToLoad(client, args);
            }
        }

        /// <summary>
        /// Native will-present is reported as OnAdShown.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixFullScreenAdWillPresentScreenCallback))]
        private static void MixFullScreenWillPresentScreenCallback(IntPtr mixFullScreenClient) {
            MixFullScreenClient client = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (client.OnAdShown != null) {
                client.OnAdShown(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Native did-dismiss is reported as OnAdClosed.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidDismissScreenCallback))]
        private static void MixFullScreenDidDismissScreenCallback(IntPtr mixFullScreenClient) {
            MixFullScreenClient client = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (client.OnAdClosed != null) {
                client.OnAdClosed(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Leaving the application is reported as OnAdClicked.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixFullScreenAdWillLeaveApplicationCallback))]
        private static void MixFullScreenWillLeaveApplicationCallback(IntPtr mixFullScreenClient) {
            MixFullScreenClient client = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (client.OnAdClicked != null) {
                client.OnAdClicked(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        private static bool LineItemFilterCallback(IntPtr mixFullScreenClient, IntPtr lineItem) {
            // Returns the filter's verdict to native code, wrapping each candidate line-item
            // pointer in fresh LineItem objects on every call.
            return IntPtrToMixFullScreenClient(mixFullScreenClient).mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        private static MixFullScreenClient IntPtrToMixFullScreenClient(IntPtr mixFullScreenClient) {
            // Recovers the instance from the handle pointer; the as cast gives null if the
            // handle's target is not a MixFullScreenClient.
            return GCHandle.FromIntPtr(mixFullScreenClient).Target as MixFullScreenClient;
        }

        /// <summary>
        /// Delegate types describing the native callback signatures; they are named in the
        /// MonoPInvokeCallback attributes above.
        /// </summary>
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr mixFullScreenClient, IntPtr lineItem);

        internal delegate void TXADMixFullScreenAdDidDismissScreenCallback(IntPtr mixFullScreenClient);

        internal delegate void TXADMixFullScreenAdDidFailToReceiveAdWithErrorCallback(IntPtr mixFullScreenClient,
            int errorCode, string errorMessage);

        internal delegate void TXADMixFullScreenAdDidReceiveAdCallback(IntPtr mixFullScreenClient);

        internal delegate void TXADMixFullScreenAdWillLeaveApplicationCallback(IntPtr mixFullScreenClient);

        internal delegate void TXADMixFullScreenAdWillPresentScreenCallback(IntPtr mixFullScreenClient);
    }
}
