/*
 * Declares callback contracts for ad events and holds no state or call order of its own. One
 * internal interface has methods named Fire, and public listener interfaces cover banners,
 * interstitials, rewarded and non-skippable video, plus a callback for permission results.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    internal interface IAdListener
    {
        void FireRewardUser(int amount);

        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }

    public interface IBannerAdListener
    {
        void onBannerLoaded();

        void onBannerFailedToLoad();

        void onBannerShown();

        void onBannerClicked();
    }

    public interface IPermissionGrantedListener
    {
        /// <summary>
        /// Each permission response arrives as a bare int result code; this file does not define
        /// its values.
        /// </summary>
        void writeExternalStorageResponse(int result);

        void accessCoarseLocationResponse(int result);
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();

        void onRewardedVideoFailedToLoad();

        void onRewardedVideoShown();

        /// <summary>
        /// Of the finish callbacks, only the rewarded one carries data (an amount and a name);
        /// onNonSkippableVideoFinished takes no arguments.
        /// </summary>
        void onRewardedVideoFinished(int amount, string name);

        void onRewardedVideoClosed();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();

        void onNonSkippableVideoFailedToLoad();

        void onNonSkippableVideoShown();

        void onNonSkippableVideoFinished();

        void onNonSkippableVideoClosed();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();

        void onInterstitialFailedToLoad();

        void onInterstitialShown();

        void onInterstitialClosed();

        void onInterstitialClicked();
    }
}
