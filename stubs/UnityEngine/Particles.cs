// Unity engine stand-in: ParticleSystem; records Play / Stop / Emit and its colour and rate, draws nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool _isPlaying;
		int _particleCount;

		public Color startColor = Color.white;
		public float emissionRate = 10f;

		public bool isPlaying { get { return _isPlaying; } }
		public int particleCount { get { return _particleCount; } }

		public void Play() { _isPlaying = true; }
		public void Stop() { _isPlaying = false; }
		public void Emit(int count) { _particleCount += count; }
	}
}
