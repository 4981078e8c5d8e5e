// Emits the particles of the current hit effect at a point; the enemy hands it the effect's emission infos.
using UnityEngine;

public class ParticlePlayEmit : MonoBehaviour
{
	public ParticleEmssionInfo[] _particles;

	// pos is in the enemy's local space, as the hit effects are children of the enemy.
	public void PlayEmit(Vector3 pos)
	{
		for (int i = 0; i < _particles.Length; ++i)
		{
			_particles[i].transform.localPosition = pos;
			_particles[i].Emit();
		}
	}
}
