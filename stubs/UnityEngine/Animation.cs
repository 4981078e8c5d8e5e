// Unity engine stand-in: Animator, Animation, AnimationClip, AnimationEvent, RuntimeAnimatorController; they record what they are told (triggers, bools, the state or clip played), nothing plays: clip events come from the host's send.
using System.Collections.Generic;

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

		/// <summary>
		/// A trigger's name becomes the current state at once here; a real Animator changes state
		/// only through the controller's transitions.
		/// </summary>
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
		string _playing;

		public AnimationClip clip = new AnimationClip();

		public bool IsPlaying(string name) { return _playing == name; }

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>
		/// Always returns true, even with no clip of that name, where Unity's Animation.Play
		/// returns false.
		/// </summary>
		public bool Play(string animation)
		{
			_playing = animation;
			return true;
		}
	}
}
