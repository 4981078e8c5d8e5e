// Unity Ads rewarded video; returns false when no video is ready, so the caller can try another network.
using System;
using UnityEngine.Advertisements;

namespace TalbeMex
{
	public class UnityAdsManager
	{
		const string REWARDED_VIDEO_PLACEMENT = "rewardedVideo";

		public static bool ShowRewardVideo(Action<ShowResult> resultCallback)
		{
			if (!Advertisement.IsReady(REWARDED_VIDEO_PLACEMENT))
				return false;

			ShowOptions options = new ShowOptions();
			options.resultCallback = resultCallback;
			Advertisement.Show(REWARDED_VIDEO_PLACEMENT, options);
			return true;
		}
	}
}
