/*
 * Wraps one native interstitial ad behind IInterstitialClient. The constructor allocates a
 * GCHandle for the managed object, creates the native ad with that handle as its context, and
 * registers static callbacks. Native code passes the handle back, IntPtrToInterstitialClient
 * resolves it to the instance, and the handler raises the matching C# event. The configure, load,
 * readiness and show methods forward the native ad pointer to Externs. That pointer sits behind a
 * property whose setter releases the previous value, and Dispose runs Destroy before freeing the
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class InterstitialClient : IInterstitialClient, IDisposable
    {
        /// <summary>
        /// The first parameter of each delegate is the GCHandle pointer given to
        /// TXADCreateInterstitialAd, not the native ad pointer.
        /// </summary>
        internal delegate void TXADInterstitialDidReceiveAdCallback(IntPtr interstitialClient);
        internal delegate void TXADInterstitialDidFailToReceiveAdWithErrorCallback(IntPtr interstitialClient, int errorCode, String errorMessage);
        internal delegate void TXADInterstitialWillPresentScreenCallback(IntPtr interstitialClient);
        internal delegate void TXADInterstitialWillLeaveApplicationCallback(IntPtr interstitialClient);
        internal delegate void TXADInterstitialVideoStartCallback(IntPtr interstitialClient);
        internal delegate void TXADInterstitialVideoCompleteCallback(IntPtr interstitialClient);
        internal delegate void TXADInterstitialDidDismissScreenCallback(IntPtr interstitialClient);
        /// <summary>
        /// Returns true to accept the given line item handle.
        /// </summary>
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr interstitialClient, IntPtr lineItem);

        /// <summary>
        /// The GCHandle stored as an IntPtr. Dispose frees it exactly once.
        /// </summary>
        private IntPtr mInterstitialClientPtr;
        /// <summary>
        /// Every assignment releases the pointer currently held. Only assign a new owned pointer or
        /// IntPtr.Zero, and never assign the same pointer twice, or it is released while still
        /// stored.
        /// </summary>
        private IntPtr InterstitialAdPtr
        {
            get => mInterstitialAdPtr;
            set
            {
                Externs.TXADRelease(mInterstitialAdPtr);
                mInterstitialAdPtr = value;
            }
        }

        private IntPtr mInterstitialAdPtr;
        /// <summary>
        /// Set only with a non-null value; read by LineItemFilterCallback.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        public InterstitialClient(String adUnitId)
        {
            // A normal (non-pinned) handle keeps this object alive while native code holds the
            // pointer; Dispose frees the handle and suppresses the finalizer.
            mInterstitialClientPtr = (IntPtr)GCHandle.Alloc(this);
            // The native ad must exist before callbacks can be attached to it, so creation comes
            // first.
            InterstitialAdPtr = Externs.TXADCreateInterstitialAd(mInterstitialClientPtr, adUnitId);
            Externs.TXADSetInterstitialAdCallbacks(InterstitialAdPtr, InterstitialDidReceiveAdCallback,
                InterstitialDidFailToReceiveAdWithErrorCallback, InterstitialWillPresentScreenCallback,
                InterstitialWillLeaveApplicationCallback, InterstitialVideoStartCallback, InterstitialVideoCompleteCallback,
                InterstitialDidDismissScreenCallback);
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdShown;
        public event EventHandler<EventArgs> OnAdClicked;
        public event EventHandler<EventArgs> OnAdClosed;

        public void SetExpressAdSize(float width, float height)
        {
            Externs.TXADSetInterstitialAdExpressAdSize(InterstitialAdPtr, width, height);
        }

        public void SetMuted(bool muted)
        {
            Externs.TXADSetInterstitialAdMuted(InterstitialAdPtr, muted);
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs)
        {
            // Utils converts the managed configs into a native handle before the call.
            Externs.TXADSetInterstitialAdNetworkConfigs(InterstitialAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        public void SetLineItemFilter(LineItemFilter filter)
        {
            // A null filter is ignored: the previous filter, if any, stays in effect natively.
            if (filter != null)
            {
                mLineItemFilter = filter;
                Externs.TXADSetInterstitialLineItemFilterCallback(InterstitialAdPtr, LineItemFilterCallback);
            }
        }

        public void LoadAd()
        {
            Externs.TXADLoadInterstitialAd(InterstitialAdPtr);
        }

        public Boolean IsReady()
        {
            return Externs.TXADIsInterstitialAdReady(InterstitialAdPtr);
        }

        public LineItem GetReadyLineItem()
        {
            // The raw pointer is wrapped without release; LineItemClient only reads through it.
            return new LineItem(new LineItemClient(Externs.TXADGetInterstitialAdReadyLineItem(InterstitialAdPtr)));
        }

        public void Show()
        {
            Externs.TXADShowInterstitialAd(InterstitialAdPtr);
        }

        public void Show(String sceneId)
        {
            Externs.TXADShowInterstitialAdWithSceneId(InterstitialAdPtr, sceneId);
        }

        public void Destroy()
        {
            Externs.TXADDestroyInterstitialAd(InterstitialAdPtr);
            // After the native destroy, assigning Zero goes through the setter, which releases the
            // old pointer and leaves the field Zero.
            InterstitialAdPtr = IntPtr.Zero;
        }

        public void Dispose()
        {
            // Destroy has to run before the GCHandle is freed, because native callbacks still
            // resolve the client through that handle. The handle is freed once, so the finalizer
            // is suppressed.
            Destroy();
            ((GCHandle)mInterstitialClientPtr).Free();
            GC.SuppressFinalize(this);
        }

        ~InterstitialClient()
        {
            // The GCHandle created in the constructor keeps this object reachable until Dispose
            // frees it, and Dispose suppresses this finalizer.
            Dispose();
        }

        /// <summary>
        /// Reverse P/Invoke under AOT on iOS requires static methods marked MonoPInvokeCallback, so
        /// per-instance state is reached through the handle instead.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialDidReceiveAdCallback))]
        private static void InterstitialDidReceiveAdCallback(IntPtr interstitialClient)
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);
            client.OnAdLoaded?.Invoke(client, EventArgs.Empty);
        }

        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialDidFailToReceiveAdWithErrorCallback))]
        private static void InterstitialDidFailToReceiveAdWithErrorCallback(IntPtr interstitialClient, int errorCode, String errorMessage)
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);
            // The error arguments are only built when a subscriber exists. The code and message
            // are wrapped as AdErrorClient inside AdError.
            if (client.OnAdFailedToLoad != null)
            {
                var args = new AdFailedToLoadEventArgs
                {
                    AdError = new AdError(new AdErrorClient(errorCode, errorMessage))
                };
                client.OnAdFailedToLoad(client, args);
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialWillPresentScreenCallback))]
        private static void InterstitialWillPresentScreenCallback(IntPtr interstitialClient)
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);
            // Will-present is reported as OnAdShown.
            client.OnAdShown?.Invoke(client, EventArgs.Empty);
        }

        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialWillLeaveApplicationCallback))]
        private static void InterstitialWillLeaveApplicationCallback(IntPtr interstitialClient)
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);
            // Leaving the application is reported as OnAdClicked.
            client.OnAdClicked?.Invoke(client, EventArgs.Empty);
        }

        /// <summary>
        /// Video start and complete raise no event; the interface has none for them.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialVideoStartCallback))]
        private static void InterstitialVideoStartCallback(IntPtr interstitialClient)
        {

        }

        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialVideoCompleteCallback))]
        private static void InterstitialVideoCompleteCallback(IntPtr interstitialClient)
        {

        }

        [AOT.MonoPInvokeCallback(typeof(TXADInterstitialDidDismissScreenCallback))]
        private static void InterstitialDidDismissScreenCallback(IntPtr interstitialClient)
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);
            client.OnAdClosed?.Invoke(client, EventArgs.Empty);
        }

        [AOT.MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        private static bool LineItemFilterCallback(IntPtr interstitialClient, IntPtr lineItem)
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);
            // The filter is non-null here because this callback is registered only after
            // SetLineItemFilter stores a non-null filter.
            return client.mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        private static InterstitialClient IntPtrToInterstitialClient(IntPtr interstitialClient)
        {
            // The 'as' cast yields null if the handle's target is not an InterstitialClient.
            return (GCHandle.FromIntPtr(interstitialClient).Target as InterstitialClient);
        }
    }
}
