// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): a plain stand-in for an ad service,
// no network and no video. A rewarded video loads at once and, when shown, starts, rewards
// and closes in that order. A test may set RewardBasedVideoAd.FailNextLoad to make the next load fail.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd _instance = new RewardBasedVideoAd();

        /// <summary>
        /// Set by a test: the next LoadAd raises OnAdFailedToLoad instead of OnAdLoaded, then the
        /// flag clears.
        /// </summary>
        public static bool FailNextLoad;

        private bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return _instance; }
        }

        /// <summary>Host.Reset: a fresh ad service, with no listeners left from earlier scenes.</summary>
        internal static void HostReset()
        {
            _instance = new RewardBasedVideoAd();
            FailNextLoad = false;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (FailNextLoad)
            {
                FailNextLoad = false;
                _loaded = false;
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                return;
            }
            _loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Plays the loaded video, which is used up: another LoadAd is needed for the next one.
        /// </summary>
        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
