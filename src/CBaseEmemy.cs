/*
 * Controls one enemy object that is set up again on each summon. EnemySummon picks one of six
 * child variants from the enemy's name, sets textures by wave, loads stats from EnemyData and
 * sends the enemy to its lane position. When EnemyMoveTo arrives, it starts AIUpdate, which walks
 * the sequence list, changing state and waiting either a random time or until ReadyToNextAttack
 * clears _aiWait. UnitDamaged, UnitCounterDamaged and UnitMustDead lower _hp and call UnitDead at
 * zero. UnitDead pays out gold and CP, clears _live to end the loops, then fades the meshes before
 * WalkOut hands over to _emTest. Tutorial enemies skip AIUpdate and are driven by the Tutorial
 * methods until AddSeq.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds per-summon state in public and private fields that EnemySummon overwrites each time, so
/// fields it does not touch keep values from the previous summon.
/// </summary>
public class CBaseEmemy : CBaseUnit, IBaseEnemy {
    /// <summary>
    /// Lane index: 0, 1 and 2 select the three approach positions in EnemyMove; any other value
    /// leaves the enemy where it is.
    /// </summary>
    public int _area;
    public bool _live;
    public bool _stun;
    public float _appearWaitingTime;
    public string _command;
    public string _aiSeqKey;
    public string _color = string.Empty;
    public EnemyManager _emTest;
    public float _killCP;
    /// <summary>
    /// Index into _aiSeqData of the step AIUpdate is running; it wraps to 0 once it passes the end
    /// of the list.
    /// </summary>
    public int _aiState;
    public int _animatorIndex;
    /// <summary>
    /// Set to the index of the last step flagged _seqSplit that AIUpdate reached.
    /// </summary>
    public int _aiStateSplit;
    /// <summary>
    /// While true, AIUpdate spins frame by frame; ReadyToNextAttack is what sets it back to false.
    /// </summary>
    public bool _aiWait;
    public int _minGold;
    public int _maxGold;
    /// <summary>
    /// Looked up from DataManager by _aiSeqKey on every summon.
    /// </summary>
    public List<Sequence> _aiSeqData;
    public bool _isMoving = false;
    public bool _jGuardDead = false;

    public EnemyHP _hpSlider;
    public float _maxHP;

    /// <summary>
    /// Indexes 0 to 4 are chosen by the name containing GUARDIAN, SWIFTER, WITCH, TANKER or GOLD,
    /// checked in that order, and index 5 is used for any other name. _hpbars, _stuns, _spines,
    /// _shadows and the notice arrays are indexed the same way.
    /// </summary>
    public GameObject[] _monsters;  // 몬스터 종류 5개, 골드몹 1개
    public GameObject[] _hpbars;    // HP바, 종류는 같음
    /// <summary>
    /// Entries may be null, which is why the reset loop checks each one before hiding it.
    /// </summary>
    public GameObject[] _stuns;     // 스턴 이펙트

    public ParticlePlayEmit _hitEffectPlayEmit;
    public ParticleSystem[] _hitEffect;

    public ParticleSystem _crihitEffect;
    public ParticleSystem _counterEffect;

    public ParticleSystem _skillHitEffect;
    public Animator _skillHitAnim;

    public GameObject[] _spines;         // 몬스터 etc
    public GameObject _spine;

    // HP + 몸
    public GameObject[] _shadows;
    /// <summary>
    /// ShadowUpdate keeps its x on _spine's x while its own y stays fixed.
    /// </summary>
    public GameObject _shadow;          // 몬스터 종류 또는 랜덤에 따른 그림자

    public ParticleSystem _enemyDeadEffect;
    public ParticleSystem _enemyDeadEffect1;
    public BoxCollider2D _collider;

    public GameObject _preattackFireballEffect;
    public ParticleSystem _fireballStart;

    public ParticleSystem _cloudEffect;
    /// <summary>
    /// Set only for TANKER enemies, and only when a child particle system named after the texture
    /// index is found; otherwise HeadAura does nothing.
    /// </summary>
    private ParticleSystem _tankerHeadAura;

    public ParticleSystem _guardEffect;

    public ParticleSystem _swordTrail;

    /// <summary>
    /// Created fresh by EnemySummon or AddSeq but started only when EnemyMoveTo arrives. Stopping
    /// and starting this same enumerator resumes it from where it paused instead of restarting the
    /// sequence.
    /// </summary>
    private System.Collections.IEnumerator _aiUpdateRutine;
    private System.Collections.IEnumerator _enemyMoveRutine;

    private GameObject _stunObj;

    public Animator _guardAnim;
    public GameObject[] _preAttackNoticeParticles;
    public GameObject[] _attackNoticeParticles;

    public GameObject _preAttackNoticeParticle;
    public GameObject _attackNoticeParticle;

    //기획서상 지역1 ~ 3, 마지막 지역
    private Vector2 _firstArea = new Vector2(-12.5f, 0.5f);
    /// <summary>
    /// EnemyMoveTo uses only the x of these positions (-12.5, -10.5, -8.5 for areas 0 to 2, and 0
    /// for the exit move) and always places the enemy at y 0.5.
    /// </summary>
    private Vector2 _secondArea = new Vector2(-10.5f, 0.5f);
    private Vector2 _thirdArea = new Vector2(-8.5f, 0.5f);
    private Vector2 _lastArea = new Vector2(0.0f, 0.5f);

    /// <summary>
    /// True while the enemy is driven by the tutorial calls instead of AIUpdate; it also stops
    /// EnemyMoveTo and UnitDead from touching _aiUpdateRutine.
    /// </summary>
    private bool _isTutorialMob;
    /// <summary>
    /// Not reset by EnemySummon, so the first-counter notice fires once per object, not once per
    /// summon.
    /// </summary>
    private bool _isFirstCounter;

    private List<SkinnedMeshRenderer> _meshRenderer = new List<SkinnedMeshRenderer>();  //데미지 줄 때 이거 색상 바꿔줌
    /// <summary>
    /// Searched by name for "Weapon" in MonsterSkill1 and MonsterSkill3 to find where fireballs
    /// spawn.
    /// </summary>
    private List<MeshRenderer> _weaponMesh = new List<MeshRenderer>();
    /// <summary>
    /// Weapon renderers that get the same tint reset and death fade as the body meshes, but not the
    /// red hit flash.
    /// </summary>
    private List<Renderer> _weaponRender = new List<Renderer>();

	/// <summary>
	/// Resets the object, activates the variant that matches enemyData._name, and points the shared
	/// fields at that variant's HP bar, stun object, spine, shadow and notice particles. It then
	/// copies stats, with HP scaled by mult, and starts the approach move. The HP bar, animator and
	/// mesh lists must be filled before the stat and tint steps that use them.
	/// </summary>
	public void EnemySummon(EnemyData enemyData, int area, float mult)
	{
        // The renderer lists are rebuilt from the chosen variant, so they are cleared first to
        // drop the previous summon's meshes.
        _isTutorialMob = false;
        _meshRenderer.Clear();
        _weaponMesh.Clear();
        _weaponRender.Clear();

        base.name = enemyData._name;
        _tankerHeadAura = null;

        for (int i = 0; i < _preAttackNoticeParticles.Length; ++i)
        {
            _preAttackNoticeParticles[i].SetActive(false);
        }

        for (int i = 0; i < _attackNoticeParticles.Length; ++i)
        {
            _attackNoticeParticles[i].SetActive(false);
        }

        // Loops over _monsters.Length and indexes _hpbars and _stuns with the same index, so those
        // arrays must be at least as long.
        for (int i = 0; i < _monsters.Length; ++i)  //초기화
        {
            _monsters[i].SetActive(false);
            _hpbars[i].SetActive(false);

            if (_stuns[i] != null)
            {
                _stuns[i].SetActive(false);
            }
            
        }

        // Wave 0 keeps texture 0. The last wave (stageSplit.Count - 1) uses texture 4, and any
        // other wave uses wave % 4. With 10 splits, wave 5 gives 1, wave 4 gives 0 and wave 9
        // gives 4.
        int textureIndex = GameManager.Instance._gameWave;
        if (textureIndex > 0)
        {
            if (textureIndex != DataManager.Instance._stageSplit.Count - 1)
            {
                textureIndex %= 4;
            }
            else
            {
                textureIndex = 4;
            }
        }

        // The checks are substring matches tried in order, so a name containing both GUARDIAN and
        // GOLD takes this first branch.
        if( base.name.Contains("GUARDIAN") )
        {
            _monsters[0].SetActive(true);
			_hpbars[0].SetActive(true);

			_stunObj = _stuns[0];

			_animator = base.GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[0].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1.0f;

            _spine = _spines[0];
            _shadow = _shadows[0];

            _preAttackNoticeParticle = _preAttackNoticeParticles[0];
            _attackNoticeParticle = _attackNoticeParticles[0];

            // Child names decide the role: names with "Weapon" get the weapon texture, and names
            // with "Monster" get the body texture and the hit flash.
            var skinnedMeshes = _monsters[0].GetComponentsInChildren<SkinnedMeshRenderer>();
            
            for(int i=0; i<skinnedMeshes.Length; ++i)
            {
                if( skinnedMeshes[i].name.Contains("Weapon") )
                {
                    skinnedMeshes[i].material.mainTexture = GameManager.Instance._monster1_weaponTex[textureIndex];
                    _weaponRender.Add(skinnedMeshes[i]);
                }

                else if( skinnedMeshes[i].name.Contains("Monster"))
                {
                    _meshRenderer.Add(skinnedMeshes[i]);
                    skinnedMeshes[i].material.mainTexture = GameManager.Instance._monster1Tex[textureIndex];
                }
            }

            // Every plain mesh under this variant goes into _weaponMesh, but only the skinned
            // weapon meshes are tinted through _weaponRender.
            var meshes = _monsters[0].GetComponentsInChildren<MeshRenderer>();

            for (int i=0; i<meshes.Length; ++i)
            {
                _weaponMesh.Add(meshes[i]);
            }
		}
		
		else if( base.name.Contains("SWIFTER") )
		{
			_monsters[1].SetActive(true);
			_hpbars[1].SetActive(true);

			_stunObj = _stuns[1];

			_animator = base.GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[1].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1.0f;

            _spine = _spines[1];
            _shadow = _shadows[1];

            _preAttackNoticeParticle = _preAttackNoticeParticles[1];
            _attackNoticeParticle = _attackNoticeParticles[1];

            var skinnedMeshes = _monsters[1].GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < skinnedMeshes.Length; ++i)
            {
                if (skinnedMeshes[i].name.Contains("Monster"))
                {
                    _meshRenderer.Add(skinnedMeshes[i]);
                    skinnedMeshes[i].material.mainTexture = GameManager.Instance._monster2Tex[textureIndex];
                }
            }

            var meshes = _monsters[1].GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshes.Length; ++i)
            {
                _weaponMesh.Add(meshes[i]);
                _weaponRender.Add(meshes[i]);
            }
        }
		
		else if( base.name.Contains("WITCH") )
		{
			_monsters[2].SetActive(true);
			_hpbars[2].SetActive(true);

			_stunObj = _stuns[2];

			_animator = base.GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[2].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1.0f;

            _spine = _spines[2];
            _shadow = _shadows[2];

            _preAttackNoticeParticle = _preAttackNoticeParticles[2];
            _attackNoticeParticle = _attackNoticeParticles[2];

            var skinnedMeshes = _monsters[2].GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < skinnedMeshes.Length; ++i)
            {
                if (skinnedMeshes[i].name.Contains("monster"))
                {
                    _meshRenderer.Add(skinnedMeshes[i]);
                    skinnedMeshes[i].material.mainTexture = GameManager.Instance._monster3Tex[textureIndex];
                }
            }

            var meshes = _monsters[2].GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshes.Length; ++i)
            {
                if (meshes[i].name.Contains("Weapon"))
                {
                    meshes[i].material.mainTexture = GameManager.Instance._monster3_weaponTex[textureIndex];
                    _weaponMesh.Add(meshes[i]);
                    _weaponRender.Add(meshes[i]);
                }
            }
        }
        else if (base.name.Contains("TANKER") )
        {
            _monsters[3].SetActive(true);
            _hpbars[3].SetActive(true);

            _stunObj = _stuns[3];

            _animator = base.GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[3].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1.0f;

            _spine = _spines[3];
            _shadow = _shadows[3];

            _preAttackNoticeParticle = _preAttackNoticeParticles[3];
            _attackNoticeParticle = _attackNoticeParticles[3];

            var skinnedMeshes = _monsters[3].GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < skinnedMeshes.Length; ++i)
            {
                if (skinnedMeshes[i].name.Contains("Monster"))
                {
                    skinnedMeshes[i].material.mainTexture = GameManager.Instance._monster4Tex[textureIndex];
                    _meshRenderer.Add(skinnedMeshes[i]);
                }
            }

            var meshes = _monsters[3].GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshes.Length; ++i)
            {
                if (meshes[i].name.Contains("Sword"))
                {
                    meshes[i].material.mainTexture = GameManager.Instance._monster4_weaponTex[textureIndex];
                    _weaponMesh.Add(meshes[i]);
                    _weaponRender.Add(meshes[i]);
                }
                else if (meshes[i].name.Contains("Shield"))
                {
                    meshes[i].material.mainTexture = GameManager.Instance._monster4_shieldTex[textureIndex];
                    _weaponMesh.Add(meshes[i]);
                    _weaponRender.Add(meshes[i]);
                }
            }

            var particles = _monsters[3].GetComponentsInChildren<ParticleSystem>();
            // Builds the aura name from the texture index plus one, so texture index 2 looks for a
            // child named fx_head_aura_3. If several match, the last one found is kept.
            var auraName = string.Format("fx_head_aura_{0}", textureIndex + 1);
            for (int i = 0; i<particles.Length; ++i)
            {
                if (particles[i].gameObject.name.CompareTo(auraName) == 0)
                {
                    _tankerHeadAura = particles[i];
                }
            }
        }

        else if (base.name.Contains("GOLD"))    //골드 몹
        {
            _monsters[4].SetActive(true);
            _hpbars[4].SetActive(true);

            _stunObj = _stuns[4];

            _animator = base.GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[4].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1.0f;

            _spine = _spines[4];
            _shadow = _shadows[4];

            var skinnedMeshes = _monsters[4].GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < skinnedMeshes.Length; ++i)
            {
                _meshRenderer.Add(skinnedMeshes[i]);
            }

            var meshes = _monsters[4].GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshes.Length; ++i)
            {
                _weaponMesh.Add(meshes[i]);
                _weaponRender.Add(meshes[i]);
            }
        }

		else
		{
			// This fallback branch does not assign _stunObj, _spine, _shadow or the notice
			// particles, so they keep whatever the previous summon set.
			_monsters[5].SetActive(true);
			_hpbars[5].SetActive(true);

			_animator = base.GetComponentInChildren<Animator>();
			_hpSlider = _hpbars[5].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1.0f;

            var skinnedMeshes = _monsters[5].GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < skinnedMeshes.Length; ++i)
            {
                _meshRenderer.Add(skinnedMeshes[i]);
            }

            // Only this variant swaps its animator controller, using enemyData's animator index
            // into DataManager's list.
            _animatorIndex = enemyData._animatorIndex;
            _animator.runtimeAnimatorController = DataManager.Instance._enemyAnimatorData[_animatorIndex];
		}

		_hpSlider.gameObject.SetActive(true);

        // Sets the tint back to opaque white because DeadAlpha darkened it when this object last
        // died.
        for(int i=0; i<_meshRenderer.Count; ++i)
        {
            _meshRenderer[i].material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
        }

        for (int i=0; i<_weaponRender.Count; ++i)
        {
            _weaponRender[i].material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
        }

		_live = true;
        // Both current and max HP are scaled by mult; the HP bar fraction is _hp / _maxHP.
        _maxHP = enemyData._hp * mult;
        _hp = enemyData._hp * mult;
        _attack = enemyData._attack;
        _direction = enemyData._direction;
        _appearWaitingTime = enemyData._appearWaitingTime;
        _command = enemyData._command;
        _aiSeqKey = enemyData._aiSeq;
        // An empty list here would make AIUpdate fail at its first index read.
        _aiSeqData = DataManager.Instance.GetEnemySeqData(_aiSeqKey);
        _state = E.UNITSTATE.IDLE;
        _area = area;
        _killCP = enemyData._killCP;
        _aiState = 0;
        _aiWait = false;
        _minGold = enemyData._minGold;
        _maxGold = enemyData._maxGold;
        _color = enemyData._color;
        _isMoving = false;

        _animator.speed = 1.0f;
        // Rebind resets the animator to its default pose and parameters after the variant or
        // controller change.
        _animator.Rebind();

        
        // Tutorial enemies get no AI enumerator here; EnemyMoveTo then skips starting one, and
        // AddSeq creates it later.
        if(GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
        {
            _isTutorialMob = true;
            PlayerStateChange(E.UNITSTATE.IDLE);
        }
        else
        {
            _aiUpdateRutine = AIUpdate();
        }
		
        // A negative x scale mirrors the whole enemy, including its children, for left-facing
        // spawns.
        if(_direction == MgConst.DIRECTION.LEFT)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        // Called after _live is set, because EnemyMove returns early when the enemy is not alive.
        EnemyMove();

        if (_cloudEffect.gameObject.activeSelf)
        {
            _cloudEffect.gameObject.SetActive(false);
        }

        if (_preattackFireballEffect.activeSelf)
        {
            _preattackFireballEffect.SetActive(false);
        }

        // Both are started by name on every summon. ShadowUpdate has no exit condition, so each
        // summon adds one more running loop on this object.
        StartCoroutine("HeadAura");
        StartCoroutine("ShadowUpdate");
	}

    /// <summary>
    /// Emits one aura particle at the particle system's own emission rate; at 20 per second that is
    /// one every 0.05 seconds. It stops when the enemy dies or no aura was found.
    /// </summary>
    IEnumerator HeadAura()
    {
        if(_tankerHeadAura != null)
        {
            while (_live)
            {
                yield return new WaitForSeconds(1.0f / _tankerHeadAura.emissionRate);

                if (_tankerHeadAura != null)
                {
                    _tankerHeadAura.Emit(1);
                }
                else
                {
                    break;
                }
                
            }
        }
    }

    IEnumerator ShadowUpdate()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();
            // Runs after the frame's animation, so the shadow follows the spine's final x for that
            // frame.
            _shadow.transform.position = new Vector2(_spine.transform.position.x, _shadow.transform.position.y);
        }
    }

    /// <summary>
    /// Runs one sequence step per pass: it sets the animator state from the step name, waits, then
    /// moves to the next step. A step with stateTime 0 waits for ReadyToNextAttack, an attack step
    /// stretches its clip to stateTime, and any other step waits a random time.
    /// </summary>
    public virtual IEnumerator AIUpdate()
    {
        AnimatorStateInfo animatorState;
        float stateTime;
        float wait_time;
        float min_wait_time;
        float max_wait_time;

        while(_live)
        {
            // At game over the enemy walks to the exit position and this loop ends for good.
            if (GameManager.Instance._gameState == E.GAMESTATE.OVER)
            {
                EnemyMoveEnd();
                yield break;
            }

            // While stunned, the step index does not advance, so the sequence resumes at the same
            // step after UnitStunRecovery.
            if(_stun)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            //Sequence Check

            if(_aiState >= _aiSeqData.Count)
            {
                _aiState = 0;
            }

            // Remembers the most recent split step so other code can read _aiStateSplit.
            if(_aiSeqData[_aiState]._seqSplit)
            {
                _aiStateSplit = _aiState;
            }

            //StateAndSpeedChange

            PlayerStateChange(StringToState(_aiSeqData[_aiState]._stateName));  //상태 변경

           

            //stateTime 이 0일시 애니메이션이 종료될때까지 대기
            if (_aiSeqData[_aiState]._stateTime.CompareTo(0.0f) == 0)
            {
                // The wait has no timeout and lasts until _aiWait is cleared.
                _aiWait = true;
                while (_aiWait)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            else
            {
                // The six attack and pre-attack names are the only steps whose length is enforced
                // by changing animator speed; the step ends when _aiWait is cleared.
                if (_aiSeqData[_aiState]._stateName == "Attack" ||
                    _aiSeqData[_aiState]._stateName == "Attack2" ||
                    _aiSeqData[_aiState]._stateName == "Attack3" ||
                    _aiSeqData[_aiState]._stateName == "PreAttack" ||
                    _aiSeqData[_aiState]._stateName == "PreAttack2" ||
                    _aiSeqData[_aiState]._stateName == "PreAttack3")
                {
                    animatorState = _animator.GetCurrentAnimatorStateInfo(0);

                    stateTime = animatorState.length;
                    // Speed is the clip length divided by stateTime; a 1.5 s clip with stateTime 3
                    // plays at 0.5, so it lasts 3 seconds.
                    _animator.speed = 1.0f / (_aiSeqData[_aiState]._stateTime / stateTime);

                    _aiWait = true;
                    while (_aiWait)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    _animator.speed = 1.0f;
                }
                else
                {
                    // The wait is stateTime plus or minus the range, picked evenly; for 2 ± 0.5 it
                    // falls between 1.5 and 2.5 seconds.
                    min_wait_time = _aiSeqData[_aiState]._stateTime - _aiSeqData[_aiState]._stateTime_range;
                    max_wait_time = _aiSeqData[_aiState]._stateTime + _aiSeqData[_aiState]._stateTime_range;

                    wait_time = UnityEngine.Random.Range(min_wait_time, max_wait_time);

                    yield return new WaitForSeconds(wait_time);
                }
            }

            // Advanced only after the wait, and wrapped back to 0 at the top of the next pass.
            _aiState++;
        }
    }

    /// <summary>
    /// Starts the move by name so that EnemyMoveNext and UnitDead can stop it by the same name.
    /// </summary>
    public void EnemyMove()
    {
        if (!_live)
        {
            return;
        }

        switch (_area)
        {
            case 0:
                StartCoroutine("EnemyMoveTo", _firstArea);
                break;
            case 1:
                StartCoroutine("EnemyMoveTo", _secondArea);
                break;
            case 2:
                StartCoroutine("EnemyMoveTo", _thirdArea);
                break;
        }
    }

    /// <summary>
    /// Waits for _emTest's EnemyDead coroutine for this lane, then parks the object at (10, -2, 0)
    /// and counts one kill toward the total-kills achievement.
    /// </summary>
    IEnumerator WalkOut(float waitTime)
    {
        yield return StartCoroutine(_emTest.EnemyDead(_area, waitTime));

        transform.position = new Vector3(10.0f, -2.0f,0.0f);
        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.KILLCOUNTTOTAL, 1);
    }

    /// <summary>
    /// Slides along x at 24 units per second and sets y to 0.5. From x 10 to -12.5 (22.5 units),
    /// travelTime is 0.5 × 22.5 / 12 = 0.9375 seconds. Lerp clamps the fraction, so the last frame
    /// lands exactly on the target.
    /// </summary>
    IEnumerator EnemyMoveTo(Vector2 moveTo)
    {
        float travelTime = 0.5f * (Mathf.Abs(moveTo.x - transform.localPosition.x) / 12.0f);
        float startTime = Time.time;
        float journeyFraction;
        float startMove = transform.localPosition.x;

        float currentTime;
        float moving;

        while (true)
        {
            currentTime = Time.time;
            journeyFraction = (currentTime - startTime) / travelTime;
            _isMoving = true;

            moving = Mathf.Lerp(startMove, moveTo.x, journeyFraction);
            transform.localPosition = new Vector3(moving, 0.5f, 0); 

            if (journeyFraction >= 1.0f)
            {
                // Restarts the stored AI enumerator on arrival. After EnemyMoveNext this continues
                // the same sequence from where it was.
                if(!_isTutorialMob)
                {
                    base.StopCoroutine(_aiUpdateRutine);
                    base.StartCoroutine(_aiUpdateRutine);
                }
                
                _isMoving = false;
                // The collider is enabled only on arrival; UnitDead disables it again.
                _collider.enabled = true;
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Sends the enemy to x 0, the exit position, after game over.
    /// </summary>
    public void EnemyMoveEnd()
    {
        base.StopCoroutine("AIUpdate");
        base.StartCoroutine(EnemyMoveTo(_lastArea));
    }

    public void EnemyMoveNext(int index)
    {
        // Cancels any approach still running so the two moves do not fight over the position.
        base.StopCoroutine("EnemyMoveTo");
        _area = index;
        EnemyMove();
    }

    /// <summary>
    /// Clears _aiWait to release AIUpdate's wait, then returns to idle if still alive.
    /// </summary>
    public void ReadyToNextAttack()
    {
        _aiWait = false;
        UnitIdle();
    }

    public void AttackActive()
    {
        GameManager.Instance.TestEnemyAttack(_attack);
    }

    public void UnitIdle()
    {
        if (!_live)
        {
            return;
        }
        PlayerStateChange(E.UNITSTATE.IDLE);
    }

    public void UnitAttack()
    {
        if (!_live)
        {
            return;
        }
        PlayerStateChange(E.UNITSTATE.ATTACK);
    }

    /// <summary>
    /// Spawns a fireball at the first _weaponMesh object named exactly "Weapon" and does nothing if
    /// none exists. The fireball carries this enemy's attack value and is launched with Gogo(0.2f).
    /// </summary>
    public void MonsterSkill1()
    {
        for (int i = 0; i < _weaponMesh.Count; ++i)
        {
            if (_weaponMesh[i].gameObject.name.CompareTo("Weapon") == 0)
            {
                Transform weaponTr = _weaponMesh[i].GetComponent<Transform>();
                GameObject fireball = Instantiate(GameManager.Instance._mobSkillFireball, weaponTr.position, Quaternion.identity) as GameObject;

                FireballAttack fireballAttack = fireball.GetComponent<FireballAttack>();
                fireballAttack._attack = _attack;
                fireballAttack.Gogo(0.2f);
                _fireballStart.Play();
                break;
            }
        }
    }

    public void MonsterSkillMeteoStart()
    {
        _cloudEffect.gameObject.SetActive(true);
        SoundManager.Instance.PlaySFXSound("SFX_cloud");
    }

    public void MonsterSkillMeteoEnd()
    {
        if (_cloudEffect.gameObject.activeSelf)
        {
            _cloudEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Drops a meteor 2 units left of the cloud effect's position and marks it as a meteor before
    /// launching it.
    /// </summary>
    public void MonsterSkill2()
    {
        var cloudPos = _cloudEffect.gameObject.transform.position;

        var fireballPos = new Vector3((cloudPos.x - 2.0f), _cloudEffect.gameObject.transform.position.y, _cloudEffect.gameObject.transform.position.z);
        GameObject skillMeteo = Instantiate(GameManager.Instance._mobSkillMeteo, fireballPos, Quaternion.identity) as GameObject;
        FireballAttack fireballAttack = skillMeteo.GetComponent<FireballAttack>();
        fireballAttack._attack = _attack;
        fireballAttack._isMeteo = true;
        fireballAttack.Gogo(0.2f);
    }

    /// <summary>
    /// Notice particles appear only while the game score is below the counter helper duration from
    /// the game settings.
    /// </summary>
    public void EventPreAttackNotice()
    {
        if(GameManager.Instance._gameScore < DataManager.Instance._gameSettings._counterHelperDuration)
        {
            _preAttackNoticeParticle.SetActive(true);
        }
    }

    /// <summary>
    /// Swaps the pre-attack notice for the attack notice, under the same score limit.
    /// </summary>
    public void EventAttackNotie()
    {
        if (GameManager.Instance._gameScore < DataManager.Instance._gameSettings._counterHelperDuration)
        {
            _preAttackNoticeParticle.SetActive(false);
            _attackNoticeParticle.SetActive(true);
        }
    }

    public void EventAttackNoticeDisable(float time = 0.0f)
    {
        StartCoroutine("DisableAttackNotice", time);

    }

    /// <summary>
    /// Hides the attack notice after the given delay; EventAttackNoticeDisable defaults it to 0.
    /// </summary>
    IEnumerator DisableAttackNotice(float time)
    {
        yield return new WaitForSeconds(time);
        _attackNoticeParticle.SetActive(false);
    }

    public void EventWolfMonsterPreAttack()
    {
        SoundManager.Instance.PlaySFXSound("SFX_dogbite_pre");
    }

    public void EventMonsterPreAttack()
    {
        _preattackFireballEffect.SetActive(true);
    }

    public void EventMonsterEndPreAttack()
    {
        _preattackFireballEffect.SetActive(false);
    }

    /// <summary>
    /// Same as MonsterSkill1 but launches with Gogo(0.1f) and does not play the fireball start
    /// effect.
    /// </summary>
    public void MonsterSkill3()
    {
        for(int i=0; i<_weaponMesh.Count; ++i)
        {
            if(_weaponMesh[i].gameObject.name.CompareTo("Weapon") == 0)
            {
                Transform weaponTr = _weaponMesh[i].GetComponent<Transform>();
                GameObject fireball = Instantiate(GameManager.Instance._mobSkillFireball, weaponTr.position, Quaternion.identity) as GameObject;
                FireballAttack fireballAttack = fireball.GetComponent<FireballAttack>();
                fireballAttack._attack = _attack;
                fireballAttack.Gogo(0.1f);
                break;
            }
        }
    }

    public void EventSwordAttack()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bash1");
        // Places the trail 1.1 left of and 0.5 above the spine before playing it;
        // EventSwordAttack2 uses 1.2 left with no vertical offset.
        _swordTrail.gameObject.transform.position = new Vector2(_spine.transform.position.x-1.1f,_spine.transform.position.y+0.5f);
        _swordTrail.Play();
    }

    public void EventSwordAttack2()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bash1");
        _swordTrail.gameObject.transform.position = new Vector2(_spine.transform.position.x-1.2f,_spine.transform.position.y);
        _swordTrail.Play();
    }
    public void EventWolfAttack()
    {
        SoundManager.Instance.PlaySFXSound("SFX_dogbite");
        GameManager.Instance.PlayerWolfDamaged();
    }

    /// <summary>
    /// Flashes the body meshes red at 0.8 alpha for 0.1 seconds, then sets them back to opaque
    /// white.
    /// </summary>
    IEnumerator DamagedEffect()
    {
        for(int i=0; i<_meshRenderer.Count; ++i)
        {
            _meshRenderer[i].material.SetColor("_TintColor", new Color(1.0f, 0.0f, 0.0f, 0.8f));
        }

        yield return new WaitForSeconds(0.1f);

        for(int i=0; i<_meshRenderer.Count; ++i)
        {
            _meshRenderer[i].material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
        }
    }
    
    /// <summary>
    /// Applies a hit. In the tutorial, damage is replaced before the alive check: 1 normally, or
    /// 1000 when isMustDead. Damage is raised to at least 1 and truncated to an int, so 0.4 deals 1
    /// and 7.9 deals 7. Hit particles play even on the killing blow.
    /// </summary>
    public void UnitDamaged(float damage = 1, bool isCritical = false, bool isGaurd = false, bool isMustDead = false)
    {
        if (GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
        {
            if (!isMustDead)
            {
                damage = 1;
            }
            else
            {
                damage = 1000;
            }
        }

        if (!_live)
        {
            return;
        }

        // Picks one of three strike sounds from 0 to 99: below 33 gives the first, 33 to 65 the
        // second, 66 to 99 the third.
        int randomVoice = UnityEngine.Random.Range(0, 100);

        if (randomVoice < 33)
        {
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike1");
        }
        else if (randomVoice >= 33 && randomVoice < 66)
        {
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike2");
        }
        else if (randomVoice >= 66 && randomVoice < 100)
        {
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike3");
        }

        if (damage < 1)
        {
            damage = 1;
        }
        GameManager.Instance.DisplayDmg((int)damage, false, transform.position, isCritical);
        _hp = (_hp - (int)damage);
        _hpSlider._amount = _hp / _maxHP;

        // At zero or below, UnitDead runs; otherwise the guard or damage reaction plays and CP
        // drains to the player.
        if (_hp <= 0)
        {
            UnitDead();
        }
        else
        {
            if(isGaurd)
            {
                _guardAnim.Play("Mon_Budlebudle", -1, 0.0f);
            }
            else
            {
                _guardAnim.Play("Mon_BudleDamage", -1, 0.0f);
                if (_meshRenderer.Count != 0)
                {
                    StartCoroutine("DamagedEffect");
                }
            }
            GameManager.Instance.SoulDrain(transform.position, DataManager.Instance._playerData._attackCP, false);
            _animator.SetTrigger(StateToKey(E.UNITSTATE.DAMAGED));
        }

        if (isGaurd)
        {
           
            _guardEffect.Play();           
        }
        else
        {
            //Damaged Effects    
            int weaponEffectNum = PassiveManager.Instance._weaponHitEffectNum;
            // An out-of-range effect index from PassiveManager falls back to 0.
            if (weaponEffectNum < 0 || weaponEffectNum >= _hitEffect.Length)
            {
                weaponEffectNum = 0;
            }

            // Critical hits use the separate crit effect only with effect index 0, placed at a
            // random point inside the first body mesh's local bounds. This and the normal path
            // both read _meshRenderer[0], so the variant must have at least one body mesh.
            if (isCritical && weaponEffectNum == 0)
            {
                
                float cX = UnityEngine.Random.Range(_meshRenderer[0].localBounds.min.x, _meshRenderer[0].localBounds.max.x);
                float cY = UnityEngine.Random.Range(_meshRenderer[0].localBounds.min.y, _meshRenderer[0].localBounds.max.y);

                _crihitEffect.transform.position = new Vector3(cX + _meshRenderer[0].transform.position.x, 0.5f + cY + _meshRenderer[0].transform.position.y, _crihitEffect.transform.position.z);
                _crihitEffect.Emit(1);
            }
            else
            {
                //ParticleEmssionInfo
                float x = UnityEngine.Random.Range(_meshRenderer[0].localBounds.min.x, _meshRenderer[0].localBounds.max.x);
                float y = UnityEngine.Random.Range(_meshRenderer[0].localBounds.min.y, _meshRenderer[0].localBounds.max.y);
                // The normal hit position adds the first body mesh's local position, not its world
                // position as the crit path does.
                Vector3 pos = new Vector3(x + _meshRenderer[0].transform.localPosition.x, 0.5f + y + _meshRenderer[0].transform.localPosition.y, _hitEffect[weaponEffectNum].transform.localPosition.z);

                // The particle list is reassigned only when the chosen effect object was inactive.
                // After the loop it holds pei when pei has entries and null when it is empty.
                if (!_hitEffect[weaponEffectNum].gameObject.activeSelf)
                {
                    _hitEffect[weaponEffectNum].gameObject.SetActive(true);
                    ParticleEmssionInfo[] pei = _hitEffect[weaponEffectNum].GetComponentsInChildren<ParticleEmssionInfo>();
                    _hitEffectPlayEmit._particles = null;

                    for (int i = 0; i < pei.Length; ++i)
                    {
                        _hitEffectPlayEmit._particles = pei;
                    }
                }
                _hitEffectPlayEmit.PlayEmit(pos);
            }            
        }        
    }

    IEnumerator ResetHitEffect(float time)
    {
        yield return new WaitForSeconds(time);
    }

    public void UnitSkillHitEffect()
    {
        _skillHitEffect.Play();
        _skillHitAnim.gameObject.SetActive(true);
        _skillHitAnim.Play("Hit", -1, 0.0f);
    }

    /// <summary>
    /// Applies counter damage: the player's counter damage times multiple, truncated. In the
    /// tutorial it is 1. No minimum of 1 is applied here.
    /// </summary>
    public void UnitCounterDamaged(float multiple = 1.0f)
    {
        if (!_live)
        {
            return;
        }

        int randomVoice = UnityEngine.Random.Range(0, 100);

        if (randomVoice < 33)
        {
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike1");
        }
        else if (randomVoice >= 33 && randomVoice < 66)
        {
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike2");
        }
        else if (randomVoice >= 66 && randomVoice < 100)
        {
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike3");
        }

        // The counter effect plays even when this hit kills.
        _counterEffect.Emit(1);
        float damage = GameManager.Instance.GetPlayerCounterDamage() * multiple;

        damage = (int)(damage);

        if(GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
        {
            damage = 1;
        }

        _hp = (_hp - (int)(damage));
        GameManager.Instance.DisplayDmg((int)damage, false, transform.position);
        _hpSlider._amount = (_hp / _maxHP);

        // Marks the death as a counter kill before UnitDead.
        if (_hp <= 0)
        {
            _jGuardDead = true;
            UnitDead();
        }
        else
        {
            if (_meshRenderer.Count != 0)
            {
                StartCoroutine("DamagedEffect");
            }
            _guardAnim.Play("Mon_BudleDamage", -1, 0.0f);

            // Splits the reward into six drains of the stage attack CP times the counter CP
            // multiplier over 6. With attack CP 12 and multiplier 1.5, each drain is 3 and the
            // total is 18.
            for (int i = 0; i < 6; i++)
            {
                GameManager.Instance.SoulDrain(transform.position, DataManager.Instance._stageData[GameManager.Instance._gameStage]._attackCP * (DataManager.Instance._playerData._counterAttackCPMult / 6f), true);
            }
            _animator.SetTrigger(StateToKey(E.UNITSTATE.DAMAGED));
        }

    }

    /// <summary>
    /// Kills the enemy whatever its HP, going through the same UnitDead path as normal damage.
    /// </summary>
    public void UnitMustDead()
    {
        if (!_live)
        {
            return;
        }

        _hp = 0;
        _hpSlider._amount = 0;

        if (_hp <= 0)
        {
            UnitDead();
        }
        else
        {
           _animator.SetTrigger(StateToKey(E.UNITSTATE.DAMAGED));
        }

    }

    /// <summary>
    /// Does nothing for the fallback variant when it never had a stun object.
    /// </summary>
    public void EventStun(bool flag)
    {
        if(_stunObj == null)
        {
            return;
        }

        _stunObj.SetActive(flag);
    }

    /// <summary>
    /// Setting _stun pauses AIUpdate at its current step. Each call starts its own recovery timer,
    /// so the earliest timer to expire ends the stun.
    /// </summary>
    public void UnitStun(float time)
    {
        _stun = true;
        EventStun(true);
        PlayerStateChange(E.UNITSTATE.STUN);
        StartCoroutine("UnitStunRecovery", time);
    }

    /// <summary>
    /// After the delay, clears the stun, hides the stun object and triggers the animator's recovery
    /// before returning to idle.
    /// </summary>
    IEnumerator UnitStunRecovery(float time)
    {
        yield return new WaitForSeconds(time);

        _stun = false;
        EventStun(false);
        _animator.SetTrigger("StunRecovery");
        PlayerStateChange(E.UNITSTATE.IDLE);
    }

	/// <summary>
	/// Handles death once: it clears active effects, scores the kill, disables the collider, ends
	/// any stun, pays gold and CP, then sets _live false. After that, damage calls return early and
	/// the AIUpdate and HeadAura loops end.
	/// </summary>
	public void UnitDead()
	{
        if (_cloudEffect.gameObject.activeSelf)
        {
            _cloudEffect.gameObject.SetActive(false);
        }

        if (_preattackFireballEffect.activeSelf)
        {
            _preattackFireballEffect.SetActive(false);
        }
        GameManager.Instance.IncreaseGameScore(1);
        _collider.enabled = false;
        MonsterSkillMeteoEnd();

        if (_stun)
        {
            _stun = false;
            EventStun(false);
        }

        // The recovery trigger is set even when not stunned, so the animator can leave a stun
        // state before IDLE and then DEAD are applied.
        _animator.SetTrigger("StunRecovery");

        PlayerStateChange(E.UNITSTATE.IDLE);

        // Pays killCP in three drains of 0.33 each; killCP 30 gives 9.9 per drain and 29.7 in
        // total.
        float cpValue = _killCP * 0.33f;
        PlayerStateChange(E.UNITSTATE.DEAD);

        // The int Random.Range excludes the max, so min 5 and max 10 gives 5 to 9; equal bounds
        // return min.
        int gold = UnityEngine.Random.Range(_minGold, _maxGold);

        GameManager.Instance.CoinDrain(transform.position, gold);

        GameManager.Instance.SoulDrain(transform.position, cpValue, true);    //death reward cp
        GameManager.Instance.SoulDrain(transform.position, cpValue, true);
        GameManager.Instance.SoulDrain(transform.position, cpValue, true);

        _live = false;

        // Renaming does not block reuse, because EnemySummon sets the name again from EnemyData.
        base.name = "Dead";

        _hpSlider.gameObject.SetActive(false);
        StartCoroutine("DeadAlpha");

        // Stops only a move that was started by name, the approach from EnemyMove.
        StopCoroutine("EnemyMoveTo");

        if(!_isTutorialMob)
        {
            StopCoroutine(_aiUpdateRutine);
        }
	}

    /// <summary>
    /// Over 0.5 seconds, brightness drops from 1 to 0 and alpha from 1 to 0.5; at 0.25 s they are
    /// 0.5 and 0.75. When brightness reaches 0, WalkOut starts with a 1 second wait.
    /// </summary>
    IEnumerator DeadAlpha()
    {
        float DeadTime = 0.5f;
        float startTime = Time.time;
        float journeyRatio;
        float brightness;
        float alpha;

        while (true)
        {
            journeyRatio = (Time.time - startTime) / DeadTime;
            brightness = Mathf.Lerp(1.0f, 0.0f, journeyRatio);
            alpha = Mathf.Lerp(1.0f, 0.5f, journeyRatio);

            for (int i = 0; i < _meshRenderer.Count; ++i)
            {
                _meshRenderer[i].material.SetColor("_TintColor", new Color(brightness, brightness, brightness, alpha));
            }
            if(_weaponRender.Count > 0)
            {
                for (int i=0; i<_weaponRender.Count; ++i)
                {
                    _weaponRender[i].material.SetColor("_TintColor", new Color(brightness, brightness, brightness, alpha));
                }
            }

            if (brightness <= 0)
            {
                StartCoroutine("WalkOut", 1.0f);
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Passes the call straight to CBaseUnit and returns its result, which
    /// TutorialAutoPreAttackForCounter checks.
    /// </summary>
    public override bool PlayerStateChange(E.UNITSTATE state)
    {
        return base.PlayerStateChange(state);
    }

    /// <summary>
    /// "CounterSkill" hits deal counter damage at multiplier 1; "CounterSkill_Upgrade" uses the
    /// player's super counter multiplier.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.CompareTo("CounterSkill") == 0)
        {
            UnitCounterDamaged(1.0f);
        }
        else if (other.tag.CompareTo("CounterSkill_Upgrade") == 0)
        {
            UnitCounterDamaged(GameManager.Instance.GetPlayerSuperCounter());
        }
    }

    /// <summary>
    /// Moves the death effect to the spine's current position, activates it and plays it.
    /// </summary>
    public void EventDeadEffect()
    {
        if(_meshRenderer != null)
        {
            _enemyDeadEffect.gameObject.transform.position = new Vector2(_spine.transform.position.x, _spine.transform.position.y);
            _enemyDeadEffect.gameObject.SetActive(true);
            _enemyDeadEffect.Play();
        }
    }

    /// <summary>
    /// Enters pre-attack, then after 1 second tells GameManager to start the tutorial shield step.
    /// </summary>
    public void TutorialPreAttack()
    {
        StartCoroutine("TutorialAttackSeq");
    }

    IEnumerator TutorialAttackSeq()
    {
        PlayerStateChange(E.UNITSTATE.PREATTACK);
        yield return new WaitForSeconds(1.0f);
        GameManager.Instance.TutorialShieldGo();
    }

    public void TutorialAutoPreAttack()
    {
        PlayerStateChange(E.UNITSTATE.PREATTACK);
    }

    /// <summary>
    /// Acts only when the state change to PREATTACK succeeds. The counter notice is scheduled 0.7
    /// seconds later only the first time on this object, while counter timing is signalled on every
    /// success.
    /// </summary>
    public void TutorialAutoPreAttackForCounter()
    {
        if(PlayerStateChange(E.UNITSTATE.PREATTACK))
        {
            if(!_isFirstCounter)
            {
                _isFirstCounter = true;
                StartCoroutine("TutorialCounterNotice");
            }
            GameManager.Instance.TutorialCounterTiming(true);
        }

    }

    IEnumerator TutorialCounterNotice()
    {
        yield return new WaitForSeconds(0.7f);
        GameManager.Instance.TutorialCounterGo();
    }

    public void TutorialAttack()
    {
        PlayerStateChange(E.UNITSTATE.ATTACK);
    }

    public void TutorialSeqAdd()
    {
        StartCoroutine("AddSeq");
    }

    /// <summary>
    /// After 2 seconds, ends tutorial control by creating and starting a fresh AIUpdate from step
    /// _aiState.
    /// </summary>
    IEnumerator AddSeq()
    {
        yield return new WaitForSeconds(2.0f);
        _isTutorialMob = false;
        _aiUpdateRutine = AIUpdate();
        StartCoroutine(_aiUpdateRutine);
    }
}
