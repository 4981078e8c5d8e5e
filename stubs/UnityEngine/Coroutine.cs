// Unity engine stand-in: Coroutine, yield instructions and AsyncOperation (the scheduler is in Engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Child, Async, Custom }

		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _methodName;
		internal bool _done;
		internal Wait _wait;
		internal int _yieldFrame;
		internal int _yieldPhase;
		internal double _resumeAt;
		internal object _on;
		internal List<Coroutine> _waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds
	{
		internal float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation
	{
		internal bool _isDone;

		/// <summary>
		/// Only isDone is offered here; Unity's AsyncOperation also has progress,
		/// allowSceneActivation and a completed event.
		/// </summary>
		public bool isDone { get { return _isDone; } }
	}
}
