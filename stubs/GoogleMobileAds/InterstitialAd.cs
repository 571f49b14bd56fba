// Stand-in for Google Mobile Ads (AdMob): a full-screen interstitial ad. LoadAd reports OnAdLoaded on a
// later frame; Show on a loaded ad raises OnAdOpening, then OnAdClosed on a later frame, and uses the ad up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            Engine.Later(delegate
            {
                if (destroyed) return;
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

        // Drops the events still to come; the loaded state stays as it was.
        public void Destroy()
        {
            destroyed = true;
        }
    }
}
