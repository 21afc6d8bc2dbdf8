/*
 * Wraps three ad units (rewarded video, interstitial and bottom banner) from the ad SDK. Init
 * builds them, hooks their callbacks and starts one load of each, while Clear destroys them and
 * drops pending callbacks. Each ad reloads itself after it closes. A failed load only sets a flag,
 * and that ad is loaded again on the next call that asks for it. Rewarded results reach the caller
 * through actions stored by ShowReward and consumed on close, and the banner is shown on load only
 * while bannerWanted is set.
 */
using System;
using UnityEngine;
using VelneDor.Api;

/// <summary>
/// 广告管理：激励视频、插屏和 MixView 横幅
/// </summary>
public class AdManager : Singleton<AdManager>
{
    private const string REWARD_UNIT_ID = "antidle-rewarded";
    private const string INTERSTITIAL_UNIT_ID = "antidle-interstitial";
    private const string BANNER_UNIT_ID = "antidle-mixview";

    private RewardedVideoAd rewardAd;
    private InterstitialAd interstitialAd;
    private MixViewAd bannerAd;

    // A failed load is tried again on the next ask, never from its own callback, so a machine
    // without fill does not load in a loop.
    private bool rewardLoadFailed;
    private bool interstitialLoadFailed;
    private bool bannerLoadFailed;

    private Action rewardSuccess;
    private Action rewardFail;
    /// <summary>
    /// Set by OnRewarded and read in OnRewardClosed, where it decides between the success and the
    /// fail action.
    /// </summary>
    private bool rewardGot;

    /// <summary>
    /// Set by ShowBanner and cleared by HideBanner and Clear; OnBannerLoaded shows the banner only
    /// while it is true.
    /// </summary>
    private bool bannerWanted;

    public void Init()
    {
        // A second Init does nothing; after Clear has nulled rewardAd, Init builds fresh ads.
        if (rewardAd != null) return;
        rewardAd = new RewardedVideoAd(REWARD_UNIT_ID);
        rewardAd.OnAdFailedToLoad += OnRewardFailedToLoad;
        rewardAd.OnRewarded += OnRewarded;
        rewardAd.OnAdClosed += OnRewardClosed;

        interstitialAd = new InterstitialAd(INTERSTITIAL_UNIT_ID);
        interstitialAd.OnAdFailedToLoad += OnInterstitialFailedToLoad;
        interstitialAd.OnAdClosed += OnInterstitialClosed;

        bannerAd = new MixViewAd(BANNER_UNIT_ID);
        bannerAd.SetPosition(AdPosition.Bottom);
        bannerAd.OnAdLoaded += OnBannerLoaded;
        bannerAd.OnAdFailedToLoad += OnBannerFailedToLoad;
        bannerAd.OnAdClosed += OnBannerClosed;

        InitMsg();

        // Loads start only after every handler is hooked, so an immediate failure still sets its
        // flag.
        rewardAd.LoadAd();
        interstitialAd.LoadAd();
        bannerAd.LoadAd();
    }

    public void Clear()
    {
        ClearMsg();
        rewardAd?.Destroy();
        interstitialAd?.Destroy();
        bannerAd?.Destroy();
        rewardAd = null;
        interstitialAd = null;
        bannerAd = null;
        rewardSuccess = null;
        rewardFail = null;
        bannerWanted = false;
    }

    void InitMsg()
    {
    }

    void ClearMsg()
    {
    }

    #region 激励视频
    public bool IsRewardReady()
    {
        if (rewardAd == null) return false;
        // The retry clears the flag and requests a load before IsReady is asked.
        if (rewardLoadFailed)
        {
            rewardLoadFailed = false;
            rewardAd.LoadAd();
        }
        return rewardAd.IsReady();
    }

    /// <summary>
    /// onSuccess runs when the ad closes after its reward; onFail when it closes without one, or at
    /// once when no ad is ready.
    /// </summary>
    public void ShowReward(Action onSuccess, Action onFail = null)
    {
        // With no ready ad, onFail runs before ShowReward returns and nothing is stored.
        if (!IsRewardReady())
        {
            onFail?.Invoke();
            return;
        }
        rewardSuccess = onSuccess;
        rewardFail = onFail;
        // Reset so a reward from an earlier showing does not count for this one.
        rewardGot = false;
        rewardAd.Show();
    }

    void OnRewarded(object sender, RewardedEventArgs args)
    {
        rewardGot = true;
    }

    void OnRewardClosed(object sender, EventArgs args)
    {
        // The actions and flag are copied and cleared before either runs, so a callback that calls
        // ShowReward again keeps the actions it stores.
        Action success = rewardSuccess;
        Action fail = rewardFail;
        bool got = rewardGot;
        rewardSuccess = null;
        rewardFail = null;
        rewardGot = false;
        // Loads the next one first, so the callbacks already see whether another ad is ready.
        rewardAd?.LoadAd();
        if (got)
        {
            success?.Invoke();
        }
        else
        {
            fail?.Invoke();
        }
    }

    void OnRewardFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        rewardLoadFailed = true;
        LogLoadFail("rewarded video", args.AdError);
    }
    #endregion

    #region 插屏
    public void ShowInterstitial()
    {
        // Before Init or after Clear this does nothing; if no ad is ready, nothing is shown and
        // there is no callback.
        if (interstitialAd == null) return;
        if (interstitialLoadFailed)
        {
            interstitialLoadFailed = false;
            interstitialAd.LoadAd();
        }
        if (interstitialAd.IsReady())
        {
            interstitialAd.Show();
        }
    }

    void OnInterstitialClosed(object sender, EventArgs args)
    {
        interstitialAd?.LoadAd();
    }

    void OnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        interstitialLoadFailed = true;
        LogLoadFail("interstitial", args.AdError);
    }
    #endregion

    #region 横幅
    /// <summary>
    /// Shows the banner now if it is loaded, else as soon as it loads (until HideBanner).
    /// </summary>
    public void ShowBanner()
    {
        // Set before the null check, so a ShowBanner before Init still shows the banner once
        // Init's load finishes, since Init does not reset this flag.
        bannerWanted = true;
        if (bannerAd == null) return;
        if (bannerAd.IsReady())
        {
            bannerAd.Show();
        }
        else if (bannerLoadFailed)
        {
            bannerLoadFailed = false;
            bannerAd.LoadAd();
        }
    }

    public void HideBanner()
    {
        // Cleared first, so a load that finishes after hiding does not show the banner again.
        bannerWanted = false;
        bannerAd?.Hide();
    }

    void OnBannerLoaded(object sender, EventArgs args)
    {
        if (bannerWanted)
        {
            bannerAd.Show();
        }
    }

    void OnBannerClosed(object sender, EventArgs args)
    {
        // bannerWanted is still set after a close, so the reloaded banner is shown again unless
        // HideBanner ran.
        bannerAd?.LoadAd();
    }

    void OnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        bannerLoadFailed = true;
        LogLoadFail("banner", args.AdError);
    }
    #endregion

    void LogLoadFail(string adName, AdError error)
    {
        Debug.Log("AdManager: " + adName + " failed to load, code " + error.GetCode() + ": " + error.GetMessage());
    }
}
