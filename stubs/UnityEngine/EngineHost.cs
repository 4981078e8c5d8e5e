// Unity engine stand-in: what the player's hands give a running game (finding objects, clicks, animation events, keys, contacts, pause, the screen's texts).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static GameObject FindActive(string nameOrPath)
		{
			string[] parts = nameOrPath.Split('/');
			foreach (GameObject go in HierarchyOrder())
			{
				if (!go.activeInHierarchy || go._name != parts[0])
					continue;
				GameObject found = FindPath(go, parts, 1);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject FindPath(GameObject go, string[] parts, int index)
		{
			if (index == parts.Length)
				return go;
			foreach (Transform child in go._transform._children)
				if (child._gameObject._activeSelf && child._gameObject._name == parts[index])
				{
					GameObject found = FindPath(child._gameObject, parts, index + 1);
					if (found != null)
						return found;
				}
			return null;
		}

		public static string PathOf(GameObject go)
		{
			string path = go._name;
			for (Transform t = go._transform._parent; t != null; t = t._parent)
				path = t._gameObject._name + "/" + path;
			return path;
		}

		public static bool Click(GameObject o)
		{
			// A real click in Unity passes through the EventSystem's raycasts, so UI drawn on top
			// can block it; here onClick runs directly whenever the Button is active, enabled and
			// interactable.
			Button button = o.FindLocal(typeof(Button)) as Button;
			if (button == null || !button.isActiveAndEnabled || !button.interactable)
				return false;
			try
			{
				button.onClick.Invoke();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return true;
		}

		public static int Send(GameObject o, string method, object arg)
		{
			int receivers = 0;
			foreach (Component c in o._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb._destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), method, arg == null ? 0 : 1);
				if (m == null)
					m = FindMethod(mb.GetType(), method, arg == null ? 1 : 0);
				if (m == null)
					continue;
				receivers++;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[0];
				if (ps.Length == 1)
				{
					try
					{
						args = new object[] { Convert(arg, ps[0].ParameterType) };
					}
					catch (Exception e)
					{
						LogException(e);
						continue;
					}
				}
				Invoke(m, mb, args);
			}
			return receivers;
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void Touch(GameObject o, GameObject other)
		{
			// Only o's scripts get OnTriggerEnter2D, with other's Collider2D or null, and no
			// overlap or Rigidbody2D is checked; Unity sends the message to scripts on both
			// objects.
			Collider2D collider = other.GetComponent<Collider2D>();
			foreach (Component c in o._components.ToArray())
				if (c is MonoBehaviour && !c._destroyed)
					Call((MonoBehaviour)c, "OnTriggerEnter2D", collider);
		}

		public static void Pause(bool paused)
		{
			foreach (GameObject go in HierarchyOrder())
				if (go.activeInHierarchy)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour && !c._destroyed)
							Call((MonoBehaviour)c, "OnApplicationPause", paused);
		}

		public static List<Text> AllActiveTexts()
		{
			List<Text> texts = new List<Text>();
			foreach (GameObject go in HierarchyOrder())
				if (go.activeInHierarchy)
					foreach (Component c in go._components)
						if (c is Text && !c._destroyed && ((Text)c).enabled)
							texts.Add((Text)c);
			return texts;
		}
	}
}
