// Unity engine stand-in: Transform and RectTransform (hierarchy, local and world placement; no layout).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public Transform GetChild(int index) { return _children[index]; }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
			return _parent == null ? q : _parent.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null)
				p = _parent.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = _gameObject.activeInHierarchy;
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = p;
			if (p != null)
				p._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = _gameObject.activeInHierarchy;
			if (was != now)
			{
				if (now)
					Engine.Activate(_gameObject);
				else
					Engine.Deactivate(_gameObject);
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t._children)
					if (c._gameObject._name == part)
					{
						found = c;
						break;
					}
				// A missing path part is created as a new child object, so Find never returns null
				// here; Unity returns null.
				if (found == null)
				{
					GameObject blank = new GameObject(part);
					blank._transform.SetParent(t, false);
					found = blank._transform;
				}
				t = found;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		internal Vector2 _sizeDelta = new Vector2(100f, 100f);
		internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
		/// <summary>
		/// Built from sizeDelta and pivot alone; Unity also widens it by the anchor spread in the
		/// parent, so the two agree only while the anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-_pivot.x * _sizeDelta.x, -_pivot.y * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y); } }
	}
}
