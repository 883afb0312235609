namespace FenvaDex.Union {
    using System;
    using UnityEngine;

    /// <summary>
    /// Ad slot type.
    /// </summary>
    public enum AdSlotType
    {
        /// <summary>
        /// Banner ads
        ///     Banner ad template, no custom rendering,
        ///     return ad object <see cref="ExpressAd"/>,
        ///     which can be called directly after obtaining ad delivered successfully.
        /// </summary>
        Banner,

        /// <summary>
        /// Interaction Ad
        ///     Interaction ad template, no custom rendering,
        ///     return ad object <see cref="ExpressAd"/>,
        ///     and call after getting back counter expenses success.
        /// </summary>
        InteractionAd,

        /// <summary>
        /// Splash-screen advertising
        ///     Splash-screen rendering is not controlled by the user and
        ///     needs to be embedded in the layout.
        ///     && always shows ad and countdown,
        ///     and must be called after receiving back counter expenses successfully.
        /// </summary>
        /// <remarks>
        /// It must have an ad UI container,
        /// which is set through <see cref="SplashAd.SetAdContainer"/>.
        /// </remarks>
        Splash,

        /// <summary>
        /// Cached Splash-screen advertising
        /// </summary>
        /// <remarks>
        /// Pick out the best creative that meets the ad specifications,
        /// cache the materials in advance and use them directly.
        /// (Return to the cocos free version and not to be opened for careless cooperation.)
        /// </remarks>
        CachedSplash,

        /// <summary>
        /// General form Feed ads
        /// </summary>
        Feed,

        /// <summary>
        /// Reward Ad
        /// </summary>
        RewardVideo,

        /// <summary>
        /// Full screen video advertising
        /// </summary>
        FullScreenVideo,

        /// <summary>
        /// Draw ads
        /// </summary>
        DrawFeed
    }

    internal static class AdSlotTypeAndroid {
        /// <summary>
        /// The Android codes differ from the enum positions. There is no 6, so RewardVideo maps to
        /// 7 although its ordinal is 5. Casting the enum to int therefore gives wrong codes for the
        /// last three members. A new member needs its own case here, or it throws
        /// NotSupportedException.
        /// </summary>
        public static int ToAndroid(this AdSlotType type) {
            switch (type) {
                case AdSlotType.Banner:
                    return 1;
                case AdSlotType.InteractionAd:
                    return 2;
                case AdSlotType.Splash:
                    return 3;
                case AdSlotType.CachedSplash:
                    return 4;
                case AdSlotType.Feed:
                    return 5;
                case AdSlotType.RewardVideo:
                    return 7;
                case AdSlotType.FullScreenVideo:
                    return 8;
                case AdSlotType.DrawFeed:
                    return 9;
                default:
                    throw new NotSupportedException(string.Format("Unknown AdSlotType: {0}", type));
            }
        }
    }
}
