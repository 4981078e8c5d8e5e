// The wave boss and the last boss: intro, AI sequence, attacks, miss/fly/guard states, death, pendant and the way to the ending.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One component drives every boss body. EnemySummon picks and resets a body, the appear clip's
/// events start the AI, hits pass through the miss, guard and secret checks, and the death clips
/// drive the pendant or the ending.
/// </summary>
public class EnemyBoss : CBaseUnit
{
	/// <summary>
	/// The boss reports to this manager through BossAppearFlag and PendantAnimationFlag.
	/// </summary>
	public EnemyManager _emTest;
	public bool _live;
	public float _maxHP;
	public float _killCP;
	public int _minGold;
	public int _maxGold;
	/// <summary>
	/// These are the steps of the AI cycle, walked in order by _aiState and wrapped back to 0 at
	/// the end.
	/// </summary>
	public List<Sequence> _aiSeqData;
	public int _aiState;
	/// <summary>
	/// This is true while AIUpdate waits for a clip. EventReadyToNextAttack and BossDead clear it.
	/// </summary>
	public bool _aiWait;

	public GameObject[] _bosses;	// wave bosses by stage theme 0..3, the last boss last
	public GameObject[] _bossHeads;	// camera and projectile point of each body
	public GameObject _bossHead;
	public EnemyHP _hpSlider;
	public BoxCollider2D _collider;

	public ParticleSystem _hitEffect;
	public ParticleSystem _crihitEffect;
	public ParticleSystem _counterEffect;
	public ParticleSystem _skillHitEffect;
	public ParticleSystem _guardEffect;

	// Effects switched by the boss clips.
	public GameObject _preAttackEffect;
	public GameObject[] _magicSquares;
	public GameObject _bombEffect;
	public GameObject _groundEffect;
	public GameObject[] _groundEffects;	// last boss, picked by the clip's string
	public GameObject _lazerEffect;
	public ParticleSystem _appearEffect;
	public ParticleSystem _auraEffect;
	public ParticleSystem _deadEffect;
	public ParticleSystem _attackEffect;

	// Set by the clips (EnemyBossAnimationEvent.EventBossState*).
	public bool IsMiss { get; set; }
	public bool IsFly { get; set; }
	public bool IsSecret { get; set; }
	public bool IsSpiritGaurd { get; set; }
	public bool IsHellFireGaurd { get; set; }

	bool _isLastBoss;
	int _bossIndex;
	/// <summary>
	/// The AI enumerator is created in EnemySummon, started only in EventAppearEnd, and stopped by
	/// BossDead through this same reference.
	/// </summary>
	IEnumerator _aiUpdateRutine;

	// A broken guard stays down for its revive time even while the clip keeps its flag on.
	bool _spiritDown;
	bool _hellfireDown;
	bool _secretDown;
	float _hellfireHP;
	float _secretHP;

