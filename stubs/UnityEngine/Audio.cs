// Unity engine stand-in: AudioSource, AudioClip, AudioListener; values and play state only, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool _isPlaying;

		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public AudioClip clip;

		public bool isPlaying { get { return _isPlaying; } }

		public void Play() { _isPlaying = clip != null; }
		public void Stop() { _isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
