// Unity engine stand-in: Input and KeyCode (keys pressed by the host, one frame down, released the next).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		D = 100,
		Z = 122
	}

	public static class Input
	{
		static List<KeyCode> _queued = new List<KeyCode>();
		static List<KeyCode> _down = new List<KeyCode>();
		static List<KeyCode> _up = new List<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

		internal static void Press(KeyCode key) { _queued.Add(key); }

		internal static void NextFrame()
		{
			_up = _down;
			_down = _queued;
			_queued = new List<KeyCode>();
		}

		internal static void Clear()
		{
			_queued.Clear();
			_down.Clear();
			_up.Clear();
		}
	}
}
