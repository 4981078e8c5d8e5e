/*
 * Relays animation events from the boss's clips to an EnemyBoss component, so the animation
 * timeline drives the boss's appear, attack, dead and ending sequences. Unity calls these public
 * methods by name when a clip's event fires, so each method name must match the name stored in the
 * clip, and renaming one unbinds that event without an error. Most handlers forward straight to
 * _bossEnemy. The state handlers turn an int event argument into a flag on the boss. A few near
 * the end call the sound, background or game managers instead of, or as well as, the boss.
 */
using UnityEngine;

public class EnemyBossAnimationEvent : MonoBehaviour 
{
	/// <summary>
	/// Set in the Inspector. Every forwarding handler uses it without a null check, so an
	/// unassigned reference throws on the first event that reaches it.
	/// </summary>
	public EnemyBoss _bossEnemy;

	public void EventReadyToNextAttack()
	{
		_bossEnemy.EventReadyToNextAttack ();
	}

	public void EventAppearStart()
	{
		_bossEnemy.EventAppearStart ();
	}

	public void EventAppearZoomIn()
	{
		_bossEnemy.EventAppearZoomIn ();
	}

	public void EventAppearZoomOut()
	{
		_bossEnemy.EventAppearZoomOut ();
	}

    public void EventLastBossAppearZoomIn()
    {
        _bossEnemy.EventLastBossAppearZoomIn();
    }

    public void EventLastBossAppearZoomOut()
    {
        _bossEnemy.EventLastBossAppearZoomOut();
    }

    public void EventDeadZoomIn()
    {
        _bossEnemy.EventDeadZoomIn();
    }

	public void EventDeadZoomOut()
	{
		_bossEnemy.EventDeadZoomOut ();
	}

	public void EventAppearEnd()
	{
		_bossEnemy.EventAppearEnd ();
	}

	public void EventBossDead()
	{
		_bossEnemy.EventBossDead ();

	}

	/// <summary>
	/// Clips must use this exact spelling, while the boss method it forwards to is
	/// EventLastBossDead.
	/// </summary>
	public void EvnetLastBossDead()
	{
        _bossEnemy.EventLastBossDead();
	}

	/// <summary>
	/// The event name ends in 1 but the boss method does not, so this one event maps to the single
	/// EventBoss1Attack.
	/// </summary>
	public void EventBoss1Attack1()
	{
		_bossEnemy.EventBoss1Attack ();
	}

	public void EventBoss2Attack1Start()
	{
		_bossEnemy.EventBoss2Attack1Start ();
	}

	public void EventBoss2Attack2Start()
	{
		_bossEnemy.EventBoss2Attack2Start ();
	}

	public void EventBoss2Attack3Start()
	{
		_bossEnemy.EventBoss2Attack3Start ();
	}

	public void EventBoss2AttackMagicSquare1Start()
	{
		_bossEnemy.EventBoss2AttackMagicSquare1Start ();
	}

	public void EventBoss2AttackMagicSquare2Start()
	{
		_bossEnemy.EventBoss2AttackMagicSquare2Start ();
	}

	public void EventBoss2AttackMagicSquare3Start()
	{
		_bossEnemy.EventBoss2AttackMagicSquare3Start ();
	}

	public void EventBoss2AttackMagicSquareEnd()
	{
		_bossEnemy.EventBoss2AttackMagicSquareEnd ();
	}

	/// <summary>
	/// n is the int parameter set on the event in the clip and is passed on unchanged. What its
	/// values mean is up to EnemyBoss.
	/// </summary>
	public void EventBoss2Attack(int n)
	{
		_bossEnemy.EventBoss2Attack (n);
	}

	public void EventBoss2Attack3(int n)
	{
		_bossEnemy.EventBoss2Attack3 (n);
	}

	public void EventBoss2AttackEnd()
	{
		_bossEnemy.EventBoss2AttackEnd ();
	}

