// Unity engine stand-in: GameObject (components, active state, tags, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _dontDestroy;
		internal bool _loading;
		string _tag = "Untagged";

		public GameObject(string name)
		{
			_name = name;
			// Every object gets a RectTransform here, where Unity gives a GameObject made this way
			// a plain Transform.
			_transform = new RectTransform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._gameObject._activeSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
			{
				if (now)
					Engine.Activate(this);
				else
					Engine.Deactivate(this);
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			Component c = FindLocal(type);
			// With no match this falls back to Engine.BlankPart instead of returning null as Unity
			// does.
			return c != null ? c : Engine.BlankPart(this, type);
		}

		internal Component FindLocal(Type type)
		{
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			Component c = FindInChildren(typeof(T), false);
			// Same fallback to Engine.BlankPart where Unity would give null.
			return (T)(object)(c != null ? c : Engine.BlankPart(this, typeof(T)));
		}

		internal Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = FindLocal(type);
			if (c != null)
				return c;
			foreach (Transform child in _transform._children.ToArray())
			{
				if (!includeInactive && !child._gameObject._activeSelf)
					continue;
				c = child._gameObject.FindInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			if (activeInHierarchy)
				CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list)
		{
			foreach (Component c in _components)
				if (!c._destroyed && c is T)
					list.Add((T)(object)c);
			foreach (Transform child in _transform._children.ToArray())
				if (child._gameObject._activeSelf)
					child._gameObject.CollectInChildren(list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return _transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
			if (c is MonoBehaviour)
				Engine._behaviours.Add((MonoBehaviour)c);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.HierarchyOrder())
				if (go.activeInHierarchy && go._name == name)
					return go;
			// A failed search builds a new object with that name; Unity returns null.
			return new GameObject(name);
		}
	}
}
