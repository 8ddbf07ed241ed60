// Stand-in for the ad networks' side (AdMob, Audience Network): no ads are served. A load succeeds
// when the ad unit id is not empty and fails with a message when it is; the result reaches the
// handlers on a later frame, on the main thread. A shown ad prints that it is on screen.
using System;
using UnityEngine;

namespace AdStandIn
{
    public static class Viewer
    {
        /// <summary>The host's choice: whether the viewer watches a rewarded ad to the end.</summary>
        public static bool watchesToEnd = true;
    }

    internal class AdUnit
    {
        readonly string kind, id;
        bool loaded;

        public AdUnit(string kind, string id)
        {
            this.kind = kind;
            this.id = id;
        }

        public void Load(Action loadedHandler, Action<string> failedHandler)
        {
            loaded = false;
            Console.WriteLine("Ad stand-in: " + kind + " " + id + " requested");
            Host.Post(() =>
            {
                if (string.IsNullOrEmpty(id))
                {
                    Console.WriteLine("Ad stand-in: " + kind + " failed to load");
                    failedHandler("No ad unit id");
                    return;
                }
                loaded = true;
                Console.WriteLine("Ad stand-in: " + kind + " " + id + " loaded");
                loadedHandler();
            });
        }

        /// <summary>Prints the ad on screen and raises the watch's events on a later frame.</summary>
        public bool Show(Action watch)
        {
            if (!loaded)
                return false;
            loaded = false;
            Console.WriteLine("Ad stand-in: " + kind + " " + id + " on screen");
            Host.Post(watch);
            return true;
        }
    }
}
