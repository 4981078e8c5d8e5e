// Stands in for Unity Ads (UnityEngine.Advertisements): a video "plays" for a few seconds of game time (unscaled), then reports Finished.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public const float VideoSeconds = 3f;

		static bool _isShowing;
		static UnityAdsVideo _video;

		// The setting ADS_NO_FILL=1 (or a test) sets this: the network has no video to give (no fill), so nothing is ready.
		public static bool NoFill = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";

		public static bool isShowing { get { return _isShowing; } }

		public static bool IsReady(string placementId)
		{
			Console.WriteLine("[UnityAds] IsReady " + placementId + ": " + (!_isShowing && !NoFill));
			return !_isShowing && !NoFill;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[UnityAds] Show " + placementId + ": playing for " + VideoSeconds + "s");
			if (_video == null)
			{
				GameObject go = new GameObject("UnityAdsVideo");
				Object.DontDestroyOnLoad(go);
				_video = go.AddComponent<UnityAdsVideo>();
			}
			_isShowing = true;
			_video.StartCoroutine(Play(placementId, options));
		}

		static IEnumerator Play(string placementId, ShowOptions options)
		{
			float end = Time.unscaledTime + VideoSeconds;
			while (Time.unscaledTime < end)
				yield return null;
			_isShowing = false;
			Console.WriteLine("[UnityAds] " + placementId + ": Finished");
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}

	public class UnityAdsVideo : MonoBehaviour
	{
	}
}
