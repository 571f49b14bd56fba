// Stand-in for Google Mobile Ads (AdMob): a banner ad. LoadAd reports OnAdLoaded on a later frame;
// Show puts the loaded banner on screen (a log line). No network.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView : LoadedAd
    {
        // A banner opens, closes and leaves the app only when the player taps it: never, here.
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
        {
        }

        public void Show()
        {
            if (destroyed || !loaded) return;
            Debug.Log("[AdMob] banner " + adUnitId + " shown");
        }

        public void Hide()
        {
        }
    }
}
