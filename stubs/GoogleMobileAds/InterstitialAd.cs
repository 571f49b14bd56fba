// Stand-in for Google Mobile Ads (AdMob): a full-screen interstitial ad. LoadAd reports OnAdLoaded on a
// later frame; Show on a loaded ad raises OnAdOpening, then OnAdClosed on a later frame, and uses the ad up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd : LoadedAd
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>
        /// Never raised in this stub; AdMob raises it when an ad click leaves the app.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) : base(adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (destroyed || !loaded) return;
            loaded = false;
            Debug.Log("[AdMob] interstitial " + adUnitId + " shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            Engine.Later(delegate
            {
                if (destroyed) return;
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
