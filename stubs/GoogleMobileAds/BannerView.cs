// Stand-in for Google Mobile Ads (AdMob): a banner ad. LoadAd reports OnAdLoaded on a later frame;
// Show puts the loaded banner on screen (a log line). No network.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        // A banner opens, closes and leaves the app only when the player taps it: never, here.
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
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

        public void Show()
        {
            if (destroyed || !loaded) return;
            Debug.Log("[AdMob] banner " + adUnitId + " shown");
        }

        public void Hide()
        {
        }

        // Drops the events still to come; the loaded state stays as it was.
        public void Destroy()
        {
            destroyed = true;
        }
    }
}
