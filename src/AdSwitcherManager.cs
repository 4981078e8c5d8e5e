/*
 * Keeps one persistent instance that runs rewarded video ads from two networks, Unity Ads and
 * AdColony, choosing between them in turn. Show limits how often requests go through, saves the
 * current audio volume and the caller's callbacks in static fields, and asks AdUtils to load a
 * reward video. RealShow picks a network from a shared counter and falls back to the other network
 * once if the first choice fails. It restores the saved volume before reporting completion or
 * failure.
 */
using UnityEngine;

using System;

using TalbeMex;
using UnityEngine.Advertisements;

public class AdSwitcherManager : MonoBehaviour
{
	static int index = 0;

	static AdSwitcherManager _instance;

	public static AdSwitcherManager instance {
		get {
			return _instance;
		}
	}

	static float preVolume = 0;

	static float lastShowTime = 0;

	public static Action completedCallback;
	public static Action failedCallback;

	void Awake ()
	{
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	void Start ()
	{
		
	}

	static void UpIndex()
	{
		index++;
	}

	public static void Show(Action completedCallback = null, Action failedCallback = null, int forceSelect = -1)
	{
		// Calls within 10 seconds of the last accepted call are dropped silently and neither
		// callback runs. For example, a call at 25.0 after one accepted at 18.0 returns here.
		if (Time.unscaledTime - lastShowTime < 10)
			return;

		Debug.Log ("[AdSwitcherManager.cs] Show Begin");

		preVolume = AudioListener.volume;
		lastShowTime = Time.unscaledTime;

			AdSwitcherManager.completedCallback = completedCallback;
			AdSwitcherManager.failedCallback = failedCallback;

			AdUtils.loadRewardVideoAd ();
	}

	static void RealShow(Action completedCallback = null, Action failedCallback = null, int forceSelect = -1)
	{
		// With no forced choice, the counter alternates networks: index 4 gives 0 (Unity Ads) and
		// index 5 gives 1 (AdColony). A forced value is used as it is, and it also marks the call
		// as a fallback attempt.
		int current = forceSelect != -1 ? forceSelect : index % 2;

		Action<ShowResult> unityadsCallback = delegate(ShowResult result) {
			switch (result) {
			case ShowResult.Failed: 
				{
					// Only an unforced first attempt retries with the other network. A fallback
					// that also fails therefore ends in failedCallback instead of bouncing between
					// networks.
					if (forceSelect == -1 && current == 0) {
						RealShow (completedCallback, failedCallback, 1);
					} else {
						AudioListener.volume = preVolume;

						UpIndex ();

						if (failedCallback != null)
							failedCallback ();
					}
					break;
				}

			case ShowResult.Skipped:
				{
					UpIndex ();
					AudioListener.volume = 1;
					break;
				}

			case ShowResult.Finished:
				{
					AudioListener.volume = preVolume;

					UpIndex ();

					if (completedCallback != null)
						completedCallback ();
					break;
				}
			}
		};

		Action<AdColonyAd> adcolonyCallback = delegate(AdColonyAd info) {
			AudioListener.volume = preVolume;

			UpIndex ();

			if (info.shown == true) {
				if (completedCallback != null)
					completedCallback ();
			} else {
				if (failedCallback != null)
					failedCallback ();
			}
		};

		Action adcolonyCallback_Failed = delegate() {
			if (forceSelect == -1 && current == 1) {
				RealShow (completedCallback, failedCallback, 0);
			} else {
				AudioListener.volume = preVolume;

				UpIndex ();

				if (failedCallback != null)
					failedCallback ();
			}
		};

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			switch (current) {
			case 0: 
				{
					// A false return means Unity Ads could not start a video, so AdColony is tried
					// straight away.
					if (UnityAdsManager.ShowRewardVideo (unityadsCallback) == false) {
						RealShow (completedCallback, failedCallback, 1);
					}

					break;
				}

			case 1: 
				{
					// The game's audio is muted while AdColony plays. Each AdColony outcome,
					// shown, not shown or no video found, sets the volume back to the value saved
					// in Show.
					AudioListener.volume = 0;

					AdColonyManager.Show ("Default", adcolonyCallback, adcolonyCallback_Failed);

					break;
				}
			}
		} else {
			AudioListener.volume = 1;

			if (failedCallback != null)
				failedCallback ();
		}
	}

	public static void ShowGold(Action completedCallback = null, Action failedCallback = null, int forceSelect = -1)
	{
	}

	public static void ShowCoin(Action completedCallback = null, Action failedCallback = null, int forceSelect = -1)
	{
	}

	public static void ShowRestart(Action completedCallback = null, Action failedCallback = null, int forceSelect = -1)
	{
	}
}