	// The body is chosen by the stage theme (the last boss by isLastBoss); its appear clip runs the intro.
	public void EnemySummon(EnemyData enemyData, int area, float mult, bool isLastBoss)
	{
		_isLastBoss = isLastBoss;
		// The last boss always takes the last body; a wave boss takes the body for its theme. With
		// five bodies, for example, the last boss uses index 4 and theme 2 uses index 2. The same
		// index then picks the head and each Setting entry.
		_bossIndex = isLastBoss ? _bosses.Length - 1 : GameManager.Instance.GetStageTheme();

		for (int i = 0; i < _bosses.Length; ++i)
		{
			_bosses[i].SetActive(i == _bossIndex);
		}
		_bossHead = _bossHeads[_bossIndex];
		_animator = _bosses[_bossIndex].GetComponentInChildren<Animator>();

		// Table HP is scaled by the stage multiplier. For example, 1000 with mult 1.5 gives 1500.
		_maxHP = enemyData._hp * mult;
		_hp = _maxHP;
		_attack = enemyData._attack;
		_killCP = enemyData._killCP;
		_minGold = enemyData._minGold;
		_maxGold = enemyData._maxGold;
		_aiSeqData = DataManager.Instance.GetEnemySeqData(enemyData._aiSeq);
		_aiState = 0;
		_aiWait = false;
		_state = E.UNITSTATE.IDLE;
		_live = true;

		// Every state flag and guard value is reset, since EventCreateLastBoss summons again on
		// this same component.
		IsMiss = false;
		IsFly = false;
		IsSecret = false;
		IsSpiritGaurd = false;
		IsHellFireGaurd = false;
		_spiritDown = false;
		_hellfireDown = false;
		_secretDown = false;
		_hellfireHP = Setting(DataManager.Instance._gameSettings._hellfireHP);
		_secretHP = Setting(DataManager.Instance._gameSettings._secretHp);

		// The HP bar is reset to full but stays hidden, and the collider stays off until
		// EventAppearEnd, so the intro cannot be hit.
		_hpSlider._amount = 1.0f;
		_hpSlider.gameObject.SetActive(false);
		_collider.enabled = false;

		_animator.speed = 1.0f;
		// Rebind returns the animator to its default state, so the new body's appear clip plays
		// from its start.
		_animator.Rebind();

		_aiUpdateRutine = AIUpdate();
		// Stopping by name before starting keeps a single regeneration loop running after a second
		// summon.
		StopCoroutine("HellfireRegen");
		StartCoroutine("HellfireRegen");
	}

	// The GameSettings lists hold one value per boss, the last boss last.
	int Setting(List<int> values)
	{
		// Each GameSettings list needs an entry for every body index up to the last boss.
		return values[_bossIndex];
	}

	Vector3 HeadPos()
	{
		return _bossHead.transform.position;
	}

