// Unity engine stand-in: the player loop the host drives (scenes, lifecycle, coroutines, time, destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>
		/// Every Step advances time by exactly this amount, scaled by Time.timeScale for game time,
		/// so 30 Steps make one second; in Unity deltaTime follows the real length of each frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
		static List<Coroutine> _routines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
		static Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int _pendingLevel = -1;
		static AsyncOperation _pendingOp;
		static bool _building;
		internal static int _frame;
		static int _phase;
		internal static double _time;
		internal static double _unscaled;
		internal static double _levelLoadTime;
		internal static float _deltaTime;
		internal static int _loadedLevel = -1;

		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// ---- host API ----

		public static void RegisterScene(int buildIndex, Action builder) { _scenes[buildIndex] = builder; }

		public static int LoadedLevel { get { return _loadedLevel; } }

		public static void LoadScene(int buildIndex)
		{
			Action builder;
			if (!_scenes.TryGetValue(buildIndex, out builder))
			{
				Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject root in Roots())
				if (!root._dontDestroy)
					DestroyGameObject(root);
			_loadedLevel = buildIndex;
			_levelLoadTime = _time;
			_building = true;
			try
			{
				// A scene builder that throws is logged, and the objects it made before the throw
				// are still filled and activated.
				builder();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			List<GameObject> loaded = new List<GameObject>();
			foreach (GameObject go in _objects)
				if (go._loading)
					loaded.Add(go);
			Fill(loaded);
			_building = false;
			loaded.Clear();
			foreach (GameObject go in HierarchyOrder())
				if (go._loading)
					loaded.Add(go);
			foreach (GameObject go in loaded)
				go._loading = false;
			foreach (GameObject go in loaded)
				if (go._transform._parent == null || !loaded.Contains(go._transform._parent._gameObject))
					Activate(go);
			ProcessDestroys();
		}

		public static void Step()
		{
			_frame++;
			_unscaled += FrameTime;
			_deltaTime = FrameTime * Time.timeScale;
			_time += _deltaTime;
			Input.NextFrame();
			RunStarts();
			// A frame here calls only Update and LateUpdate, with coroutines in between; Unity
			// also runs FixedUpdate and a physics step, which this loop never does.
			foreach (MonoBehaviour mb in _behaviours.ToArray())
				if (mb._live && mb._started && !mb._destroyed)
					Call(mb, "Update");
			CoroutinePhase();
			foreach (MonoBehaviour mb in _behaviours.ToArray())
				if (mb._live && mb._started && !mb._destroyed)
					Call(mb, "LateUpdate");
			EndOfFramePhase();
			ProcessDestroys();
			if (_pendingLevel >= 0)
			{
				int level = _pendingLevel;
				AsyncOperation op = _pendingOp;
				_pendingLevel = -1;
				_pendingOp = null;
				LoadScene(level);
				if (op != null)
					op._isDone = true;
			}
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Step();
		}

		public static void Reset()
		{
			foreach (GameObject root in Roots())
				DestroyGameObject(root);
			_objects.Clear();
			_behaviours.Clear();
			_startQueue.Clear();
			_routines.Clear();
			_destroys.Clear();
			_scenes.Clear();
			_pendingLevel = -1;
			_pendingOp = null;
			_building = false;
			_frame = 0;
			_phase = 0;
			_time = 0;
			// the real-time clock runs on, as the scripts' static state does (AdSwitcherManager's last show time)
			_levelLoadTime = 0;
			_deltaTime = 0f;
			_loadedLevel = -1;
			Time.timeScale = 1f;
			Input.Clear();
			PlayerPrefs.Forget();
		}

		// ---- registry and hierarchy ----

		internal static void Register(GameObject go)
		{
			go._loading = _building;
			_objects.Add(go);
		}

		internal static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in _objects)
				if (!go._destroyed && go._transform._parent == null)
					roots.Add(go);
			return roots;
		}

		internal static List<GameObject> HierarchyOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in Roots())
				AddTree(root, list);
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go._transform._children)
				AddTree(child._gameObject, list);
		}

		internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// ---- lifecycle ----

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !c._gameObject._loading && c._gameObject.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Call(mb, "Awake");
			}
			if (mb._destroyed || !mb._gameObject.activeInHierarchy)
				return;
			if (mb._enabled && !mb._live)
			{
				mb._live = true;
				Call(mb, "OnEnable");
				if (!mb._started)
					_startQueue.Add(mb);
			}
		}

		internal static void Activate(GameObject go)
		{
			if (go._loading || go._destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb._destroyed)
					Wake(mb);
				if (!go.activeInHierarchy)
					return;
			}
			foreach (Transform child in go._transform._children.ToArray())
				if (child._gameObject._activeSelf)
					Activate(child._gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			if (go._loading || go._destroyed)
				return;
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				mb.StopAllCoroutines();
				if (mb._live)
				{
					mb._live = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go._transform._children.ToArray())
				if (child._gameObject._activeSelf)
					Deactivate(child._gameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb._destroyed || mb._gameObject._loading || !mb._gameObject.activeInHierarchy)
				return;
			if (mb._enabled)
				Wake(mb);
			else if (mb._live)
			{
				mb._live = false;
				Call(mb, "OnDisable");
			}
		}

		static void RunStarts()
		{
			while (_startQueue.Count > 0)
			{
				MonoBehaviour[] queue = _startQueue.ToArray();
				_startQueue.Clear();
				foreach (MonoBehaviour mb in queue)
				{
					if (mb._destroyed || mb._started || !mb._live)
						continue;
					mb._started = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					if (routine != null && mb._gameObject.activeInHierarchy)
						StartRoutine(mb, routine, null);
				}
			}
		}

		// ---- method calls by name ----

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			_methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null)
				return null;
			return Invoke(m, mb, args);
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		public static void LogException(Exception e)
		{
			Debug.LogException(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (mb._destroyed || !mb._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c._owner = mb;
			c._routine = routine;
			c._methodName = methodName;
			mb._coroutines.Add(c);
			_routines.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartByName(MonoBehaviour mb, string methodName, object value, bool withValue)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, withValue ? 1 : 0);
			if (m == null)
				m = FindMethod(mb.GetType(), methodName, withValue ? 0 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
			if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Invoke(m, mb, args);
				return null;
			}
			if (mb._destroyed || !mb._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			return StartRoutine(mb, (IEnumerator)Invoke(m, mb, args), methodName);
		}

		internal static void StopRoutine(Coroutine c)
		{
			c._done = true;
			c._owner._coroutines.Remove(c);
			_routines.Remove(c);
		}

		static void Finish(Coroutine c)
		{
			StopRoutine(c);
			foreach (Coroutine w in c._waiters.ToArray())
				if (!w._done && w._wait == Coroutine.Wait.Child && w._on == c)
					Advance(w);
		}

		static void Advance(Coroutine c)
		{
			if (c._done)
				return;
			c._on = null;
			bool moved;
			try
			{
				moved = c._routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				Finish(c);
				return;
			}
			if (c._done)
				return;
			if (!moved)
			{
				Finish(c);
				return;
			}
			SetWait(c, c._routine.Current);
		}

		static void SetWait(Coroutine c, object y)
		{
			c._yieldFrame = _frame;
			c._yieldPhase = _phase;
			// Any yielded value not matched below, null and plain numbers included, resumes on the
			// next frame's coroutine phase; Unity treats null that way too but gives
			// WaitForFixedUpdate its own fixed-step timing.
			c._wait = Coroutine.Wait.Frame;
			if (y is WaitForSeconds)
			{
				c._wait = Coroutine.Wait.Seconds;
				c._resumeAt = _time + ((WaitForSeconds)y)._seconds;
			}
			else if (y is WaitForEndOfFrame)
				c._wait = Coroutine.Wait.EndOfFrame;
			else if (y is AsyncOperation)
			{
				c._wait = Coroutine.Wait.Async;
				c._on = y;
			}
			else if (y is CustomYieldInstruction)
			{
				c._wait = Coroutine.Wait.Custom;
				c._on = y;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine;
				if (child == null)
					child = StartRoutine(c._owner, (IEnumerator)y, null);
				if (child != null && !child._done)
				{
					c._wait = Coroutine.Wait.Child;
					c._on = child;
					child._waiters.Add(c);
				}
			}
		}

		static void CoroutinePhase()
		{
			_phase++;
			foreach (Coroutine c in _routines.ToArray())
			{
				if (c._done || c._yieldFrame >= _frame)
					continue;
				bool ready = false;
				switch (c._wait)
				{
					case Coroutine.Wait.Frame:
						ready = true;
						break;
					case Coroutine.Wait.Seconds:
						ready = _time >= c._resumeAt - 1e-6;
						break;
					case Coroutine.Wait.Async:
						ready = ((AsyncOperation)c._on)._isDone;
						break;
					case Coroutine.Wait.Custom:
						try
						{
							ready = !((CustomYieldInstruction)c._on).keepWaiting;
						}
						catch (Exception e)
						{
							LogException(e);
							Finish(c);
						}
						break;
				}
				if (ready)
					Advance(c);
			}
		}

		static void EndOfFramePhase()
		{
			_phase++;
			foreach (Coroutine c in _routines.ToArray())
				if (!c._done && c._wait == Coroutine.Wait.EndOfFrame && c._yieldPhase < _phase)
					Advance(c);
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(int buildIndex, bool async)
		{
			_pendingLevel = buildIndex;
			_pendingOp = async ? new AsyncOperation() : null;
			return _pendingOp;
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed)
				return;
			_destroys.Add(new KeyValuePair<Object, double>(obj, _time + delay));
		}

		static void ProcessDestroys()
		{
			List<Object> due = new List<Object>();
			for (int i = 0; i < _destroys.Count; i++)
				if (_destroys[i].Value <= _time + 1e-6)
				{
					due.Add(_destroys[i].Key);
					_destroys.RemoveAt(i--);
				}
			foreach (Object o in due)
				DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o._destroyed)
				return;
			if (o is GameObject)
				DestroyGameObject((GameObject)o);
			else if (o is Transform)
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (o is Component)
			{
				Component c = (Component)o;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.StopAllCoroutines();
					if (mb._live)
					{
						mb._live = false;
						Call(mb, "OnDisable");
					}
					if (mb._awoken)
						Call(mb, "OnDestroy");
					_behaviours.Remove(mb);
				}
				c._gameObject._components.Remove(c);
				c._destroyed = true;
			}
			else
				o._destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go._destroyed)
				return;
			if (go.activeInHierarchy)
				Deactivate(go);
			CallOnDestroy(go);
			if (go._transform._parent != null)
				go._transform._parent._children.Remove(go._transform);
			MarkDestroyed(go);
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb._awoken && !mb._destroyed)
				{
					mb._awoken = false;
					Call(mb, "OnDestroy");
				}
			}
			foreach (Transform child in go._transform._children.ToArray())
				CallOnDestroy(child._gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go._destroyed = true;
			_objects.Remove(go);
			foreach (Component c in go._components)
			{
				c._destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.StopAllCoroutines();
					_behaviours.Remove(mb);
				}
			}
			foreach (Transform child in go._transform._children.ToArray())
				MarkDestroyed(child._gameObject);
		}
	}
}
