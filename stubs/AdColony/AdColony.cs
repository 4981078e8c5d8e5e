// Stands in for the AdColony SDK (AdColony, AdColonyAd): every zone has a video (unless a test sets NoFill), which "plays" for a few seconds of game time (unscaled), then reports it was shown.
using System;
using System.Collections;
using UnityEngine;

public class AdColonyAd
{
	public bool shown;
}

public class AdColony
{
	public const float VideoSeconds = 3f;

	public delegate void VideoFinishedWithInfoDelegate(AdColonyAd ad_shown);

	public static event VideoFinishedWithInfoDelegate OnVideoFinishedWithInfo;

	static AdColonyVideo _video;

	// A test sets this: the network has no video to give (no fill), so no zone has one available.
	public static bool NoFill;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Console.WriteLine("[AdColony] Configure " + app_version + " " + app_id + " zones " + string.Join(",", zone_ids));
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		Console.WriteLine("[AdColony] IsVideoAvailable " + zone_id + ": " + !NoFill);
		return !NoFill;
	}

	public static bool ShowVideoAd(string zone_id)
	{
		Console.WriteLine("[AdColony] ShowVideoAd " + zone_id + ": playing for " + VideoSeconds + "s");
		if (_video == null)
		{
			GameObject go = new GameObject("AdColonyVideo");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_video = go.AddComponent<AdColonyVideo>();
		}
		_video.StartCoroutine(Play(zone_id));
		return true;
	}

	static IEnumerator Play(string zone_id)
	{
		float end = Time.unscaledTime + VideoSeconds;
		while (Time.unscaledTime < end)
			yield return null;
		Console.WriteLine("[AdColony] " + zone_id + ": shown");
		if (OnVideoFinishedWithInfo != null)
			OnVideoFinishedWithInfo(new AdColonyAd { shown = true });
	}
}

public class AdColonyVideo : MonoBehaviour
{
}
