/*
 * Keeps one persistent Chartboost manager that switches a linked SDK object on and off along with
 * its own enabled state, and shows interstitial ads by location name. Init_Locations waits the
 * given delay, then caches an interstitial for each configured location plus the default more-apps
 * page. ShowInterstitial attaches one-shot handlers to the SDK's static events, each of which
 * removes itself when it fires. It then shows a cached ad at once or waits for this location's
 * cache event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ChartboostSDK;

namespace TalbeMex
{
	public class ChartboostManager : MonoBehaviour
	{
		private static ChartboostManager _instance;
		public static ChartboostManager instance {
			get {
				return _instance;
			}
		}

		public GameObject _chartboostComponentObject;

		public string[] _locations;

		/// <summary>
		/// A duplicate instance is destroyed and returns before its SDK object is activated below.
		/// </summary>
		void Awake ()
		{
			if (_instance == null) {
				_instance = this;
				DontDestroyOnLoad (gameObject);
			} else {
				Destroy (gameObject);
				return;
			}

			if (_chartboostComponentObject != null) {
				_chartboostComponentObject.SetActive (true);
			}
		}

		/// <summary>
		/// OnEnable and OnDisable keep the SDK object's active state matching this component's
		/// enabled state.
		/// </summary>
		void OnEnable ()
		{
			if (_chartboostComponentObject != null) {
				_chartboostComponentObject.SetActive (true);
			}
		}

		void OnDisable ()
		{
			if (_chartboostComponentObject != null) {
				_chartboostComponentObject.SetActive (false);
			}
		}

		void Start ()
		{
		}

		IEnumerator Init_Locations(float delayTime)
		{
			yield return new WaitForSeconds (delayTime);

			foreach (string locationName in _locations) {
				Chartboost.cacheInterstitial(CBLocation.locationFromName (locationName));
			}

			Chartboost.cacheMoreApps (CBLocation.Default);
		}

		public static void ShowInterstitial(string locationName)
		{
			// Each handler is declared as null first so that its own body can unsubscribe it the
			// first time the event fires.
			Func<CBLocation, bool> onShouldDisplayInterstitial = null;
			onShouldDisplayInterstitial = delegate (CBLocation loc) {
				Debug.Log ("[ChartboostManager - ShowInterstitial] onShouldDisplayInterstitial");
				Chartboost.shouldDisplayInterstitial -= onShouldDisplayInterstitial;

				// Returning true lets the SDK go ahead and display the interstitial.
				return true;
			};

			Action<CBLocation> onDidDismissInterstitial = null;
			onDidDismissInterstitial = delegate (CBLocation loc) {
				Debug.Log ("[ChartboostManager - ShowInterstitial] onDidDismissInterstitial");

				Chartboost.didDismissInterstitial -= onDidDismissInterstitial;
			};

			Action<CBLocation, CBImpressionError> onDidFailToLoadInterstitial = null;
			onDidFailToLoadInterstitial = delegate (CBLocation loc, CBImpressionError error) {
				// The "D" format writes the error's numeric enum value instead of its name.
				Debug.Log (string.Format("[ChartboostManager - ShowInterstitial] onDidFailToLoadInterstitial (ErrorNumber {0})", error.ToString("D")));

				Chartboost.didFailToLoadInterstitial -= onDidFailToLoadInterstitial;
			};

			Chartboost.shouldDisplayInterstitial += onShouldDisplayInterstitial;
			Chartboost.didDismissInterstitial += onDidDismissInterstitial;
			Chartboost.didFailToLoadInterstitial += onDidFailToLoadInterstitial;

			CBLocation location = CBLocation.locationFromName (locationName);
			bool has = Chartboost.hasInterstitial (location);
			Debug.Log (string.Format("[ChartboostManager - hasInterstitial] {0}", has.ToString()));

			// A cached ad is shown immediately. Otherwise the cache event for this location shows
			// it; cache events for other locations are passed over.
			if (has == true) {
				Chartboost.showInterstitial (location);
			} else {
				Action<CBLocation> onDidCacheInterstitial = null;
				onDidCacheInterstitial = delegate (CBLocation loc) {
					if (loc != location)
						return;

					// The handler is removed before showing, so a later cache event for the same
					// location cannot show a second ad from this call.
					Chartboost.didCacheInterstitial -= onDidCacheInterstitial;

					Chartboost.showInterstitial (location);
				};

				Chartboost.didCacheInterstitial += onDidCacheInterstitial;
			}
		}
	}
}