	public void EventBoss3Attack1()
	{
		_bossEnemy.EventBoss3Attack1 ();
	}

	public void EventBoss3Attack(int n)
	{
		_bossEnemy.EventBoss3Attack (n);
	}

	public void EventBoss3AttackBomb()
	{
		_bossEnemy.EventBoss3AttackBomb ();
	}

	public void EventBoss3AttackBomb1End()
	{
		_bossEnemy.EventBoss3AttackBomb1End ();
	}

	public void EventBoss3AttackBomb2End()
	{
		_bossEnemy.EventBoss3AttackBomb2End ();
	}

	public void EventBoss3AttackBombEnd()
	{
		_bossEnemy.EventBoss3AttackBombEnd ();
	}

	public void EventBoss4Fireball(int n)
	{
		_bossEnemy.EventBoss4Fireball (n);
	}

	/// <summary>
	/// The event name and the boss method name use a different word order, so a search for one will
	/// not find the other.
	/// </summary>
	public void EventBoss4FireBezierball()
	{
		_bossEnemy.EventBoss4BezierFireball ();
	}

	public void EventBoss4Attack1()
	{
		_bossEnemy.EventBoss4Attack1 ();
	}

	public void EventBoss4Attack2()
	{
		_bossEnemy.EventBoss4Attack2 ();
	}

	public void EventBoss4Attack3()
	{
		_bossEnemy.EventBoss4Attack3 ();
	}

	public void EventBoss4Attack3Effect()
	{
		_bossEnemy.EventBoss4Attack3Effect ();
	}

	public void EventBoss4Attack4Effect()
	{
		_bossEnemy.EventBoss4Attack4Effect ();
	}

	public void EventBoss4Attack4()
	{
		_bossEnemy.EventBoss4Attack4 ();
	}

	public void EventLastBossAttack1()
	{
		_bossEnemy.EventLastBossAttack1 ();
	}

	public void EventLastBossAttack2()
	{
		_bossEnemy.EventLastBossAttack2 ();
	}

	public void EventLastBossAttack3()
	{
		_bossEnemy.EventLastBossAttack3 ();
	}

	public void EventLastBossAttack4PreMotion()
	{
		_bossEnemy.EventLastBossAttack4PreMotion ();
	}

	public void EventLastBossAttack4()
	{
		_bossEnemy.EventLastBossAttack4 ();
	}

	/// <summary>
	/// groundEffect is the string parameter set on the animation event and is forwarded as is.
	/// </summary>
	public void EventLastBossAttack5(string groundEffect)
	{
		_bossEnemy.EventLastBossAttack5 (groundEffect);
	}

	public void EventLastBossAttack6(string groundEffect)
	{
		_bossEnemy.EventLastBossAttack6 (groundEffect);
	}

	public void EventLastBossAttack7()
	{
		_bossEnemy.EventLastBossAttack7 ();
	}

	public void EventLastBossAttack7Effect()
	{
		_bossEnemy.EventLastBossAttack7Effect ();
	}

	public void EventLastBossAttack7EffectEnd()
	{
		_bossEnemy.EventLastBossAttack7EffectEnd ();
	}

	public void EventLastBossLazerOff()
	{
		_bossEnemy.EventLastBossLazerOff ();
	}

	/// <summary>
	/// The int parameter stands in for a bool. A value of 0 clears IsMiss and any other value, such
	/// as 1 or -1, sets it. The Fly, Secret and both guard handlers below use the same rule for
	/// their own flags.
	/// </summary>
	public void EventBossStateMiss(int flag)
	{
		_bossEnemy.IsMiss = (flag == 0) ? false : true;
	}

	public void EventBossStateIgnore(int flag)
	{
	}

	public void EventBossStateFly(int flag)
	{
		_bossEnemy.IsFly = (flag == 0) ? false : true;
	}

