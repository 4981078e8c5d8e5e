// Ad helper: the rewarded video reports to AdSwitcherManager's callbacks, interstitials between screens go to Chartboost.
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using TalbeMex;

public class AdUtils
{
	// Nothing in the game sells ad removal.
	public static bool getIsRemoveAd()
	{
		return false;
	}

	public static void loadRewardVideoAd()
	{
		// The callbacks are taken now, so a later Show cannot redirect the result of this video.
		Action completedCallback = AdSwitcherManager.completedCallback;
		Action failedCallback = AdSwitcherManager.failedCallback;

		bool shown = UnityAdsManager.ShowRewardVideo(delegate (ShowResult result) {
			if (result == ShowResult.Finished) {
				if (completedCallback != null)
					completedCallback();
			} else if (failedCallback != null) {
				failedCallback();
			}
		});

		if (!shown && failedCallback != null)
			failedCallback();
	}

	public static void loadInterstitialAdBetweenScreens(string callerObjectName)
	{
		ChartboostManager.ShowInterstitial(callerObjectName);
	}

	public static void startSession()
	{
		Debug.Log("[AdUtils] startSession");
	}

	public static void finishSession()
	{
		Debug.Log("[AdUtils] finishSession");
	}

	public static void pauseGame()
	{
		Debug.Log("[AdUtils] pauseGame");
	}
}
