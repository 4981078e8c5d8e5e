// Unity engine stand-in: UnityEngine.Object (names, Instantiate, Destroy, DontDestroyOnLoad, destroyed == null).

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal int _instanceId = ++_nextId;

		internal static int NextId() { return ++_nextId; }
		internal string _name = "";
		internal bool _destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c._gameObject != null ? c._gameObject._name : _name; }
			set { Component c = this as Component; if (c != null && c._gameObject != null) c._gameObject._name = value; else _name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return _instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			// For a child target this marks the root of its hierarchy, where Unity does nothing
			// but warn that DontDestroyOnLoad works only on root objects.
			if (go != null)
				go.transform.root.gameObject._dontDestroy = true;
		}
	}
}
