// Stand-in for the VelneDor ad SDK (VelneDor.Api): the public ad classes a game uses. Each creates the iOS
// client of src/VelneDor/Platforms/iOS (the only platform here) and passes its events on with itself as sender.
using System;
using VelneDor.Common;
using VelneDor.Platforms.iOS;

namespace VelneDor.Api
{
    /// <summary>
    /// An ad on its platform client: load, show, and the events the client reports, with the ad as sender.
    /// </summary>
    public abstract class AdBase<TClient> where TClient : class, IAdClient
    {
        protected TClient mClient;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        protected AdBase(TClient client)
        {
            mClient = client;
            mClient.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
            mClient.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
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
            mClient = null;
        }
    }

    public class RewardedVideoAd : AdBase<IRewardedVideoClient>
    {
        public event EventHandler<RewardedEventArgs> OnRewarded;

        public RewardedVideoAd(string adUnitId) : base(new RewardedVideoClient(adUnitId))
        {
            mClient.OnRewarded += (sender, args) => OnRewarded?.Invoke(this, args);
        }
    }

    public class InterstitialAd : AdBase<IInterstitialClient>
    {
        public InterstitialAd(string adUnitId) : base(new InterstitialClient(adUnitId))
        {
        }
    }

    /// <summary>
    /// An ad view placed on the screen (banner or native); it stays loaded while shown and hidden.
    /// </summary>
    public class MixViewAd : AdBase<IMixViewClient>
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        public MixViewAd(string adUnitId) : base(new MixViewClient(adUnitId))
        {
            mClient.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
        }

        public void SetPosition(AdPosition position) { mClient?.SetPosition(position); }
        public void Hide() { mClient?.Hide(); }
    }
}
