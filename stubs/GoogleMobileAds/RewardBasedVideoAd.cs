// Stand-in for Google Mobile Ads (AdMob): the one rewarded video. LoadAd reports OnAdLoaded on a later frame;
// Show on a loaded video raises OnAdOpening and OnAdStarted, then OnAdRewarded and OnAdClosed on later frames,
// and uses the video up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Engine.Later(delegate
            {
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[AdMob] rewarded video " + adUnitId + " shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            Engine.Later(delegate
            {
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward("Reward", 1));
                Engine.Later(delegate
                {
                    if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
                });
            });
        }
    }
}