	// The sequence rules of CBaseEmemy.AIUpdate.
	IEnumerator AIUpdate()
	{
		while (_live)
		{
			if (GameManager.Instance._gameState == E.GAMESTATE.OVER)
			{
				yield break;
			}

			if (_aiState >= _aiSeqData.Count)
			{
				_aiState = 0;
			}
			Sequence seq = _aiSeqData[_aiState];

			PlayerStateChange(StringToState(seq._stateName));

			// A stateTime of exactly 0 means the step lasts until a clip event clears _aiWait.
			if (seq._stateTime.CompareTo(0.0f) == 0)
			{
				_aiWait = true;
				while (_aiWait)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else if (seq._stateName.StartsWith("Attack") || seq._stateName.StartsWith("PreAttack"))
			{
				// The clip is stretched to last exactly stateTime.
				_animator.speed = 1.0f / (seq._stateTime / _animator.GetCurrentAnimatorStateInfo(0).length);
				_aiWait = true;
				while (_aiWait)
				{
					yield return new WaitForEndOfFrame();
				}
				_animator.speed = 1.0f;
			}
			else
			{
				// Other states last a random time. For example, 3 ± 0.5 gives between 2.5 and 3.5
				// seconds.
				yield return new WaitForSeconds(Random.Range(seq._stateTime - seq._stateTime_range, seq._stateTime + seq._stateTime_range));
			}

			_aiState++;
		}
	}

	IEnumerator HellfireRegen()
	{
		while (_live)
		{
			yield return new WaitForSeconds(1.0f);
			if (!_hellfireDown)
			{
				// The wall regains its per-second amount, capped at its maximum. With a maximum of
				// 100, regen 5 and 97 HP, it reaches 100. It does not regenerate while broken.
				_hellfireHP = Mathf.Min(Setting(DataManager.Instance._gameSettings._hellfireHP), _hellfireHP + Setting(DataManager.Instance._gameSettings._hellfireHPSecRegen));
			}
		}
	}

	IEnumerator SpiritRevive()
	{
		yield return new WaitForSeconds(Setting(DataManager.Instance._gameSettings._ghostReviveSec));
		_spiritDown = false;
	}

	IEnumerator HellfireRevive()
	{
		yield return new WaitForSeconds(Setting(DataManager.Instance._gameSettings._hellfireReviveSec));
		// After the revive time, the wall returns at full HP.
		_hellfireHP = Setting(DataManager.Instance._gameSettings._hellfireHP);
		_hellfireDown = false;
	}

	IEnumerator SecretRevive()
	{
		yield return new WaitForSeconds(Setting(DataManager.Instance._gameSettings._secretReviveSec));
		// After the revive time, the secret returns at full HP.
		_secretHP = Setting(DataManager.Instance._gameSettings._secretHp);
		_secretDown = false;
	}

	//	Hits

	bool HitMissed()
	{
		// While the clip has the miss or fly flag on, every hit misses and shows a miss at the
		// head.
		if (IsMiss || IsFly)
		{
			GameManager.Instance.DisplayMiss(HeadPos());
			return true;
		}
		return false;
	}

	// The spirit guard breaks only to a counter; the hellfire wall takes the damage on its own HP.
	bool HitGuarded(float damage, bool isCounter)
	{
		// The spirit guard is checked before the hellfire wall. Ordinary hits are blocked without
		// effect, and a counter breaks the guard, yet that counter is still blocked.
		if (IsSpiritGaurd && !_spiritDown)
		{
			if (isCounter)
			{
				_spiritDown = true;
				StartCoroutine("SpiritRevive");
			}
		}
		else if (IsHellFireGaurd && !_hellfireDown)
		{
			// The wall soaks the whole hit, and any excess does not pass to the boss. With 10 HP,
			// a 25 hit leaves -15, breaks the wall and deals nothing to the boss.
			_hellfireHP -= damage;
			if (_hellfireHP <= 0)
			{
				_hellfireDown = true;
				StartCoroutine("HellfireRevive");
			}
		}
		else
		{
			return false;
		}

		GameManager.Instance.DisplayBlock(HeadPos());
		_guardEffect.Play();
		return true;
	}

	// While the secret is up it takes the damage instead of the boss.
	void TakeDamage(float damage, bool isCritical)
	{
		// The int form of Random.Range excludes the upper bound, so one of sounds 1 to 3 plays.
		int randomVoice = Random.Range(0, 3);
		SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike" + (randomVoice + 1));

		// Each hit counts as at least 1. The number is shown before the secret check, so it
		// appears even when the secret absorbs the hit.
		if (damage < 1)
		{
			damage = 1;
		}
		GameManager.Instance.DisplayDmg((int)damage, false, HeadPos(), isCritical);

		if (IsSecret && !_secretDown)
		{
			// The cast truncates, so 12.7 removes 12.
			_secretHP -= (int)damage;
			if (_secretHP <= 0)
			{
				_secretDown = true;
				StartCoroutine("SecretRevive");
			}
			return;
		}

		_hp -= (int)damage;
		_hpSlider._amount = _hp / _maxHP;

		if (_hp <= 0)
		{
			// The soul drain runs only for a hit that does not kill. The death gives its own
			// drains in BossDead.
			BossDead();
		}
		else
		{
			GameManager.Instance.SoulDrain(transform.position, DataManager.Instance._playerData._attackCP, false);
		}
	}

	public bool UnitDamaged(int damage, bool isCritical, bool isGaurd)
	{
		// The checks short-circuit in order: dead, then miss, then guard. A missed hit never
		// reaches the guards, and an ordinary hit never breaks the spirit guard.
		if (!_live || HitMissed() || HitGuarded(damage, false))
		{
			return false;
		}

		TakeDamage(damage, isCritical);

		if (isGaurd)
		{
			_guardEffect.Play();
		}
		else if (isCritical)
		{
			_crihitEffect.Emit(1);
		}
		else
		{
			_hitEffect.Emit(1);
		}
		return true;
	}

	// A boss is not stunned by the skill shot.
	public bool UnitSkillDamaged(int damage, float stunTime)
	{
		if (!_live || HitMissed() || HitGuarded(damage, false))
		{
			return false;
		}

		TakeDamage(damage, false);
		_skillHitEffect.Play();
		return true;
	}

	public void UnitCounterDamaged(float multiple)
	{
		if (!_live || HitMissed())
		{
			return;
		}

		// Counter damage is truncated before the guard sees it. For example, 150 × 1.5 gives 225.
		float damage = (int)(GameManager.Instance.GetPlayerCounterDamage() * multiple);
		if (HitGuarded(damage, true))
		{
			return;
		}

		_counterEffect.Emit(1);
		TakeDamage(damage, false);

		// _live is checked again because TakeDamage may have just killed the boss.
		if (_live)
		{
			for (int i = 0; i < 6; i++)
			{
				// Six drains each carry a sixth of the stage's attackCP times the counter
				// multiplier. With attackCP 60 and mult 2, each is 20, for 120 in all.
				GameManager.Instance.SoulDrain(transform.position, DataManager.Instance._stageData[GameManager.Instance._gameStage]._attackCP * (DataManager.Instance._playerData._counterAttackCPMult / 6f), true);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag.CompareTo("CounterSkill") == 0)
		{
			UnitCounterDamaged(1.0f);
		}
		else if (other.tag.CompareTo("CounterSkill_Upgrade") == 0)
		{
			UnitCounterDamaged(GameManager.Instance.GetPlayerSuperCounter());
		}
	}

	// PendantAnimationFlag is raised before the kill is scored, so the jump of the wave change waits for the pendant.
	// The last boss is not scored: its death leads to the ending.
	void BossDead()
	{
		// Clearing _live first ends the AI and regeneration loops and makes later hits return
		// early.
		_live = false;
		StopCoroutine(_aiUpdateRutine);
		// Clearing the wait releases any pending clip wait, and the speed is reset so the death
		// clip runs at normal pace.
		_aiWait = false;
		_collider.enabled = false;
		_hpSlider.gameObject.SetActive(false);
		_animator.speed = 1.0f;
		PlayerStateChange(E.UNITSTATE.DEAD);

		// Random.Range with ints excludes the upper bound, so 10 and 20 give 10 to 19 coins.
		GameManager.Instance.CoinDrain(transform.position, Random.Range(_minGold, _maxGold));

		// Three drains of 0.33 each hand out 0.99 of _killCP. For example, 300 gives 99 each, 297
		// in all.
		float cpValue = _killCP * 0.33f;
		for (int i = 0; i < 3; i++)
		{
			GameManager.Instance.SoulDrain(transform.position, cpValue, true);
		}

		if (!_isLastBoss)
		{
			_emTest.PendantAnimationFlag = true;
			GameManager.Instance.IncreaseGameScore(1);
		}
	}

	//	Projectiles, launched as the regular enemies launch theirs

	FireballAttack Launch(GameObject template, Vector3 pos)
	{
		GameObject skill = Instantiate(template, pos, Quaternion.identity) as GameObject;
		FireballAttack fireballAttack = skill.GetComponent<FireballAttack>();
		// Every projectile carries the boss's attack value.
		fireballAttack._attack = _attack;
		return fireballAttack;
	}

	void DeathScythe(int n, Vector3 pos)
	{
		FireballAttack scythe = Launch(GameManager.Instance._mobSkillDeadScythe[n], pos);
		scythe._isDeathScythe = true;
		scythe.Gogo(0.1f);
	}

	void Darkball(Vector3 pos)
	{
		FireballAttack darkball = Launch(GameManager.Instance._mobSkillDarkball, pos);
		darkball._isDarkball = true;
		darkball.Gogo(0.15f);
	}

	void Bat(Vector3 pos)
	{
		FireballAttack bat = Launch(GameManager.Instance._mobSkillBat, pos);
		bat._isBat = true;
		bat.Gogo(0.15f);
	}

	// As a regular enemy's AttackActive.
	void HitPlayer()
	{
		GameManager.Instance.TestEnemyAttack(_attack);
	}

	void BossShake()
	{
		GameManager.Instance.SetCameraBossShakeOriginPos();
		GameManager.Instance.CameraBossShake();
	}

	void SetMagicSquares(bool flag)
	{
		for (int i = 0; i < _magicSquares.Length; ++i)
		{
			_magicSquares[i].SetActive(flag);
		}
	}

	//	Animation events, forwarded by EnemyBossAnimationEvent

	public void EventReadyToNextAttack()
	{
		// The wait is cleared even after death, but only a live boss returns to idle.
		_aiWait = false;
		if (_live)
		{
			PlayerStateChange(E.UNITSTATE.IDLE);
		}
	}

	public void EventAppearStart()
	{
		GameManager.Instance.BossAppearStart();
	}

	public void EventAppearZoomIn()
	{
		GameManager.Instance.BossAppearZoomIn(HeadPos());
	}

	public void EventAppearZoomOut()
	{
		GameManager.Instance.BossAppearZoomOut(HeadPos());
	}

	public void EventLastBossAppearZoomIn()
	{
		GameManager.Instance.LastBossAppearZoomIn(HeadPos());
	}

	public void EventLastBossAppearZoomOut()
	{
		GameManager.Instance.LastBossAppearZoomOut(HeadPos());
	}

	public void EventAppearEnd()
	{
		if (_isLastBoss)
		{
			GameManager.Instance.LastBossAppearEnd();
		}
		else
		{
			GameManager.Instance.BossAppearEnd();
		}
		_hpSlider.gameObject.SetActive(true);
		_collider.enabled = true;
		// The stored enumerator starts only here, after the intro, together with the HP bar and
		// collider, so the AI cycle and hits begin at the same moment.
		StartCoroutine(_aiUpdateRutine);
	}

	public void EventDeadZoomIn()
	{
		GameManager.Instance.BossDeadZoomIn(HeadPos());
	}

	public void EventDeadZoomOut()
	{
		GameManager.Instance.BossDeadZoomOut(HeadPos());
	}

	// End of a wave boss's death clip: the boss leaves and the pendant piece is shown.
	public void EventBossDead()
	{
		// Only the active body is hidden, and clearing BossAppearFlag tells the manager the boss
		// has gone.
		_bosses[_bossIndex].SetActive(false);
		_emTest.BossAppearFlag = false;
		GameManager.Instance.GetPendantName();
	}

	public void EventLastBossDead()
	{
		_emTest.BossAppearFlag = false;
		// After the last boss, the stone Elise is unlocked and the boss achievements are checked.
		GameManager.Instance.UnlockStoneElise();
		AchievemantManager.Instance.CheckBoss();
	}

	public void EventBoss1Attack()
	{
		FireballAttack windKnife = Launch(GameManager.Instance._mobSkillWindKnife, HeadPos());
		windKnife._isWindKnife = true;
		windKnife.Gogo(0.1f);
	}

	public void EventBoss2Attack1Start()
	{
		_preAttackEffect.SetActive(true);
	}

	public void EventBoss2Attack2Start()
	{
		_preAttackEffect.SetActive(true);
	}

	public void EventBoss2Attack3Start()
	{
		_preAttackEffect.SetActive(true);
		SoundManager.Instance.PlaySFXSound("SFX_cloud");
	}

	public void EventBoss2AttackMagicSquare1Start()
	{
		_magicSquares[0].SetActive(true);
	}

	public void EventBoss2AttackMagicSquare2Start()
	{
		_magicSquares[1].SetActive(true);
	}

	public void EventBoss2AttackMagicSquare3Start()
	{
		_magicSquares[2].SetActive(true);
	}

	public void EventBoss2AttackMagicSquareEnd()
	{
		SetMagicSquares(false);
	}

	// n indexes GameManager._mobSkillDeadScythe.
	public void EventBoss2Attack(int n)
	{
		DeathScythe(n, HeadPos());
	}

	public void EventBoss2Attack3(int n)
	{
		// n picks both the scythe template and the magic square it starts from.
		DeathScythe(n, _magicSquares[n].transform.position);
	}

	public void EventBoss2AttackEnd()
	{
		_preAttackEffect.SetActive(false);
		SetMagicSquares(false);
	}

	public void EventBoss3Attack1()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bash1");
		HitPlayer();
	}

	// Bat n of a volley, each 0.3 units above the one before.
	public void EventBoss3Attack(int n)
	{
		// For example, n = 2 starts 0.6 units above the head.
		Bat(HeadPos() + Vector3.up * (0.3f * n));
	}

	public void EventBoss3AttackBomb()
	{
		_bombEffect.SetActive(true);
		SoundManager.Instance.PlaySFXSound("SFX_cloud");
	}

	public void EventBoss3AttackBomb1End()
	{
		SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");
		GameManager.Instance.PlayerBombDamage();
		HitPlayer();
	}

	public void EventBoss3AttackBomb2End()
	{
		SoundManager.Instance.PlaySFXSound("SFX_fireball_blowup");
		GameManager.Instance.PlayerBombDamage();
		HitPlayer();
	}

	public void EventBoss3AttackBombEnd()
	{
		_bombEffect.SetActive(false);
	}

	public void EventBoss3AppearStart()
	{
		_appearEffect.Play();
		SoundManager.Instance.PlaySFXSound("SFX_earthquake");
		BossShake();
	}

	public void EventBoss3AppearEnd()
	{
		_appearEffect.Stop();
	}

	public void EventBoss3AuraStart()
	{
		_auraEffect.Play();
	}

	public void EventBoss3DeadStart()
	{
		_auraEffect.Stop();
	}

	public void EventBoss3DeadEffect()
	{
		_deadEffect.Play();
	}

	// Darkball n of a volley, each 0.3 units above the one before.
	public void EventBoss4Fireball(int n)
	{
		Darkball(HeadPos() + Vector3.up * (0.3f * n));
	}

	public void EventBoss4BezierFireball()
	{
		// The Bezier darkball uses its own component and is launched with 0.
		GameObject darkball = Instantiate(GameManager.Instance._mobSkillDarkballBezier, HeadPos(), Quaternion.identity) as GameObject;
		DarkballBezier darkballBezier = darkball.GetComponent<DarkballBezier>();
		darkballBezier._attack = _attack;
		darkballBezier.Gogo(0.0f);
	}

	public void EventBoss4Attack1()
	{
		GameManager.Instance.Boss4AttackCameraShake();
		SoundManager.Instance.PlaySFXSound("SFX_groundshake");
		HitPlayer();
	}

	public void EventBoss4Attack2()
	{
		GameManager.Instance.Boss4AttackCameraShake();
		SoundManager.Instance.PlaySFXSound("SFX_groundshake");
		HitPlayer();
	}

	public void EventBoss4Attack3()
	{
		HitPlayer();
	}

	public void EventBoss4Attack3Effect()
	{
		_attackEffect.Play();
		GameManager.Instance.Boss4AttackCameraShake();
	}

	public void EventBoss4Attack4Effect()
	{
		_attackEffect.Play();
		GameManager.Instance.Boss4AttackCameraShake();
	}

	public void EventBoss4Attack4()
	{
		HitPlayer();
	}

	public void EventBoss4AppearParticleStart()
	{
		_appearEffect.Play();
	}

	public void EventBoss4WakeUpHandSound()
	{
		SoundManager.Instance.PlaySFXSound("SFX_thud");
		BossShake();
	}

	public void EventBoss4WakeUpHandSound2()
	{
		SoundManager.Instance.PlaySFXSound("SFX_groundshake");
		BossShake();
	}

	public void EventBoss4WakeUpVoiceSound()
	{
		SoundManager.Instance.PlaySFXSound("SFX_IWillKillYou");
		BossShake();
	}

	public void EventBoss4AppearGroundStart()
	{
		_groundEffect.SetActive(true);
		SoundManager.Instance.PlaySFXSound("SFX_earthquake");
	}

	public void EventBoss4AppearEnd()
	{
		_appearEffect.Stop();
	}

	public void EventBoss4AppearGroundEnd()
	{
		_groundEffect.SetActive(false);
	}

	public void EventBoss4DeadParticleEnd()
	{
		_deadEffect.Stop();
	}

	public void EventLastBossAttack1()
	{
		FireballAttack energyBeam = Launch(GameManager.Instance._mobSkillEnergyBeam, HeadPos());
		energyBeam._isEnergyBeam = true;
		energyBeam.Gogo(0.03f);
	}

	public void EventLastBossAttack2()
	{
		FireballAttack bigEnergyBeam = Launch(GameManager.Instance._mobSkillBigEnergyBeam, HeadPos());
		bigEnergyBeam._isBigEnergyBeam = true;
		bigEnergyBeam.Gogo(0.05f);
	}

	public void EventLastBossAttack3()
	{
		Bat(HeadPos());
	}

	public void EventLastBossAttack4PreMotion()
	{
		_preAttackEffect.SetActive(true);
	}

	public void EventLastBossAttack4()
	{
		_preAttackEffect.SetActive(false);
		GameManager.Instance.Boss4AttackCameraShake();
		HitPlayer();
	}

	// Restarts the ground effect whose object name the clip gives.
	void GroundEffect(string groundEffect)
	{
		// Every effect with a matching name is switched off and then on, so one already showing
		// replays from its start.
		for (int i = 0; i < _groundEffects.Length; ++i)
		{
			if (_groundEffects[i].name.CompareTo(groundEffect) == 0)
			{
				_groundEffects[i].SetActive(false);
				_groundEffects[i].SetActive(true);
			}
		}
	}

	public void EventLastBossAttack5(string groundEffect)
	{
		GroundEffect(groundEffect);
		GameManager.Instance.PlayerBombDamage();
		HitPlayer();
	}

	public void EventLastBossAttack6(string groundEffect)
	{
		GroundEffect(groundEffect);
		Darkball(HeadPos());
	}

	public void EventLastBossAttack7()
	{
		_preAttackEffect.SetActive(true);
	}

	public void EventLastBossAttack7Effect()
	{
		_preAttackEffect.SetActive(false);
		_lazerEffect.SetActive(true);
		GameManager.Instance.LazerHitEffect();
		HitPlayer();
	}

	public void EventLastBossAttack7EffectEnd()
	{
		_lazerEffect.SetActive(false);
	}

	public void EventLastBossLazerOff()
	{
		_preAttackEffect.SetActive(false);
		_lazerEffect.SetActive(false);
	}

	// From the stone Elise's clip once the last pendant piece is in.
	public void EventCreateLastBoss()
	{
		// IsLastBoss is set before the summon. The boss is then resummoned on this component with
		// the final boss entry and the current stage's HP multiplier, as the last boss.
		GameManager.Instance.IsLastBoss = true;
		GameManager.Instance.SayToEliseStone();
		EnemySummon(DataManager.Instance._enemyData[DataManager.Instance._gameSettings._finalBossID], 0, DataManager.Instance._stageData[GameManager.Instance._gameStage]._enemyHpMult, true);
	}

	public void EventLastBossDeadEffect()
	{
		_deadEffect.Play();
		_bosses[_bossIndex].SetActive(false);
	}

	public void EventPendantAnimationEnd()
	{
		// Clearing this flag lets the wave change that was waiting on the pendant go ahead.
		_emTest.PendantAnimationFlag = false;
	}

	public void EventShowEnding()
	{
		GameManager.Instance.FadeInWhiteBG();
		StartCoroutine("ShowEnding");
	}

	IEnumerator ShowEnding()
	{
		yield return new WaitForSeconds(1.0f);
		// One second after the white fade begins, scene 3, the ending, is loaded.
		Application.LoadLevel(3);
	}
}
