/*
 * Holds a native splash ad pointer and a handle pointer for the iOS layer. The pointer property
 * releases the previous value whenever it is assigned, and Destroy assigns IntPtr.Zero to release
 * the current one. Dispose runs Destroy and frees the GCHandle only when the handle pointer is
 * non-zero, and the finalizer calls Dispose.
 */
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class SplashClient : ISplashClient {
        private IntPtr mSplashAdPtr;
        private IntPtr mSplashClientPtr;

        public SplashClient(string adUnitId) {
        }

        ~SplashClient() {
            Dispose();
        }

        private IntPtr SplashAdPtr {
            get => mSplashAdPtr;
            set {
                Externs.TXADRelease(mSplashAdPtr);
                mSplashAdPtr = value;
            }
        }

        public void SetExpressAdSize(float width, float height) {

        }

        public void SetMuted(bool muted) {

        }

        public void SetBottomView(string bottomView) {

        }

        public void SetBottomText(string title, string desc) {

        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs) {

        }

        public void SetLineItemFilter(LineItemFilter filter) {

        }

        public void Show(SplashOrientation orientation) {

        }

        public void Show(string sceneId, SplashOrientation orientation) {

        }

        public void Destroy() {
            SplashAdPtr = IntPtr.Zero;
        }

        public void Dispose() {
            Destroy();
            // Guarded because a GCHandle made from IntPtr.Zero is not allocated, and Free on it
            // throws InvalidOperationException.
            if (mSplashClientPtr != IntPtr.Zero) {
                ((GCHandle) mSplashClientPtr).Free();
            }
        }
    }
}
