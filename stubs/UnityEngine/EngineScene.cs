// Unity engine stand-in: what scene files and prefabs would give (serialized references, Instantiate copies, blank parts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// ---- which fields Unity serializes ----

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType, true);
		}

		static bool SerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
			// Among generic types only List<T> counts here; Unity also serializes fields whose
			// type is a generic [Serializable] class.
			if (t.IsGenericType)
				return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0], false);
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly)
				return false;
			if (IsEngineType(t))
				return t.IsValueType || IsEventType(t);
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsEventType(Type t)
		{
			for (; t != null; t = t.BaseType)
				if (t.Namespace == "UnityEngine.Events")
					return true;
			return false;
		}

		internal static Object NewAsset(Type t)
		{
			return t.IsAbstract ? null : (Object)NewInstance(t);
		}

		static object NewInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// ---- GetComponent / Find for an engine type that finds nothing ----

		internal static Component BlankPart(GameObject go, Type type)
		{
			// For a missing engine component this adds a new one to go and returns it, where
			// Unity's GetComponent or Find would give null.
			if (!IsEngineType(type) || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract
				|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || go._destroyed)
				return null;
			return go.AddComponent(type);
		}

		// ---- scene activation: every still-empty serialized field gets a value ----

		static void Fill(List<GameObject> loaded)
		{
			Queue<Component> work = new Queue<Component>();
			foreach (GameObject go in loaded)
				foreach (Component c in go._components)
					work.Enqueue(c);
			while (work.Count > 0)
			{
				Component comp = work.Dequeue();
				if (comp._destroyed)
					continue;
				for (Type t = comp.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Declared))
					{
						if (!IsSerialized(f) || f.GetValue(comp) != null)
							continue;
						// Unity leaves an unassigned object reference null; here a script-typed
						// field gets a matching component from the scene, then any other object,
						// or a new carrier object, and an engine-typed field gets a new child
						// object, component or asset named after the field.
						if (typeof(Object).IsAssignableFrom(f.FieldType))
						{
							Object o = MakeFor(comp, f, work);
							if (!ReferenceEquals(o, null))
								f.SetValue(comp, o);
						}
						else
							f.SetValue(comp, EmptyValue(f.FieldType, 0));
					}
			}
		}

		static object EmptyValue(Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType || depth > 7)
				return null;
			object v = NewInstance(t);
			if (!IsEngineType(t) && !t.IsGenericType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(v) == null)
						f.SetValue(v, EmptyValue(f.FieldType, depth + 1));
			return v;
		}

		static Object MakeFor(Component owner, FieldInfo f, Queue<Component> work)
		{
			Type t = f.FieldType;
			if (!IsEngineType(t))
			{
				if (!typeof(Component).IsAssignableFrom(t))
					return null;
				foreach (bool fromScene in new bool[] { true, false })
					foreach (GameObject go in _objects)
						if (go._loading == fromScene && !go._destroyed)
						{
							Component found = go.FindLocal(t);
							if (found != null)
								return found;
						}
				if (t.IsAbstract)
					return null;
				GameObject carrier = new GameObject(t.Name);
				Component made = carrier.AddComponent(t);
				work.Enqueue(made);
				return made;
			}
			if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
				return null;
			if (t == typeof(GameObject))
				return Child(owner, f.Name);
			if (typeof(Transform).IsAssignableFrom(t))
				return Child(owner, f.Name)._transform;
			if (typeof(Component).IsAssignableFrom(t))
				return t.IsAbstract ? null : Child(owner, f.Name).AddComponent(t);
			Object asset = NewAsset(t);
			if (asset != null)
				asset._name = f.Name;
			return asset;
		}

		static GameObject Child(Component owner, string name)
		{
			GameObject go = new GameObject(name);
			go._transform.SetParent(owner.transform, false);
			return go;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original._destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original)._gameObject;
			if (source == null)
			{
				// Assets are copied shallowly here, so arrays, lists and other references stay
				// shared with the original; Unity's Instantiate copies their serialized data.
				Object copy = (Object)CloneMethod.Invoke(original, null);
				copy._instanceId = Object.NextId();
				copy._destroyed = false;
				copy._name = original._name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyComponent((Component)pair.Key, (Component)pair.Value, map);
			root._name = source._name + "(Clone)";
			root._transform._localPosition = placed ? position : source._transform.position;
			root._transform._localRotation = placed ? rotation : source._transform.rotation;
			Activate(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source._name);
			go._activeSelf = source._activeSelf;
			go.tag = source.tag;
			map[source] = go;
			map[source._transform] = go._transform;
			Transform from = source._transform, to = go._transform;
			to._localPosition = from._localPosition;
			to._localRotation = from._localRotation;
			to._localScale = from._localScale;
			((RectTransform)to)._sizeDelta = ((RectTransform)from)._sizeDelta;
			((RectTransform)to)._pivot = ((RectTransform)from)._pivot;
			if (parent != null)
			{
				to._parent = parent._transform;
				parent._transform._children.Add(to);
			}
			foreach (Component c in source._components)
				if (!(c is Transform) && !c._destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in from._children)
				CloneTree(child._gameObject, go, map);
			return go;
		}

		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour)
				((Behaviour)to)._enabled = ((Behaviour)from)._enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool all = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsLiteral && (all || IsSerialized(f)))
						f.SetValue(to, CopyValue(f.GetValue(from), map, all, 0));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool all, int depth)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string || v is Delegate || depth > 10)
				return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), map, all, depth + 1), i);
				return a;
			}
			if (v is IList && t.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					list.Add(CopyValue(e, map, all, depth + 1));
				return list;
			}
			if (v is IDictionary && all)
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v)
					d[e.Key] = CopyValue(e.Value, map, all, depth + 1);
				return d;
			}
			if (IsEngineType(t))
			{
				object copy = CloneMethod.Invoke(v, null);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Declared))
						if (!f.IsLiteral)
							f.SetValue(copy, CopyValue(f.GetValue(v), map, true, depth + 1));
				return copy;
			}
			if (!all && t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = NewInstance(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Declared))
						if (IsSerialized(f))
							f.SetValue(copy, CopyValue(f.GetValue(v), map, false, depth + 1));
				return copy;
			}
			return v;
		}

		// ---- arguments passed by name (StartCoroutine with a value, host Send) ----

		internal static object Convert(object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : (type == typeof(string) ? "" : null);
			if (type.IsInstanceOfType(value))
				return value;
			if (type == typeof(string))
				return value.ToString();
			if (type.IsEnum)
				return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
