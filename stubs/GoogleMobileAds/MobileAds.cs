// Stand-in for Google Mobile Ads (AdMob): the SDK's start-up call and the small values passed to and from
// the ads (request, size, position, load failure, reward). No network.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here; the real SDK starts its ad services.
        /// </summary>
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        AdSize() { }

        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    // Never raised: the stand-in's loads always succeed.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class Reward : EventArgs
    {
        internal Reward(string type, double amount)
        {
            Type = type;
            Amount = amount;
        }

        public string Type { get; }
        public double Amount { get; }
    }
}
