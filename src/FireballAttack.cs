/*
 * Moves a spawned projectile toward a target object and, on arrival, applies its hit. On a hit it
 * plays sounds, calls the matching GameManager damage routine, reports the attack value and then
 * destroys itself. Gogo must run after _endObject and the type flags are set. It hands a callback
 * to a UtilFuncs mover, and that callback starts the Attack coroutine. Both methods test the flags
 * in a fixed order, so when several are set the first match wins.
 */
using UnityEngine;
using System.Collections;

public class FireballAttack : MonoBehaviour {

	public GameObject _endObject;
	Vector3 _endPos;
	public float _attack;
	public bool _isMeteo;
	public bool _isWindKnife;
	public bool _isDeathScythe;
	public bool _isDarkball;
	public bool _isEnergyBeam;
	public bool _isBigEnergyBeam;
	public bool _isBat;

	/// <summary>
	/// The mover's time argument is time multiplied by the horizontal gap to the target; for
	/// example, time 0.1 and a gap of 5 give 0.5.
	/// </summary>
	public void Gogo(float time)
	{
		// The target position is read only once here, so a target that moves afterwards is not
		// followed.
		_endPos = _endObject.transform.position;
		CallbackDelegate callback = delegate(object value) {
			StartCoroutine("Attack");
		};
		
		if(_isBat)
		{
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
		else if(_isBigEnergyBeam)
		{
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
		else if(_isEnergyBeam)
		{
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
		else if(_isDarkball)
		{
			SoundManager.Instance.PlaySFXSound("SFX_fireball_fire");		//fireball
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
		else if(_isDeathScythe)
		{
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
		else if(_isWindKnife)
		{
			SoundManager.Instance.PlaySFXSound("SFX_windball");		//windball
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
		else if(_isMeteo)
		{
			SoundManager.Instance.PlaySFXSound("SFX_meteor_drop");		//mateoball
			float gapX = gameObject.transform.localPosition.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveToLocal(gameObject, _endPos, time * gapX, callback));
		}
		else
		{
			SoundManager.Instance.PlaySFXSound("SFX_fireball_fire");		//fireball
			float gapX = gameObject.transform.position.x - _endPos.x;
			StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _endPos, time * gapX, callback));
		}
	}

	IEnumerator Attack()
	{
		if(!_isBat)
		{
			// A big energy beam skips the per-type sound and damage call, and scales the attack by
			// the energy beam multiplier from game settings.
			if(_isBigEnergyBeam)
				GameManager.Instance.TestEnemyAttack(_attack*DataManager.Instance._gameSettings._energybeamDmgMult);
			
			else
			{
				// _isEnergyBeam is not tested here, so a plain energy beam falls through to the
				// fireball sound and fireball damage call.
				if(_isDarkball)
				{
					SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");		//fireball 터짐
					GameManager.Instance.PlayerDarkballDamge();
				}
				else if(_isDeathScythe)
				{
					SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");		//fireball 터짐
					GameManager.Instance.PlayerDeathScytheDamage();
				}
				else if(_isWindKnife)
				{
					SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");		//fireball 터짐
					GameManager.Instance.PlayerWindKnifeDamage();
				}
				else if(_isMeteo)
				{
					// Meteo hits play no blowup sound.
					GameManager.Instance.PlayerMeteoDamage();
				}
				else
				{
					SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");		//fireball 터짐
					GameManager.Instance.PlayerFireballDamage();
				}

				GameManager.Instance.TestEnemyAttack(_attack);
			}

			// Destruction waits for one yield, so the object survives until the coroutine next
			// resumes.
			yield return new WaitForSeconds(0f);
			Destroy(gameObject);
		}
		else
		{
			// Bats only trigger the hit effect and report the raw attack, with no sound.
			GameManager.Instance.BatHitEffect();
			GameManager.Instance.TestEnemyAttack(_attack);
			yield return new WaitForSeconds(0f);
			Destroy(gameObject);
		}
	}
}
