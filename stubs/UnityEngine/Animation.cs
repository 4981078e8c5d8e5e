// Unity engine stand-in: Animator, Animation, AnimationClip, AnimationEvent, RuntimeAnimatorController; they record what they are told, nothing moves; an Animation's added clips deliver their events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";

		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}

	public class AnimationClip : Object
	{
		List<AnimationEvent> _events = new List<AnimationEvent>();

		public float length = 1f;

		public AnimationEvent[] events { get { return _events.ConvertAll(e => e.Copy()).ToArray(); } }

		public void AddEvent(AnimationEvent evt) { _events.Add(evt.Copy()); }

		internal List<AnimationEvent> SortedEvents()
		{
			return _events.OrderBy(e => e.time).ToList();
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal string _name;
		internal float _length;

		public float length { get { return _length; } }

		public bool IsName(string name) { return name == _name || name == "Base Layer." + _name; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		string _state = "";

		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
		public List<string> calls = new List<string>();

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void SetTrigger(string name) { calls.Add("SetTrigger " + name); _state = name; }
		public void ResetTrigger(string name) { calls.Add("ResetTrigger " + name); }
		public void SetBool(string name, bool value) { calls.Add("SetBool " + name + " " + value); _bools[name] = value; }
		public bool GetBool(string name) { bool b; return _bools.TryGetValue(name, out b) && b; }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { calls.Add("Play " + stateName); _state = stateName; }
		public void PlayInFixedTime(string stateName, int layer, float fixedTime) { calls.Add("PlayInFixedTime " + stateName); _state = stateName; }

		public void Rebind()
		{
			calls.Add("Rebind");
			_bools.Clear();
			_state = "";
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info._name = _state;
			info._length = 1f;
			if (runtimeAnimatorController != null)
				foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
					if (clip != null && clip.length > 0f && (clip.name == _state || clip.name.EndsWith("_" + _state)))
						info._length = clip.length;
			return info;
		}
	}

	public class Animation : Behaviour
	{
		static List<Animation> _running = new List<Animation>();

		Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
		string _playing;
		AnimationClip _current;
		double _startedAt;
		int _next;

		public AnimationClip clip = new AnimationClip();

		public bool isPlaying { get { return _playing != null; } }

		public bool IsPlaying(string name) { return _playing == name; }

		public void AddClip(AnimationClip clip, string newName) { _clips[newName] = clip; }

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// the clip starts from its beginning; its events reach this object's scripts as its time passes
		public bool Play(string animation)
		{
			_playing = animation;
			_clips.TryGetValue(animation, out _current);
			_startedAt = Engine._time;
			_next = 0;
			if (_current != null && !_running.Contains(this))
				_running.Add(this);
			return true;
		}

		// the animation update of a frame: delivers each due event of the playing clips
		internal static void Advance()
		{
			foreach (Animation a in _running.ToArray())
			{
				AnimationClip current = a._current;
				List<AnimationEvent> events = current == null ? null : current.SortedEvents();
				while (events != null && a._current == current && a._next < events.Count && !a._destroyed && a.isActiveAndEnabled
					&& events[a._next].time <= Engine._time - a._startedAt + 1e-6)
				{
					AnimationEvent e = events[a._next++];
					Engine.Send(a._gameObject, e.functionName, e.stringParameter == "" ? null : e.stringParameter);
				}
				if (a._current == current && (a._destroyed || !a.isActiveAndEnabled || events == null || a._next >= events.Count))
					_running.Remove(a);
			}
		}
	}
}
