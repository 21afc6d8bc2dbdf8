/*
 * Wraps a native mixed-format view ad for the iOS layer. Positioning, sizing, layout, load, show
 * and hide calls go straight to Externs, and native callbacks come back as C# events. The
 * constructor allocates a GCHandle for the instance and passes it to the native create call as the
 * context that every callback returns. Static callbacks turn that pointer back into the instance
 * and raise the matching event. The native ad pointer lives behind a property whose setter
 * releases the old pointer, so Destroy must call native destroy before assigning IntPtr.Zero, and
 * Dispose frees the handle only after Destroy.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class MixViewClient : IMixViewClient {
        /// <summary>
        /// Native view ad object; assigned only through MixViewAdPtr so that the pointer being
        /// replaced is released.
        /// </summary>
        private IntPtr mMixViewAdPtr;
        /// <summary>
        /// GCHandle to this instance as an IntPtr; native code passes it back on each callback, and
        /// Dispose frees it.
        /// </summary>
        private IntPtr mMixViewClientPtr;

        /// <summary>
        /// Read by LineItemFilterCallback. It is set before the native filter callback is
        /// registered, so that callback finds a filter.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        private IntPtr MixViewAdPtr {
            get => mMixViewAdPtr;
            set {
                // Releases the old pointer first; assigning IntPtr.Zero releases the current
                // native object and leaves none.
                Externs.TXADRelease(mMixViewAdPtr);
                mMixViewAdPtr = value;
            }
        }

        public MixViewClient(string adUnitId) {
            // Allocated before the create call because that call needs it as the callback context.
            mMixViewClientPtr = (IntPtr) GCHandle.Alloc(this);
            MixViewAdPtr = Externs.TXADCreateMixViewAd(mMixViewClientPtr, adUnitId);
            // Registers the five static callbacks that turn native load, failure, present, dismiss
            // and leave-application notifications into events.
            Externs.TXADSetMixViewAdCallbacks(MixViewAdPtr, MixViewAdDidReceiveAdCallback, MixViewAdDidFailToReceiveAdWithErrorCallback,
                MixViewAdWillPresentScreenCallback, MixViewAdDidDismissScreenCallback, MixViewAdWillLeaveApplicationCallback);
        }

        /// <summary>
        /// The GCHandle roots this object until Dispose frees it, and Dispose suppresses the
        /// finalizer.
        /// </summary>
        ~MixViewClient() {
            Dispose();
        }

        /// <summary>
        /// Raised only when they have subscribers; each callback checks for null before invoking.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void SetPosition(AdPosition position) {
            // The anchor enum is sent as its integer value, so AdPosition numbering must match the
            // native side.
            Externs.TXADSetMixViewAdPosition(MixViewAdPtr, (int)position);
        }

        public void SetPosition(int x, int y) {
            // Raw x and y are passed unchanged to native code.
            Externs.TXADSetMixViewAdPositionWithPos(MixViewAdPtr, x, y);
        }

        public void SetPositionRelative(AdPosition position, int offsetX, int offsetY) {
            // Sends the anchor as an integer together with the two offsets, with no conversion on
            // this side.
            Externs.TXADSetMixViewAdPositionRelative(MixViewAdPtr, (int)position, offsetX, offsetY);
        }

        public void SetBannerAdSize(BannerAdSize adSize) {
            // The enum is passed as its integer value.
            Externs.TXADSetMixViewAdBannerAdSize(MixViewAdPtr, (int)adSize);
        }

        /// <summary>
        /// 设置模板广告的大小。
        /// </summary>
        public void SetExpressAdSize(float width, float height) {
            Externs.TXADSetMixViewAdExpressAdSize(MixViewAdPtr, width, height);
        }

        /// <summary>
        /// 设置是否静音播放
        /// </summary>
        public void SetMuted(bool muted) {
            Externs.TXADSetMixViewAdMuted(MixViewAdPtr, muted);
        }

        /// <summary>
        /// 设置原生广告的布局
        /// </summary>
        public void SetNativeAdLayout(NativeAdLayout layout) {
            if (layout != null) {
                // Converts the managed layout to a native pointer before handing it over; a null
                // layout skips both steps.
                IntPtr layoutPtr = Utils.ToUnityNativeAdLayout(layout);
                Externs.TXADSetMixViewAdLayout(MixViewAdPtr, layoutPtr);
            }
        }

        /// <summary>
        /// 设置请求广告时的网络配置
        /// </summary>
        /// <param name="networkConfigs">网络配置</param>
        public void SetNetworkConfigs(NetworkConfigs networkConfigs) {
            Externs.TXADSetMixViewAdNetworkConfigs(MixViewAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        /// <summary>
        /// 用来请求广告期间过滤下发的广告物料
        /// </summary>
        public void SetLineItemFilter(LineItemFilter filter) {
            // A null filter is ignored, so an earlier filter and its native registration stay in
            // effect.
            if (filter != null) {
                mLineItemFilter = filter;
                Externs.TXADSetMixViewAdLineItemFilterCallback(MixViewAdPtr, LineItemFilterCallback);
            }
        }

        public void SetWidth(int widthPx) {
            //Not implement
        }

        public void SetHeight(int heightPx) {
            //Not implement
        }

        public void SetAndroidWidth(float widthDp) {
            //Not implement
        }

        public void SetAndroidHeight(float heightDp) {
            //Not implement
        }

        public void LoadAd() {
            Externs.TXADLoadMixViewAd(MixViewAdPtr);
        }

        public bool IsReady() {
            return Externs.TXADIsMixViewAdReady(MixViewAdPtr);
        }

        public LineItem GetReadyLineItem() {
            // Builds new wrapper objects around the native ready line item on every call.
            return new LineItem(new LineItemClient(Externs.TXADGetMixViewAdReadyLineItem(MixViewAdPtr)));
        }

        public void Show() {
            Externs.TXADShowMixView(MixViewAdPtr);
        }

        public void Show(string sceneId) {
            Externs.TXADShowMixViewWithSceneId(MixViewAdPtr, sceneId);
        }

        public void Hide() {
            // Uses the same native pointer as Show; after Destroy that pointer is IntPtr.Zero.
            Externs.TXADHideMixViewAd(this.MixViewAdPtr);
        }

        public void Destroy() {
            // Native destroy must see the live pointer, so it runs before IntPtr.Zero is assigned
            // and the setter releases the object.
            Externs.TXADDestroyMixViewAd(MixViewAdPtr);
            MixViewAdPtr = IntPtr.Zero;
        }

        public void Dispose() {
            // Destroy comes before freeing the handle, and SuppressFinalize keeps the finalizer
            // from running this sequence again.
            Destroy();
            ((GCHandle) mMixViewClientPtr).Free();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Static callbacks marked MonoPInvokeCallback so native code can call them under
        /// ahead-of-time compilation; they reach the instance through the handle pointer.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixViewAdDidReceiveAdCallback))]
        private static void MixViewAdDidReceiveAdCallback(IntPtr mixViewClient) {
            MixViewClient client = IntPtrToMixViewClient(mixViewClient);
            if (client.OnAdLoaded != null) {
                client.OnAdLoaded(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADMixViewAdDidFailToReceiveAdWithErrorCallback))]
        private static void MixViewAdDidFailToReceiveAdWithErrorCallback(IntPtr mixViewClient, int errorCode, string errorMessage) {
            MixViewClient client = IntPtrToMixViewClient(mixViewClient);
            if (client.OnAdFailedToLoad != null) {
                // The native error code and message are wrapped in AdErrorClient and AdError, only
                // when OnAdFailedToLoad has subscribers.
                var args = new AdFailedToLoadEventArgs() {
                    AdError = new AdError(new AdErrorClient(errorCode, errorMessage))
                };
                client.OnAdFailedToLoad(client, args);
            }
        }

        /// <summary>
        /// Native will-present becomes OnAdShown.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixViewAdWillPresentScreenCallback))]
        private static void MixViewAdWillPresentScreenCallback(IntPtr mixViewClient) {
            MixViewClient client = IntPtrToMixViewClient(mixViewClient);
            if (client.OnAdShown != null) {
                client.OnAdShown(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Native did-dismiss becomes OnAdClosed.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixViewAdDidDismissScreenCallback))]
        private static void MixViewAdDidDismissScreenCallback(IntPtr mixViewClient) {
            MixViewClient client = IntPtrToMixViewClient(mixViewClient);
            if (client.OnAdClosed != null) {
                client.OnAdClosed(client, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Leaving the application is surfaced as OnAdClicked.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADMixViewAdWillLeaveApplicationCallback))]
        private static void MixViewAdWillLeaveApplicationCallback(IntPtr mixViewClient) {
            MixViewClient client = IntPtrToMixViewClient(mixViewClient);
            if (client.OnAdClicked != null) {
                client.OnAdClicked(client, EventArgs.Empty);
            }
        }

        [MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        private static bool LineItemFilterCallback(IntPtr mixViewClient, IntPtr lineItem) {
            // Wraps the candidate line-item pointer and returns the filter's verdict to native
            // code.
            return IntPtrToMixViewClient(mixViewClient).mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        private static MixViewClient IntPtrToMixViewClient(IntPtr mixViewClient) {
            // The as cast gives null when the handle's target is not a MixViewClient.
            return GCHandle.FromIntPtr(mixViewClient).Target as MixViewClient;
        }

        /// <summary>
        /// Delegate types describing the native callback signatures named in the attributes above.
        /// </summary>
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr mixViewAdClient, IntPtr lineItem);

        internal delegate void TXADMixViewAdDidDismissScreenCallback(IntPtr mixViewAdClient);

        internal delegate void TXADMixViewAdDidFailToReceiveAdWithErrorCallback(IntPtr mixViewAdClient, int errorCode, string errorMessage);

        internal delegate void TXADMixViewAdDidReceiveAdCallback(IntPtr mixViewAdClient);

        internal delegate void TXADMixViewAdWillLeaveApplicationCallback(IntPtr mixViewAdClient);

        internal delegate void TXADMixViewAdWillPresentScreenCallback(IntPtr mixViewAdClient);
    }
}
