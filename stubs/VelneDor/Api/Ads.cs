// Stand-in for the VelneDor ad SDK (VelneDor.Api): the public ad classes a game uses. Each creates the iOS
// client of src/VelneDor/Platforms/iOS (the only platform here) and passes its events on with itself as sender.
using System;
using VelneDor.Common;
using VelneDor.Platforms.iOS;

namespace VelneDor.Api
{
    public class RewardedVideoAd
    {
        private IRewardedVideoClient mClient;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<RewardedEventArgs> OnRewarded;

        public RewardedVideoAd(string adUnitId)
        {
            mClient = new RewardedVideoClient(adUnitId);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
            mClient.OnRewarded += (sender, args) => OnRewarded?.Invoke(this, args);
        }

        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public void Show() { mClient?.Show(); }

        /// <summary>
        /// Frees the native ad and the client; the ad does nothing afterwards.
        /// </summary>
        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }

    public class InterstitialAd
    {
        private IInterstitialClient mClient;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            mClient = new InterstitialClient(adUnitId);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
        }

        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public void Show() { mClient?.Show(); }

        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }

    /// <summary>
    /// An ad view placed on the screen (banner or native); it stays loaded while shown and hidden.
    /// </summary>
    public class MixViewAd
    {
        private IMixViewClient mClient;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public MixViewAd(string adUnitId)
        {
            mClient = new MixViewClient(adUnitId);
            mClient.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
        }

        public void SetPosition(AdPosition position) { mClient?.SetPosition(position); }
        public void LoadAd() { mClient?.LoadAd(); }
        public bool IsReady() { return mClient != null && mClient.IsReady(); }
        public void Show() { mClient?.Show(); }
        public void Hide() { mClient?.Hide(); }

        public void Destroy()
        {
            if (mClient == null) return;
            mClient.Dispose();
            GC.SuppressFinalize(mClient);
            mClient = null;
        }
    }
}
