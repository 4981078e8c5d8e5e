// The game scene's Ads part.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildAds()
	{
	}
}
