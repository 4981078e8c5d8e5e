// Unity engine stand-in: Time (simulated; each frame is 1/30 s of real time).
namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;

		public static float time { get { return (float)Engine._time; } }
		public static float deltaTime { get { return Engine._deltaTime; } }
		public static float unscaledTime { get { return (float)Engine._unscaled; } }
		public static float realtimeSinceStartup { get { return (float)Engine._unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine._time - Engine._levelLoadTime); } }
		/// <summary>
		/// Fixed at 0.02 and read-only here; Unity lets scripts set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}
	}
}
