// Stand-in for Google Mobile Ads (AdMob): what the banner and the interstitial share. LoadAd reports
// OnAdLoaded on a later frame; Destroy drops the events still to come (the loaded state stays as it was).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public abstract class LoadedAd
    {
        protected readonly string adUnitId;
        protected bool loaded;
        protected bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Never raised in this stub, so a load never fails, unlike AdMob.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected LoadedAd(string adUnitId)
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

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
