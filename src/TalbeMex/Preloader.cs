using UnityEngine;

namespace TalbeMex
{
	/// <summary>
	/// The loading indicator shown while an ad is being fetched.
	/// </summary>
	public class Preloader
	{
		public static void HidePreloader()
		{
			Debug.Log("[Preloader] HidePreloader");
		}
	}
}
