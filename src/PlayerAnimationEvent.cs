/*
 * Relays animation events from the player's clips to a UnitPlayer, playing a sound effect or
 * recording an achievement before some of the calls. As with any Unity animation event receiver,
 * the method names must match those stored in the clips.
 */
using UnityEngine;

public class PlayerAnimationEvent : MonoBehaviour 
{
	public UnitPlayer _player;

	public void EventAttackActive(string arm)
	{
		SoundManager.Instance.PlaySFXSound("SFX_GunShot1");
		_player.EventAttackActive (arm);
	}

	/// <summary>
	/// Counts one SKILLSHOT toward the achievement each time this event fires, before the sound
	/// plays and the player handles the shot.
	/// </summary>
	public void EventUnitSpecialAttackActive()
	{
		AchievemantManager.Instance.CheckArchievemant (E.ACHIEVEMANT.SKILLSHOT, 1);
		SoundManager.Instance.PlaySFXSound("SFX_SkillShotFire");
		_player.EventUnitSpecialAttackActive ();
	}

	public void EventTimeOutDeadAnimFinish()
	{
		_player.EventTimeOutDeadAnimFinish ();
	}

	public void EventCanChangeState()
	{
		_player.EventCanChangeState();
	}

	/// <summary>
	/// key defaults to an empty string and is forwarded unchanged.
	/// </summary>
	public void EventChangeState(string key="")
	{
		_player.EventChangeState(key);
	}

	public void EventDeadEffect()
	{
		_player.DeadEffect();
	}

	public void EventSwapToNormalWeapon()
	{
		_player.EventSwapToNormalWeapon();
	}

	public void EventSwapToSkillWeapon()
	{
		SoundManager.Instance.PlaySFXSound("SFX_SkillShotDraw");
		_player.EventSwapToSkillWeapon();
	}

	public void EventPlayerJumping()
	{
		_player.EventPlayerJumping();
	}

	public void EventPlayerLanding()
	{
		_player.EventPlayerLanding();
	}

	public void EventPlayerLandingEffect()
	{
		_player.EventShowLandingEffect();
	}

	public void EventSkipGunEffet()
	{
		_player.EventSkipGunEffet ();
	}

	public void EventSkipActionEnd()	// 스킵연출에서 총액션끝났을 때 다음 연출 나오게 하는 이벤트
	{
		GameManager.Instance.SkipActionEndFlag ();
	}
}
