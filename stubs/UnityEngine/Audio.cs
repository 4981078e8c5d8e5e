// Unity engine stand-in: AudioSource, AudioClip, AudioListener; values only, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public AudioClip clip;

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}
}
