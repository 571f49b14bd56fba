// Stand-in for Google Mobile Ads (AdMob): the plug-in's hidden object that hands the SDK's events
// to the game on a later frame, from an Update, as the plug-in does on Unity's main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds
{
    internal sealed class AdEventRunner : MonoBehaviour
    {
        static AdEventRunner runner;

        readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>();
        int updates;

        // Runs the action in an Update of a later frame: two of this object's updates on, so never the current frame.
        internal static void Later(Action action)
        {
            if (runner == null)
            {
                GameObject holder = new GameObject("GoogleMobileAds (stand-in)");
                DontDestroyOnLoad(holder);
                runner = holder.AddComponent<AdEventRunner>();
            }
            runner.queued.Add(new KeyValuePair<int, Action>(runner.updates + 2, action));
        }

        void Update()
        {
            updates++;
            for (int k = 0; k < queued.Count; )
            {
                if (queued[k].Key > updates) { k++; continue; }
                Action action = queued[k].Value;
                queued.RemoveAt(k);
                action();
            }
        }
    }
}
