// Stands in for the Chartboost SDK (ChartboostSDK): interstitials are always cached; showing one asks shouldDisplayInterstitial, then it closes at once.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		static Dictionary<string, CBLocation> _locations = new Dictionary<string, CBLocation>();
		string _name;

		CBLocation(string name) { _name = name; }

		public static readonly CBLocation Default = locationFromName("Default");

		public static CBLocation locationFromName(string name)
		{
			CBLocation location;
			if (!_locations.TryGetValue(name, out location))
			{
				location = new CBLocation(name);
				_locations[name] = location;
			}
			return location;
		}

		public override string ToString() { return _name; }
	}

	public enum CBImpressionError
	{
	}

	public class Chartboost
	{
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;

		/// <summary>
		/// A cache never fails here, so didFailToLoadInterstitial is never raised.
		/// </summary>
		public static void cacheInterstitial(CBLocation location)
		{
			Console.WriteLine("[Chartboost] cacheInterstitial " + location);
			if (didCacheInterstitial != null)
				didCacheInterstitial(location);
		}

		public static void cacheMoreApps(CBLocation location)
		{
			Console.WriteLine("[Chartboost] cacheMoreApps " + location);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			Console.WriteLine("[Chartboost] hasInterstitial " + location);
			return true;
		}

		/// <summary>
		/// The SDK displays the ad and calls didDismissInterstitial only when the user closes it.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
			{
				Console.WriteLine("[Chartboost] showInterstitial " + location + ": not displayed");
				return;
			}
			Console.WriteLine("[Chartboost] showInterstitial " + location + ": shown and closed");
			if (didDismissInterstitial != null)
				didDismissInterstitial(location);
		}

		public static void showMoreApps(CBLocation location)
		{
			Console.WriteLine("[Chartboost] showMoreApps " + location);
		}
	}
}
