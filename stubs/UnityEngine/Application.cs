// Unity engine stand-in: Application (platform Android, scene loading, persistent data in GAME_SAVE_DIR) and Handheld.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		English = 10,
		Korean = 23
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			// Only Korean or English; Unity reports many more.
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
		}

		/// <summary>
		/// Always Android here; Unity reports the running platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(int index) { Engine.RequestLoad(index, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, true); }

		/// <summary>
		/// Only logs; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}
}
