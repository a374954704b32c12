/*
 * Sets up Appodeal ads at scene start and, on most starts, shows an interstitial and an optional
 * bottom banner, retrying every 3 seconds until both are shown. It also plays a rewarded video on
 * request, and when one finishes it opens a level hint through InGameMenuHintButton.ShowHint.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdManager : MonoBehaviour, IRewardedVideoAdListener
{
	public bool banner;
	int adType;
	/// <summary>
	/// Cleared once the interstitial has been shown, or when the chance roll fails.
	/// </summary>
	bool ad = true;
	public float possibility = 1;

	void Start()
	{
		string appKey = "YOUR_APPODEAL_APP_KEY";
		Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);
		Appodeal.disableLocationPermissionCheck();
		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
		adType = Appodeal.INTERSTITIAL;
		if (!banner)
		{
			Appodeal.hide(Appodeal.BANNER);
		}

		Appodeal.setRewardedVideoCallbacks(this);
		// "y" skips ads for this one start and is reset to "n".
		if (PlayerPrefs.GetString("skipAdThisTime", "n") != "y")
		{
			if (possibility < 1)
			{
				// A show chance below 1 is rolled once per start; 0.3 shows ads on about 30% of
				// starts.
				ad = possibility > Random.value;
			}
			if (PlayerPrefs.GetString("bdfy34754bb7e", "n") == "n" && ad && Application.internetReachability != NetworkReachability.NotReachable)
			{
				CheckAndShowAd();
			}
		} else
		{
			PlayerPrefs.SetString("skipAdThisTime", "n");
		}
	}

	void CheckAndShowAd()
	{
		if (ad && Appodeal.isLoaded(adType))
		{
			Appodeal.show(adType);
			ad = false;
		}
		if (banner && Appodeal.isLoaded(Appodeal.BANNER))
		{
			Appodeal.show(Appodeal.BANNER_BOTTOM);
			banner = false;
		}
		// Reschedules itself while either ad is still pending and stops once both flags are false.
		if (ad || banner)
		{
			Invoke("CheckAndShowAd", 3);
		}
	}

	public void ShowVideo()
	{
		Appodeal.show(Appodeal.REWARDED_VIDEO);
	}

	#region rewardedvideo callback handlers
	public void onRewardedVideoLoaded() { }
	public void onRewardedVideoFailedToLoad() { }
	public void onRewardedVideoClosed() { }
	public void onRewardedVideoFinished(int amount, string name) {
        InGameMenuHintButton.ShowHint();
	}
	public void onRewardedVideoShown() { }
	#endregion
}
