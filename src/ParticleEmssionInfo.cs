// Emission setting of one particle system of a hit effect: how many particles one hit emits.
using UnityEngine;

public class ParticleEmssionInfo : MonoBehaviour
{
	public int _emitCount = 1;

	public void Emit()
	{
		GetComponent<ParticleSystem>().Emit(_emitCount);
	}
}
