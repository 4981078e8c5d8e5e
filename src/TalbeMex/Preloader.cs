// The loading indicator shown while an ad is being fetched.
using UnityEngine;

namespace TalbeMex
{
	public class Preloader
	{
		public static void HidePreloader()
		{
			Debug.Log("[Preloader] HidePreloader");
		}
	}
}
