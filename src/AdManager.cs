/*
 * Wraps the shared rewarded-video instance so that each show request ends in a single outcome
 * callback. Awake subscribes the handlers and Start asks for the first load.
 * ShowAdMobRewardedVideoAd stores the caller's five callbacks, then shows at once or marks a show
 * to run when the load finishes. Each outcome handler takes its own callback, clears all five,
 * then calls it; a later event for the same video, such as closed after rewarded, therefore finds
 * null and reports nothing more. Closing always starts loading the next video.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Loads and shows AdMob rewarded videos. Each show reports one outcome to its caller: failed to
/// load, rewarded, skipped (closed without a reward) or left the app; started is reported besides.
/// </summary>
public class AdManager : TrickBehaviour2D
{
    public static AdManager Instance;

    private RewardBasedVideoAd _rewardBasedVideo;
    // A show asked for while no video was loaded waits for the next load.
    private bool _showWhenLoaded;

    private EventHandler<AdFailedToLoadEventArgs> _failedCallback;
    private EventHandler<Reward> _rewardedCallback;
    private EventHandler<EventArgs> _skippedCallback;
    private EventHandler<EventArgs> _leftAppCallback;
    private EventHandler<EventArgs> _startedCallback;

    public override void Awake()
    {
        base.Awake();

        Instance = this;

        _rewardBasedVideo = RewardBasedVideoAd.Instance;
        _rewardBasedVideo.OnAdLoaded += HandleAdLoaded;
        _rewardBasedVideo.OnAdFailedToLoad += HandleAdFailedToLoad;
        _rewardBasedVideo.OnAdStarted += HandleAdStarted;
        _rewardBasedVideo.OnAdRewarded += HandleAdRewarded;
        _rewardBasedVideo.OnAdClosed += HandleAdClosed;
        _rewardBasedVideo.OnAdLeavingApplication += HandleAdLeavingApplication;
    }

    private void Start()
    {
        RequestRewardedVideo();
    }

    /// <summary>
    /// The ad service outlives the scene, so its events are let go with this manager.
    /// </summary>
    public override void OnDestroy()
    {
        _rewardBasedVideo.OnAdLoaded -= HandleAdLoaded;
        _rewardBasedVideo.OnAdFailedToLoad -= HandleAdFailedToLoad;
        _rewardBasedVideo.OnAdStarted -= HandleAdStarted;
        _rewardBasedVideo.OnAdRewarded -= HandleAdRewarded;
        _rewardBasedVideo.OnAdClosed -= HandleAdClosed;
        _rewardBasedVideo.OnAdLeavingApplication -= HandleAdLeavingApplication;

        base.OnDestroy();
    }

    public bool IsRewardedVideoAvailable()
    {
        return _rewardBasedVideo.IsLoaded();
    }

    public void ShowAdMobRewardedVideoAd(EventHandler<AdFailedToLoadEventArgs> failed, EventHandler<Reward> rewarded,
        EventHandler<EventArgs> skipped, EventHandler<EventArgs> leftApp, EventHandler<EventArgs> started)
    {
        // A new request replaces the callbacks of any earlier show that has not reported yet.
        _failedCallback = failed;
        _rewardedCallback = rewarded;
        _skippedCallback = skipped;
        _leftAppCallback = leftApp;
        _startedCallback = started;

        if (_rewardBasedVideo.IsLoaded())
        {
            _rewardBasedVideo.Show();
        }
        else
        {
            _showWhenLoaded = true;
            // When the load succeeds, HandleAdLoaded shows the video; when it fails,
            // HandleAdFailedToLoad reports the failure to these callbacks.
            RequestRewardedVideo();
        }
    }

    private void RequestRewardedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        _rewardBasedVideo.LoadAd(request, GlobalDeclarations.AdMobRewardedVideoUnitId);
    }

    private void ClearCallbacks()
    {
        _failedCallback = null;
        _rewardedCallback = null;
        _skippedCallback = null;
        _leftAppCallback = null;
        _startedCallback = null;
    }

    #region Ad Events

    private void HandleAdLoaded(object sender, EventArgs args)
    {
        if (_showWhenLoaded)
        {
            _showWhenLoaded = false;
            _rewardBasedVideo.Show();
        }
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Rewarded video failed to load: " + args.Message);

        // A load that no show waits on, such as the one from Start or after a close, is only
        // logged, and any stored callbacks are left in place.
        if (!_showWhenLoaded)
        {
            return;
        }

        _showWhenLoaded = false;
        // The callback is copied before clearing, so if it asks for another show, its new
        // callbacks are not wiped by this clear.
        EventHandler<AdFailedToLoadEventArgs> callback = _failedCallback;
        ClearCallbacks();
        if (callback != null) callback(sender, args);
    }

    private void HandleAdStarted(object sender, EventArgs args)
    {
        // Started clears nothing, since one of the outcome events still follows for the same show.
        if (_startedCallback != null) _startedCallback(sender, args);
    }

    private void HandleAdRewarded(object sender, Reward args)
    {
        EventHandler<Reward> callback = _rewardedCallback;
        ClearCallbacks();
        if (callback != null) callback(sender, args);
    }

    private void HandleAdLeavingApplication(object sender, EventArgs args)
    {
        EventHandler<EventArgs> callback = _leftAppCallback;
        ClearCallbacks();
        if (callback != null) callback(sender, args);
    }

    /// <summary>
    /// Closed before any other outcome means skipped. The sounds that the video paused resume, and
    /// the next video is loaded right away.
    /// </summary>
    private void HandleAdClosed(object sender, EventArgs args)
    {
        if (MusicManager.Instance != null) MusicManager.Instance.SetPause(false);

        EventHandler<EventArgs> callback = _skippedCallback;
        ClearCallbacks();
        if (callback != null) callback(sender, args);

        // The flag is false here, so this load only preloads, and the next show request can play
        // the video at once.
        RequestRewardedVideo();
    }

    #endregion
}
