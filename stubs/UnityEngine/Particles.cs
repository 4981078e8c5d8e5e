// Unity engine stand-in: ParticleSystem; keeps its colour and rate, draws nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float emissionRate = 10f;

		public void Play() { }
		public void Stop() { }
		public void Emit(int count) { }
	}
}
