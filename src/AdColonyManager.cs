using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;

using System;

/// <summary>
/// Keeps a single instance across scene loads; the static helpers below read its fields through
/// _instance, so they need it to exist.
/// </summary>
public class AdColonyManager : MonoBehaviour
{

	private static AdColonyManager _instance;

	public static AdColonyManager instance {
		get {
			return _instance;
		}
	}

	public string _appVersion;

	public string _store;

	/// <summary>
	/// Always returns the Android id; the setter discards assignments and _appId_iOS is never read
	/// here.
	/// </summary>
	public string _appId {
		get {
			return _appId_AOS;
		}
		private set { }
	}

	public string _appId_iOS;
	public string _appId_AOS;

	public ZoneId[] _zoneIds;

	[Serializable]
	public struct ZoneId
	{
		public string zoneName;
		public string zoneId_iOS;
		public string zoneId_AOS;
	}

	/// <summary>
	/// Returns the Android zone id of the first entry whose name matches, or an empty string when
	/// no entry matches.
	/// </summary>
	public static string GetZoneIdFromName(string zoneName)
	{
		string zoneId = string.Empty;

		for (int i=0; i<_instance._zoneIds.Length; i++) {
			if (_instance._zoneIds [i].zoneName == zoneName) {
				zoneId = _instance._zoneIds [i].zoneId_AOS;
				break;
			}
		}

		return zoneId;
	}

	string[] GetZoneIds()
	{
		// The result always has exactly one id per entry of _zoneIds, in the same order.
		string[] zoneIds = new string[_zoneIds.Length];

		for (int i=0; i<zoneIds.Length; i++) {
			zoneIds [i] = _zoneIds [i].zoneId_AOS;
		}

		return zoneIds;
	}

	void Awake ()
	{
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	void init()
	{
		AdColony.Configure (_appVersion, _appId, GetZoneIds());
	}

	void Start ()
	{
		
	}

	public static void Show(string zoneName, Action<AdColonyAd> successCallback = null, Action failedCallback = null)
	{
		// Declared before assignment so the handler can unsubscribe itself after the first
		// finished video (or be removed when no video is found), which keeps handlers from piling
		// up across calls.
		AdColony.VideoFinishedWithInfoDelegate onVideoFinishedWithInfo = null;
		onVideoFinishedWithInfo = delegate(AdColonyAd info) {
			AdColony.OnVideoFinishedWithInfo -= onVideoFinishedWithInfo;

			if (successCallback != null)
				successCallback(info);
		};

		AdColony.OnVideoFinishedWithInfo += onVideoFinishedWithInfo;

		string zoneId = GetZoneIdFromName (zoneName);

		// Three checks one second apart; the handler is removed and failedCallback runs only
		// after the last check finds no video.
		_instance.StartCoroutine (_instance.CoRetryShow (zoneId, 3, 1, delegate() {
			AdColony.OnVideoFinishedWithInfo -= onVideoFinishedWithInfo;

			if (failedCallback != null)
				failedCallback();
		}));
	}

	IEnumerator CoRetryShow(string zoneId, int retryCount, float delay, Action failedCallback = null)
	{
		for (int i=0; i<retryCount; i++) {
			if (AdColony.IsVideoAvailable (zoneId)) {
				Debug.Log (string.Format("[AdColonyManager - Show - retryCount {0}] ZoneId : ", i + 1) + zoneId);

				Debug.Log ("Show");
				AdColony.ShowVideoAd (zoneId);

				break;
			} else {
				// The failure callback fires before the final wait, so the coroutine ends about
				// one second after reporting failure.
				if (i == retryCount - 1 && failedCallback != null) {
					failedCallback ();
				}

				yield return new WaitForSeconds (delay);
			}
		}
	}
	public void VideoStartedDelegate()
	{
		TalbeMex.Preloader.HidePreloader ();
	}

	void Update ()
	{

	}
}
