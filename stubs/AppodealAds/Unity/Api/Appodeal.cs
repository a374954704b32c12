// Stand-in for the ad network's Unity API (Appodeal). No network: the types that were initialized count
// as loaded unless a host holds them back as still loading, what is shown is recorded for a host to
// read, and a rewarded video plays through at once, calling the listener's shown, finished and closed.
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int SKIPPABLE_VIDEO = 2;
		public const int BANNER = 4;
		public const int BANNER_BOTTOM = 8;
		public const int REWARDED_VIDEO = 128;

		static int initialized;
		static IRewardedVideoAdListener rewardedListener;

		/// <summary>Host setting: the ad types that have not finished loading yet.</summary>
		public static int loading;
		/// <summary>Host reading: the ad types shown, in order.</summary>
		public static readonly List<int> shown = new List<int>();
		/// <summary>Host reading: the ad types hidden, in order.</summary>
		public static readonly List<int> hidden = new List<int>();

		public static void initialize(string appKey, int adTypes) { initialized |= adTypes; }
		public static void confirm(int adTypes) { }
		public static void disableLocationPermissionCheck() { }
		public static void hide(int adTypes) { hidden.Add(adTypes); }
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedListener = listener; }

		public static bool isLoaded(int adTypes)
		{
			if (adTypes == BANNER_BOTTOM) adTypes = BANNER;
			return (initialized & ~loading & adTypes) != 0;
		}

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes)) return false;
			shown.Add(adTypes);
			if (adTypes == REWARDED_VIDEO && rewardedListener != null)
			{
				rewardedListener.onRewardedVideoShown();
				rewardedListener.onRewardedVideoFinished(1, "reward");
				rewardedListener.onRewardedVideoClosed();
			}
			return true;
		}

		/// <summary>Host call: forgets what was initialized, loading, shown and registered.</summary>
		public static void Reset()
		{
			initialized = 0;
			loading = 0;
			rewardedListener = null;
			shown.Clear();
			hidden.Clear();
		}
	}
}
