// Unity engine stand-in: Component, Behaviour and MonoBehaviour (lifecycle is run by Engine; coroutines here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject._transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour)
					Engine.EnabledChanged((MonoBehaviour)this);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _live;
		internal bool _started;
		internal List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return Engine.StartByName(this, methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartByName(this, methodName, value, true); }

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if (c._routine == routine)
					Engine.StopRoutine(c);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine._owner == this)
				Engine.StopRoutine(routine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if (c._methodName == methodName)
					Engine.StopRoutine(c);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
				Engine.StopRoutine(c);
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