	public void EventBossStateSecret(int flag)
	{
		_bossEnemy.IsSecret = (flag == 0) ? false : true;
	}

	public void EventBossStateSpiritGaurd(int flag)
	{
		_bossEnemy.IsSpiritGaurd = (flag == 0) ? false : true;
	}

	public void EventBossStateHellFireGaurd(int flag)
	{
		_bossEnemy.IsHellFireGaurd = (flag == 0) ? false : true;
	}

	public void EventBoss3AppearStart()
	{
		_bossEnemy.EventBoss3AppearStart ();
	}

	public void EventBoss3AppearEnd()
	{
		_bossEnemy.EventBoss3AppearEnd ();
	}

	public void EventBoss3AuraStart()
	{
		_bossEnemy.EventBoss3AuraStart ();
	}

	public void EventBoss3DeadStart()
	{
		_bossEnemy.EventBoss3DeadStart ();
	}

	public void EventBoss3DeadEffect()
	{
		_bossEnemy.EventBoss3DeadEffect ();
	}

	public void EventBoss4AppearParticleStart()
	{
		_bossEnemy.EventBoss4AppearParticleStart ();
	}

	public void EventBoss4WakeUpHandSound()
	{
		_bossEnemy.EventBoss4WakeUpHandSound ();
	}

	public void EventBoss4WakeUpHandSound2()
	{
		_bossEnemy.EventBoss4WakeUpHandSound2 ();
	}

	public void EventBoss4WakeUpVoiceSound()
	{
		_bossEnemy.EventBoss4WakeUpVoiceSound ();
	}

	public void EventBoss4AppearGroundStart()
	{
		_bossEnemy.EventBoss4AppearGroundStart ();
	}

	public void EventBoss4AppearEnd()
	{
		_bossEnemy.EventBoss4AppearEnd ();
	}

	public void EventBoss4AppearGroundEnd()
	{
		_bossEnemy.EventBoss4AppearGroundEnd ();
	}

	public void EventBoss4DeadParticleEnd()
	{
		_bossEnemy.EventBoss4DeadParticleEnd ();
	}

	public void EventCreateLastBoss()
	{
		_bossEnemy.EventCreateLastBoss ();
	}

	public void EventLastBossDeadEffect()
	{
		_bossEnemy.EventLastBossDeadEffect ();
	}

	/// <summary>
	/// Both pendant sounds play through SoundManager and do not involve _bossEnemy.
	/// </summary>
	public void EventPendantSound()
	{
		SoundManager.Instance.PlaySFXSound("SFX_purify");
	}

	public void EventPendantCompleteSound()
	{
		SoundManager.Instance.PlaySFXSound("SFX_piece_done");
	}

	/// <summary>
	/// The boss is notified first and the pendant black background fades afterwards, both within
	/// this one event.
	/// </summary>
	public void EventPendantAnimationEnd()
	{
		_bossEnemy.EventPendantAnimationEnd ();
		GameManager.Instance.FadeOutPendantBlackBG ();
	}

	/// <summary>
	/// Swaps the background image, fades the pendant backdrop, plays the earthquake sound and then
	/// calls AppearStoneElise, all without going through _bossEnemy.
	/// </summary>
	public void EventAppearStoneElise()
	{
		BackgroundChanger.Instance.ImageChange(4);
		GameManager.Instance.FadeOutPendantBlackBG ();
		SoundManager.Instance.PlaySFXSound ("SFX_earthquake");
		GameManager.Instance.AppearStoneElise ();
	}

	public void EventElisePurifySound()
	{
		SoundManager.Instance.PlaySFXSound ("SFX_elise_purify");
	}

	public void EventShowEnding()
	{
		_bossEnemy.EventShowEnding ();
	}

	/// <summary>
	/// Reports to GameManager rather than to the boss.
	/// </summary>
	public void EventBossNameDisplayEnd()	
	{
		GameManager.Instance.EventBossNameDisplayEnd ();		
	}
}
