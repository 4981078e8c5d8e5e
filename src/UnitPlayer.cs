/*
 * Runs the player character: it turns player data, upgrade levels and passive effects into attack,
 * defence, speed and skill values; takes input from the keyboard in Update, from force touches in
 * LateUpdate and from public button handlers; and drives the animator through PlayerStateChange.
 * Start attaches animation events to the clips, so each clip later calls EventCanChangeState to
 * unlock input and EventChangeState when it ends. Damaged turns each enemy hit into one of these
 * outcomes: a skill-shot block, a guard, a just-guard counter, a shield charge lost, or damage
 * followed by a spell of invulnerability. Many methods share the flags _canChangeState,
 * _isNoDamageMode, _isGuardMode, _isCounterAttack, _isDamaged and _isShieldClick, and they read
 * and write them in a set order. Start must run before any attack or hit, because it fills
 * _currentPlayerStat and _passiveEffect, which every stat formula reads.
 */
using UnityEngine;
using E;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

public class UnitPlayer : CBaseUnit
{
    //플레이어데이터
    PlayerData _currentPlayerStat;
    private static int atakState = Animator.StringToHash("Base.Atak1");
    [HideInInspector]
    public int _skillgauge = 0;
    /// <summary>
    /// Usable skill shots, worked out from _skillgauge only in the Skillgauge setter and capped at
    /// _maxSkillShotBullet.
    /// </summary>
    int _skillBulletCount = 0;
    /// <summary>
    /// Upgrade levels, copied in Start from the player data. Attack, speed and defence multiply the
    /// increase amounts of upgrade entries 0, 1 and 2.
    /// </summary>
    int _atkLv;
    int _spdLv;
    int _defLv;

    /// <summary>
    /// Flat attack is base attack plus upgrade bonus plus weapon attack, then scaled by passive
    /// damage and _adsBuff. Example: attack 10, increase 2, level 3, weapon 4 gives 20; with
    /// _totalDmgUp 0.5 and _adsBuff 1 the result is 30.
    /// </summary>
    private float AttackCalc()
    {
        return (_currentPlayerStat._attack + DataManager.Instance._upgradeData[0]._data._increaseAmount * _atkLv + _weaponAtk) * (1f + _passiveEffect._totalDmgUp) * _adsBuff;
    }
    private float CriticalAttackCalc()
    {
        return AttackCalc() * _currentPlayerStat._critDmgMult;
    }
    /// <summary>
    /// Returned as a fraction. OnUnitAttack compares a 0..99 roll against this value times 100, so
    /// 0.25 means a 25% chance.
    /// </summary>
    private float CriticalRateCalc()
    {
        return _currentPlayerStat._critRate + _passiveEffect._critUp;
    }
    /// <summary>
    /// Counter damage adds 1 to the two multipliers. Example: attack 30, counter multiplier 0.5 and
    /// passive 0.2 give 30 × 1.7 = 51.
    /// </summary>
    public float CounterAttackCalc()
    {
        return AttackCalc() * (_currentPlayerStat._counterAttackDmgMult+1f+ _passiveEffect._caDmgUp);
    }
    public float SuperCounterAttackMult()
    {
        return _currentPlayerStat._superCcounterAttackDmgMult;
    }
    /// <summary>
    /// Attacks per second. Start divides attack clip lengths by it to place the unlock event, and
    /// AttackSpeedAfterJustGuardCalc uses it as its base.
    /// </summary>
    private float AttackSpeedPerSecCalc()
    {
        return (_currentPlayerStat._attackRate + DataManager.Instance._upgradeData[1]._data._increaseAmount * _spdLv) * (1f + _passiveEffect._speedUp);
    }
    /// <summary>
    /// Animator speed for skill-shot states. A _fastSkillMotion of 0.25 gives 1 / 1.25 = 0.8.
    /// </summary>
    private float SkillAttackSpeedCalc()
    {
        return 1f / (1 + _passiveEffect._fastSkillMotion);
    }
    /// <summary>
    /// Animator speed while the just-guard buff is on. Example: rate 2 with _spdUpAfterJguard 0.5
    /// gives 2 / 1.5 ≈ 1.33.
    /// </summary>
    private float AttackSpeedAfterJustGuardCalc()
    {
        return AttackSpeedPerSecCalc() / (1f + _passiveEffect._spdUpAfterJguard);
    }

    /// <summary>
    /// Seconds that JustGuardBuff waits before clearing the buff. It reads the same passive field
    /// that AttackSpeedAfterJustGuardCalc divides by.
    /// </summary>
    private float JDBuffTimeCalc()
    {
        return _passiveEffect._spdUpAfterJguard;
    }
    /// <summary>
    /// Gauge points per skill bullet. Example: reload count 5 minus passive 1 means every 4 hits
    /// give a bullet. The Skillgauge setter divides and takes a remainder by this value, so it must
    /// stay above zero.
    /// </summary>
    public int SkillShotReloadCalc()
    {
        return _currentPlayerStat._skillShotReloadCount - _passiveEffect._reloadHitDecrease;
    }
    /// <summary>
    /// Length in seconds of the just-guard window. Damaged compares it with the time since
    /// _guardTime was set.
    /// </summary>
    private float JustGuardTimeCalc()
    {
        return _currentPlayerStat._justGuardTime + _passiveEffect._jguardTimeIncrease;
    }
    /// <summary>
    /// Defence acts as a percentage cut. Example: defence 20 plus 5 × level 2 = 30, scaled by 1 +
    /// 0.5 = 45, so 0.45 of the damage goes and 100 becomes 55. Mathf.Max keeps the result at 0
    /// when the cut passes 100%.
    /// </summary>
    private float DefenceCalc(float damage)
    {
        return Mathf.Max(damage * (1.0f - ((_currentPlayerStat._defence + DataManager.Instance._upgradeData[2]._data._increaseAmount * _defLv)  * (1f + _passiveEffect._totalDefUp + (_adsBuff - 1f)) * 0.01f)), 0);
    }
    private float SkillAttackCalc()
    {
        return AttackCalc() * _currentPlayerStat._skillShotDmgMult * (1f + _passiveEffect._totalSkillDmgUp);
    }

    /// <summary>
    /// Returns critical damage once and then clears _isCritical, so any caller that needs the
    /// critical flag must read it before this call, as EventAttackActive does.
    /// </summary>
    private float AttackDmg()
    {
        float damage = AttackCalc();
        if (_isCritical)
        {
            damage = CriticalAttackCalc();
            _isCritical = false;
        }
        return damage;
    }
    /// <summary>
    /// Every write clamps the gauge, recalculates the bullet count, may start the skill tutorial
    /// and refreshes the gauge UI. Example: reload 4 and max 3 bullets give a cap of 16. A gauge of
    /// 11 gives min(2, 3) = 2 bullets with 3 points shown on the partial bar.
    /// </summary>
    int Skillgauge
    {
        get
        {
            return _skillgauge;
        }
        set
        {
            _skillgauge = value;
            // The tutorial counter gets the value as written, before the clamp below.
            if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
            {
                GameManager.Instance.RefreshTutorialSkillBulletCount(_skillgauge);
            }
            int skillReloadCount = SkillShotReloadCalc(); //스킬 1칸의 값으로.
            // The cap is one segment more than the bullet maximum, so the gauge can hold a filled
            // partial bar while the bullets sit at the maximum.
            _skillgauge = Mathf.Min(skillReloadCount * (_currentPlayerStat._maxSkillShotBullet+1),_skillgauge);
            

            if (_skillgauge == 0)
            {
                _skillBulletCount = 0;
            }
            else
            {
                //스킬 사용 수 계산.
                _skillBulletCount = Mathf.Min(_skillgauge / skillReloadCount, _currentPlayerStat._maxSkillShotBullet);
                
            }


            // _tutorialSkillCheck makes the tutorial skill step fire only the first time one
            // bullet is reached.
            if (_skillBulletCount == 1 && _tutorialSkillCheck == false && GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
            {
                _tutorialSkillCheck = true;
                GameManager.Instance.TutorialSkillGo();
            }

            // When the gauge divides to exactly 4 segments, the partial bar is drawn full (the
            // reload count) instead of the remainder, which would be 0 at that point.
            if (_skillgauge / skillReloadCount == 4)
            {
                GameManager.Instance.DisplaySkillGauge(_skillBulletCount, skillReloadCount);
            }
            else {
                GameManager.Instance.DisplaySkillGauge(_skillBulletCount,_skillgauge % skillReloadCount);
            }
        }
    }
    public int SkillBulletCount()
    {
        return _skillBulletCount;
    }
    public bool IsDamaged()
    {
        return _isDamaged;
    }

    #region Variables
    //이펙트
    List<SkinnedMeshRenderer> _playerBodyMeshRenderers = new List<SkinnedMeshRenderer>(); // 피격시 투명화용
    /// <summary>
    /// Both hand guns, found in Start by material name. They are switched on and off by the weapon
    /// swaps and the damage blink, and tinted by DamagedEffect.
    /// </summary>
    List<MeshRenderer> _normalWeaponMeshRenderer = new List<MeshRenderer>();
    public MeshRenderer _skillWeaponMeshRenderer;

    /// <summary>
    /// Set by OnUnitAttack's critical roll. EventAttackActive reads it to pick the effect, and
    /// AttackDmg reads it and clears it.
    /// </summary>
    bool _isCritical = false;
    /// <summary>
    /// Set by Counter and cleared by JustGuardBuff. While it is true, PlayerStateChange runs attack
    /// states at AttackSpeedAfterJustGuardCalc speed.
    /// </summary>
    bool _spdUpBuff = false;
    /// <summary>
    /// Seconds of hit invulnerability, loaded from game settings in Start and waited out by
    /// UnbeatableTime.
    /// </summary>
    float _unbeatableTime;
    bool _unbeatable = false;
    /// <summary>
    /// Multiplier applied to damage that has already passed through DefenceCalc when a hit lands on
    /// a normal guard.
    /// </summary>
    float _guardDmgRate;
    /// <summary>
    /// Seconds the animator stays frozen in JustGuardDelay and SkillshotDelay.
    /// </summary>
    float _justGuardStopMotionTime;

    public ParticleSystem[] _skipGunEffect;
    public ParticleSystem _leftGunEffect;
    public ParticleSystem _leftCriGunEffect;
    public ParticleSystem _rightGunEffect;
    public ParticleSystem _rightCriGunEffect;
    public ParticleSystem[] _guardEffect;
    public ParticleSystem _skillGunEffect;
    public ParticleSystem _damagedEffect;
    public ParticleSystem _jguardEffect;
    public ParticleSystem _adAuraEffect;
    public GameObject _adShieldObject;
    /// <summary>
    /// One animator per remaining shield charge. Damaged removes the entry at index
    /// _adsShieldCount, so the list length follows the count.
    /// </summary>
    public List<Animator> _adShieldEffect = new List<Animator>(); //ADS보호막 이펙트
    public ParticleSystem _adShieldCrashEffect;
    public GameObject _adShieldEffectLine;


    public GameObject _spdUpBuffEffect;

    public ParticleSystem _fireballDamage;
    public ParticleSystem _meteoDamaged;
    public ParticleSystem _windKnifeDamaged;
    public ParticleSystem _deathScytheDamaged;
    public ParticleSystem _bombDamaged;
    public ParticleSystem _darkballDamaged;
    public Animator[] _wolfAffackAnim;
    public Animator _guardAnim;
    public ParticleSystem _ladingEffect;
    public CounterSuccessManager _counterSuccessMgr;
    public ParticleSystem _lazerHit;
    public ParticleSystem _batHit;


    //스킬샷 튜토리얼
    bool _tutorialSkillCheck = false;

    //PASSIVE  
    [HideInInspector]
    public int _adsShieldCount;
    /// <summary>
    /// Neutral at 1. AttackCalc uses it as a multiplier, and DefenceCalc adds (_adsBuff - 1) to the
    /// defence bonus.
    /// </summary>
    float _adsBuff = 1f;

    float _weaponAtk;
    private PassiveEffect _passiveEffect;
    #endregion

    /// <summary>
    /// Round-robin index into _csMgr. JustGuardDelay wraps it to 0 before use.
    /// </summary>
    private int _csPoolOrder = 0;
    public CounterSkillManager[] _csMgr;

    #region UNIT
    private string _lastCommand = "";
    public EnemyManager _emTest;
    public CommandManager _commandManager;
    public TextAsset _playerJson;
    public ParticleSystem _crptParticle;
    /// <summary>
    /// While true and guard is not held, Update calls OnUnitAttack every frame, and
    /// CanPlayerStateChange filters out the calls that cannot act.
    /// </summary>
    public bool _isAttackBtnHold = false;
    /// <summary>
    /// True while the guard input is held. It also queues a guard for EventCanChangeState to start
    /// once a skill shot unlocks.
    /// </summary>
    public bool _isShieldClick = false;
    /// <summary>
    /// Marks that guard was let go during a skill shot, so that EventCanChangeState does not start
    /// the queued guard.
    /// </summary>
    bool _isGuardReleaseWhileSkillShot = false;
    /// <summary>
    /// Stops a second SkillshotDelay from starting while one freeze is still running.
    /// </summary>
    bool _skillshotdelaying = false;
    #endregion

    #region FUNCTION

    #region BASIC
    // Use this for initialization
    void Awake()
    {
        DataManager instance = DataManager.Instance;
        var N = SimpleJSON.JSON.Parse(_playerJson.text);
        JSONNode data = N["PlayerData"];
    }

    // Use this for initialization
    void Start()
    {
        //스킨에 맞는 캐릭터 셋팅
        SkinnedMeshRenderer[] skinmesh = _animator.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        // Collects the front and back body meshes by material name. These are tinted by
        // DamagedEffect and blinked by UnbeatableEffect.
        for (int i = 0; i < skinmesh.Length; i++)
        {
            if (skinmesh[i].material.name.Contains("player_front") || skinmesh[i].material.name.Contains("player_back"))
            {
                _playerBodyMeshRenderers.Add(skinmesh[i]);
            }
        }

        // Sorts the weapon meshes by material name: one skill gun, and any number of normal guns.
        MeshRenderer[] meshRenderers = _animator.gameObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            if (meshRenderers[i].material.name.Contains("gun_large_01"))
            {
                _skillWeaponMeshRenderer = meshRenderers[i];
            }
            else if (meshRenderers[i].material.name.Contains("shopImg_wep_basic"))
            {
                _normalWeaponMeshRenderer.Add(meshRenderers[i]);
            }
        }

        // Shows the normal guns and hides the skill gun. This needs both renderer lookups above to
        // have run first.
        EventSwapToNormalWeapon();
        _crptParticle.Stop();
        // Works on a clone, so that changes during the run stay off DataManager's shared player
        // data.
        _currentPlayerStat = DataManager.Instance._playerData.Clone() as PlayerData;

        _atkLv = _currentPlayerStat._testatklv;
        _spdLv = _currentPlayerStat._testspdlv;
        _defLv = _currentPlayerStat._testdeflv;
        // Must be set before the clip loop below, because AttackSpeedPerSecCalc reads the passive
        // effect.
        _passiveEffect = PassiveManager.Instance.GetPassiveData();
        _weaponAtk = PassiveManager.Instance._weaponDamage;

        Dictionary<string, PlayerStateData> stateData = DataManager.Instance._playerData._dicStateData;
        // Each clip name is keyed by the part after its first underscore, for example
        // "Player_Attack1" becomes "Attack1". A name with no underscore, or a key missing from
        // stateData, throws.
        _animation = _animator.runtimeAnimatorController.animationClips;
        //overriding
        for (int i = 0; i < _animation.Length; i++)
        {
            string[] split = _animation[i].name.Split('_');
            string key = split[1];
            PlayerStateData dicData = stateData[key];
            float time = dicData._stateChangeTime;
            // For attack and critical clips, input unlocks after length / attack rate. Example:
            // 0.6 s at 2 per second unlocks at 0.3 s. A rate below 1 would push it past the clip
            // end, so it is capped at the clip length.
            if (key.CompareTo("Attack1") == 0 || key.CompareTo("Attack2") == 0 || key.CompareTo("Attack3") == 0 || key.CompareTo("Attack4") == 0 || key.CompareTo("Attack5") == 0 ||
                key.CompareTo("Critical1") == 0 || key.CompareTo("Critical2") == 0)
            {
                time = _animation[i].length / AttackSpeedPerSecCalc();
                if (_animation[i].length < time)
                {
                    time = _animation[i].length;
                }
            }
            // These clips get no events added here.
            if (key.CompareTo("Dead") == 0 || key.CompareTo("GuardOn") == 0 || key.CompareTo("Guard") == 0 || key.CompareTo("GuardOff") == 0 || key.CompareTo("JumpDown") == 0) continue;
            // Damaged, JumpUp and SkipAction get only an end-of-clip EventChangeState. An existing
            // event with that function name stops a duplicate from being added.
            if (key.CompareTo("Damaged") == 0 || key.CompareTo("JumpUp")==0 || key.CompareTo("SkipAction")==0)
            {
                AnimationEvent evt = new AnimationEvent();
                evt.time = _animation[i].length;
                evt.functionName = "EventChangeState";
                evt.stringParameter = key;
                AnimationEvent[] events = _animation[i].events;
                bool flag = true;
                for (int j = 0; j < events.Length; j++)
                {
                    if (events[j].functionName.CompareTo(evt.functionName) == 0)
                    {
                        flag = false;
                        if (Mathf.Approximately(events[j].time, evt.time) == false)
                        {
                            events[j].time = evt.time;
                        }
                    }
                }
                if (flag)
                {
                    _animation[i].AddEvent(evt);
                }
            }
            else
            {
                // Every other clip first gets an unlock event at the state change time, or the
                // attack time worked out above. It is not added when an identical function and
                // time already exist.
                AnimationEvent evt = new AnimationEvent();
                evt.time = Mathf.Min(time, _animation[i].length);
                evt.functionName = "EventCanChangeState";

                AnimationEvent[] events = _animation[i].events;
                bool flag = true;
                for (int j = 0; j < events.Length; j++)
                {
                    if (events[j].functionName.CompareTo(evt.functionName) == 0 && Mathf.Approximately(events[j].time, evt.time) == true)
                    {
                        flag = false;
                    }
                }
                if (flag)
                {
                    _animation[i].AddEvent(evt);
                }

                flag = true;

                // ...and then an EventChangeState at the clip end, so the state machine returns to
                // idle or guard.
                AnimationEvent evt2 = new AnimationEvent();
                evt2.time = _animation[i].length;
                evt2.functionName = "EventChangeState";
                evt2.stringParameter = key;
                for (int j = 0; j < events.Length; j++)
                {
                    if (events[j].functionName.CompareTo(evt2.functionName) == 0)
                    {
                        flag = false;
                        if (Mathf.Approximately(events[j].time, evt2.time) == false)
                        {
                            events[j].time = evt2.time;
                        }
                    }
                }
                if (flag)
                {
                    _animation[i].AddEvent(evt2);
                }
            }
        }
        // The UI gauge must learn the segment size before the setter below refreshes it.
        GameManager.Instance.InitSkillGauge(SkillShotReloadCalc());
        // Runs the setter to zero the bullets and draw the empty gauge.
        Skillgauge = 0;
        _unbeatableTime = DataManager.Instance._gameSettings._playerHitInvincibleTime;
        _guardDmgRate = DataManager.Instance._gameSettings._playerGuardDmgRate;
        _justGuardStopMotionTime = DataManager.Instance._gameSettings._justGuardStopMotionTime;
    }
    #endregion
    /// <summary>
    /// Shield charges are the passive shield count plus, when the ads buff flag is set, the
    /// settings bonus. The template is switched on only while it is being cloned, so the clones
    /// start active and the template ends hidden.
    /// </summary>
    public void DisplayAdsBuff()
    {
        //보호막 생성
        _adsShieldCount = _passiveEffect._shieldUp;
        _adShieldObject.gameObject.SetActive(true);
        if (PassiveManager.Instance.AdsBuffFlag == true)
        {
            _adsShieldCount += DataManager.Instance._gameSettings._adsShieldCount;
        }
        if (_adsShieldCount > 0)
        {
            _adShieldEffectLine.SetActive(true);
            _adShieldCrashEffect.gameObject.SetActive(true);
        }
        // Makes one clone per charge under the player. Its animator is stored in _adShieldEffect,
        // in the same order as the count.
        for (int i = 0; i < _adsShieldCount; i++)
        {
            GameObject go = Instantiate(_adShieldObject);
            go.transform.SetParent(this.gameObject.transform, false);
            _adShieldEffect.Add(go.GetComponent<Animator>());
        }
        _adShieldObject.gameObject.SetActive(false);
        if (_adsShieldCount > 0) AdsShieldEffectPlay();
    }

    /// <summary>
    /// Runs the same gate as PlayerStateChange without changing any state. OnUnitAttack uses it to
    /// reject input before rolling for a critical.
    /// </summary>
    private bool CanPlayerStateChange(UNITSTATE state)
    {
        bool result = false;
        // A second DEAD is always refused.
        if (state == UNITSTATE.DEAD && _state == UNITSTATE.DEAD)
        {
            return result;
        }
        // While the current clip holds the lock, only a target that CheckStateRank scores above 0
        // can interrupt, except DEAD, which is always let through.
        if (_canChangeState == false && state != UNITSTATE.DEAD)
        {
            int rank = CheckStateRank(_state, state);
            if (rank <= 0)
            {
                return result;
            }
        }
        result = true;
        return result;
    }
    /// <summary>
    /// Gates the request as CanPlayerStateChange does, then sets the animator speed for the new
    /// state. It returns true once the gates pass, whether or not base.PlayerStateChange accepted.
    /// </summary>
    public override bool PlayerStateChange(UNITSTATE state)
    {
        bool result = false;
        if (state == UNITSTATE.DEAD && _state == UNITSTATE.DEAD)
        {
            return result;
        }
        //캔체인지 스테이트식 내용
        if (_canChangeState == false && state != UNITSTATE.DEAD)
        {
            int rank = CheckStateRank(_state, state);
            if (rank <= 0)
            {
                return result;
            }
        }
        if (base.PlayerStateChange(state))
        {
            // Skill-shot states use the passive skill motion speed and keep the skill gun showing.
            if (state == UNITSTATE.SATTACK_1 || state == UNITSTATE.SATTACK_2 || state == UNITSTATE.SATTACK_3)
            {
                _animator.speed = SkillAttackSpeedCalc();
            }
            else
            {
                if (_spdUpBuff == true)
                {
                    if (state == UNITSTATE.ATTACK || state == UNITSTATE.ATTACK_2 || state == UNITSTATE.ATTACK_3 || state == UNITSTATE.ATTACK_4 || state == UNITSTATE.ATTACK_5 || 
                        state == UNITSTATE.CRITICAL_1 || state == UNITSTATE.CRITICAL_2)
                    {
                        _animator.speed = AttackSpeedAfterJustGuardCalc();
                    }
                    else
                    {
                        // COUNT_ATTACK keeps whatever animator speed is current. JustGuardDelay
                        // restores the speed it saved from before the freeze.
                        if (state == UNITSTATE.COUNT_ATTACK)
                        {
                            
                        }
                        else
                        {
                            _animator.speed = 1f;
                        }
                    }
                }

                else
                {
                    if (state == UNITSTATE.COUNT_ATTACK)
                    {
                    }
                    else
                    {
                        _animator.speed = 1f;
                    }
                }

                // Every state that is not a skill shot switches back to the normal guns.
                EventSwapToNormalWeapon();
            }
            
            if (_animator.GetBool("Guard_Bool"))
            {
                SoundManager.Instance.PlaySFXSound("SFX_GuardOn");
            }
        }

        result = true;
        return result;
    }

    #region ANIMATIONEVENT
    /// <summary>
    /// Called by the unlock event that Start placed on each clip. It clears a counter that is
    /// outside guard, and unlocks input. When a skill shot ends with guard held, it starts the
    /// guard that OnUnitGuard queued, unless guard was released during the shot.
    /// </summary>
    public void EventCanChangeState()
    {
        if (_isCounterAttack && !_isGuardMode)
        {
            _isCounterAttack = false;
        }
        if (_isNoDamageMode == false)
        {
            _canChangeState = true;
        }
        else
        {
            if (_isShieldClick == false)
            {
                _isNoDamageMode = false;
                _canChangeState = true;
            }
            else{
                // Guard was let go mid-shot, so only the held flag is dropped and no-damage mode
                // stays on.
                if (_isGuardReleaseWhileSkillShot == true)
                {
                    _isShieldClick = false;
                }
                else
                {
                _isNoDamageMode = false;
                _isShieldClick = false;
                    OnUnitGuard();
                }
                _isGuardReleaseWhileSkillShot = false;
            }
        }
    }
    /// <summary>
    /// Called at the end of each clip. Inside guard mode it settles a counter, a damage or a skill
    /// shot and then returns to guard. Outside guard mode it clears the transient flags and goes to
    /// IDLE.
    /// </summary>
    public void EventChangeState(string key = "")//가드한상태에서 반격을 성공으로 인하여 가드가 풀린채로 실행
    {
        if (_isGuardMode) // 가드상태에서 가드를 해제하지 않아 나오는 상태 처리
        {
            if (_isCounterAttack)//반격성공 처리
            {
                // Once the counter clip is no longer on the Guard state, guard mode ends. If the
                // Guard state is still playing, only the counter flag is cleared and nothing more
                // happens.
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Guard") == false)
                {
                    _isGuardMode = false;
                }
                else
                {
                    _isCounterAttack = false;
                    return;
                }
            }
            else if (_isDamaged)// 데미지 입은 처리
            {
                // The damage clip finished while guard was held, so _state is forced to IDLE
                // directly. This lets EventGuardOn below change state again.
                _isDamaged = false;
                _isGuardMode = false;
                _state = UNITSTATE.IDLE;
            }
            else if (_isNoDamageMode)
            {
                _canChangeState = true;
                _isNoDamageMode = false;
            }
            _isCounterAttack = false;
            EventGuardOn();
        }
        else
        {
            if (_isCounterAttack)
            {
                _isCounterAttack = false;
            }
            _isShieldClick = false;
            _isNoDamageMode = false;
            _isDamaged = false;
            PlayerStateChange(UNITSTATE.IDLE);
        }
    }
    #endregion
    #region INPUT
    public void OnUnitAttackA()
    {
        _lastCommand = "A";
        OnSkillAttack();
    }

    public void OnUnitAttackB()
    {
        _lastCommand = "B";
        _isAttackBtnHold = true;
    }
    #endregion

    /// <summary>
    /// Fires the skill shot only when a bullet is available. Turning the effect object off and on
    /// restarts it. One segment is taken from the gauge, which cannot go below 0; for example, a
    /// gauge of 9 with reload 4 drops to 5, leaving 1 bullet.
    /// </summary>
    public void SkillAttackActive()
    {
        if (_skillBulletCount > 0)
        {
            _skillGunEffect.gameObject.SetActive(false);
            _skillGunEffect.gameObject.SetActive(true);
            int gauge = Skillgauge;
            gauge -= SkillShotReloadCalc();
            gauge = Mathf.Max(0, gauge);
            Skillgauge = gauge;
            _emTest.PlayerSkillAttackToEnemy((int)SkillAttackCalc(), _currentPlayerStat._skillShotStunTime);
        }
    }
    public void OnSkillAttack()
    {
        if (_skillBulletCount > 0)
        {
            UnitSpecialAttack();
        }
    }

    public void OnUnitAttackBtnUp()
    {
        _isAttackBtnHold = false;
    }

    /// <summary>
    /// Hides all four muzzle effects after the given delay.
    /// </summary>
    IEnumerator ResetGunEffect(float time)
    {
        yield return new WaitForSeconds(time);
        _leftCriGunEffect.gameObject.SetActive(false);
        _leftGunEffect.gameObject.SetActive(false);
        _rightCriGunEffect.gameObject.SetActive(false);
        _rightGunEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Offsets each shield animation so the charges spread around one loop. Example: a 1.2 s clip
    /// with 3 shields starts them at 0, 0.4 and 0.8 s.
    /// </summary>
    void AdsShieldEffectPlay()
    {
        for (int i = 0; i < _adShieldEffect.Count; i++)
        {
            AnimationClip[] aniClip = _adShieldEffect[i].runtimeAnimatorController.animationClips;
            _adShieldEffect[i].PlayInFixedTime("Shield_Play", -1, aniClip[0].length / _adShieldEffect.Count * i);
        }
        if (_adsShieldCount == 0)
        {
            _adShieldEffectLine.SetActive(false);
        }
    }

    public void EventSkipGunEffet()
    {
        for (int i = 0; i < _skipGunEffect.Length; i++)
        {
            _skipGunEffect[i].Play();
        }
    }

    /// <summary>
    /// Called from attack clips with "left" or "right". It puts the matching normal or critical
    /// muzzle effect 0.15 right and 0.1 up from the gun whose name holds "_l_" or "_r_", then deals
    /// damage. The z of every effect is taken from _leftCriGunEffect.
    /// </summary>
    public void EventAttackActive(string arm)
    {
        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
        {
            GameManager.Instance.SetTutorialOff(0);
        }
        if (arm.CompareTo("left") == 0)
        {
            if (_isCritical)
            {
                for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
                {
                    if (_normalWeaponMeshRenderer[i].gameObject.name.Contains("_l_"))
                    {
                        Vector2 gunPosition = new Vector2(_normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y);
                        _leftCriGunEffect.transform.position = new Vector3(gunPosition.x +0.15f, gunPosition.y+0.1f, _leftCriGunEffect.transform.position.z);
                    }
                }
                _leftCriGunEffect.Play();
            }
            else
            {
                for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
                {
                    if (_normalWeaponMeshRenderer[i].gameObject.name.Contains("_l_"))
                    {
                        Vector2 gunPosition = new Vector2(_normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y);
                        _leftGunEffect.transform.position = new Vector3(gunPosition.x + 0.15f, gunPosition.y + 0.1f, _leftCriGunEffect.transform.position.z);
                    }
                }
                _leftGunEffect.Play();
            }
        }
        else if (arm.CompareTo("right") == 0)
        {
            if (_isCritical)
            {
                for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
                {
                    if (_normalWeaponMeshRenderer[i].gameObject.name.Contains("_r_"))
                    {
                        Vector2 gunPosition = new Vector2(_normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y);
                        _rightCriGunEffect.transform.position = new Vector3(gunPosition.x + 0.15f, gunPosition.y + 0.1f, _leftCriGunEffect.transform.position.z);
                    }
                }
                _rightCriGunEffect.Play();
            }
            else
            {
                for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
                {
                    if (_normalWeaponMeshRenderer[i].gameObject.name.Contains("_r_"))
                    {
                        Vector2 gunPosition = new Vector2(_normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y);
                        _rightGunEffect.transform.position = new Vector3(gunPosition.x + 0.15f, gunPosition.y + 0.1f, _leftCriGunEffect.transform.position.z);
                    }
                }
                _rightGunEffect.Play();
            }
        }

        // The critical flag is read before AttackDmg clears it, so the enemy gets the right flag.
        bool isCritical = _isCritical;
        int damage = (int)AttackDmg();

        // A hit that EnemyManager reports as true adds one gauge point through the setter, which
        // clamps it and refreshes the display.
        if (_emTest.PlayerAttackToEnemy(damage, isCritical))
        {
            Skillgauge += 1;
        }
    }

    public void EventSwapToNormalWeapon()
    {
        _skillWeaponMeshRenderer.gameObject.SetActive(false);
        for(int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
        {
            _normalWeaponMeshRenderer[i].gameObject.SetActive(true);
        }
    }

    public void EventSwapToSkillWeapon()
    {
        _skillWeaponMeshRenderer.gameObject.SetActive(true);
        for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
        {
            _normalWeaponMeshRenderer[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts a skill shot. If the player is hit-stunned outside a skill shot, Rebind resets the
    /// animator and the lock is freed so the shot can interrupt. No-damage mode is set before the
    /// state change, so Damaged blocks hits from the first frame.
    /// </summary>
    public void UnitSpecialAttack()
    {
        if (GameManager.Instance._gameState != GAMESTATE.PLAY && GameManager.Instance._gameState != GAMESTATE.TUTORIAL) return;
        if (_isDamaged && _isNoDamageMode == false)
        {
            _animator.Rebind();
            _isDamaged = false;
            _canChangeState = true;
        }
        _isNoDamageMode = true;
        PlayerStateChange(UNITSTATE.SATTACK_1);
    }
    public bool IsNoDamageMode()
    {
        return _isNoDamageMode;
    }

    /// <summary>
    /// Waits until the player is in IDLE or GUARD, checking at the end of each frame, then starts a
    /// skill shot.
    /// </summary>
    IEnumerator ReStartSpecialAttack()
    {
        yield return new WaitForEndOfFrame();
        while ((_state != UNITSTATE.IDLE && _state != UNITSTATE.GUARD))
        {
            yield return new WaitForEndOfFrame();
        }

        int rand = UnityEngine.Random.Range(0, 100);

        PlayerStateChange(UNITSTATE.SATTACK_1);
    }

    public void EventUnitSpecialAttackActive()
    {
        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
        {
            GameManager.Instance.SetTutorialOff(1);
        }
        SkillAttackActive();
    }

    /// <summary>
    /// Takes no action outside play or the first tutorial steps, while hit-stunned, or when the
    /// current state cannot change.
    /// </summary>
    public void OnUnitAttack()
    {
        if (GameManager.Instance._gameState != GAMESTATE.PLAY && GameManager.Instance._gameState != GAMESTATE.TUTORIAL) return;
        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
        {
            if (GameManager.Instance.GetTutorialSeq() >= 3 || GameManager.Instance.GetTutorialSeq() < 0) return;
        }
        if (_isDamaged) return;
        if (CanPlayerStateChange(UNITSTATE.ATTACK) == false) return;
        // This roll is drawn before the critical roll and picks the normal attack when there is no
        // critical.
        int rand = UnityEngine.Random.Range(0, 100);
        // A critical picks CRITICAL_1 or CRITICAL_2 with even odds and sets _isCritical for the
        // hit event.
        if (UnityEngine.Random.Range(0, 100) < CriticalRateCalc() * 100)
        {
            _isCritical = true;
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                PlayerStateChange(UNITSTATE.CRITICAL_1);
            }
            else
            {
                PlayerStateChange(UNITSTATE.CRITICAL_2);
            }
        }
        else
        {
            // rand runs from 0 to 99, so rand / 20 always lands on 0 to 4, one of five equally
            // likely attacks. Example: 57 gives 2, which is ATTACK_3.
            switch (rand / 20)
            {
                case 0:
                    PlayerStateChange(UNITSTATE.ATTACK);
                    break;
                case 1:
                    PlayerStateChange(UNITSTATE.ATTACK_2);
                    break;
                case 2:
                    PlayerStateChange(UNITSTATE.ATTACK_3);
                    break;
                case 3:
                    PlayerStateChange(UNITSTATE.ATTACK_4);
                    break;
                case 4:
                    PlayerStateChange(UNITSTATE.ATTACK_5);
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// 가드
    /// </summary>
    public void OnUnitGuard()
    {
        if (GameManager.Instance._gameState != GAMESTATE.PLAY && GameManager.Instance._gameState != GAMESTATE.TUTORIAL) return;

        //튜토리얼 중일땐 못 누르게.
        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialShieldBtn() == false && GameManager.Instance.GetTutorialSeq() < 3)
            return;
        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
        {
            if (GameManager.Instance._isGuardBlock)
                return;
            GameManager.Instance.SetTutorialOff(2);
            if (GameManager.Instance.GetTutorialSeq() == 4)
            {
                GameManager.Instance.TutorialEnemyAttackForCounter();
            }
        }
        // A new press cancels an earlier release made during a skill shot.
        if(_isGuardReleaseWhileSkillShot == true)
        {
            _isGuardReleaseWhileSkillShot = false;
        }
        // When guard is already held, a repeat press only sets the guard bool again during a skill
        // shot.
        if (_isShieldClick)
        {
            if (_isNoDamageMode)
            {
                _isGuardMode = true;
                _animator.SetBool(StateToKey(UNITSTATE.GUARD) + "_Bool", true);
            }
            return;
        }

        // During a locked skill shot, guard is queued by setting the bool and the held flag.
        // EventCanChangeState later calls this method again to enter it.
        if (_isNoDamageMode && _canChangeState == false)
        {
            _isGuardMode = true;
            _animator.SetBool(StateToKey(UNITSTATE.GUARD) + "_Bool", true);
            _isShieldClick = true;
            return;
        }
        // Cancels a pending delayed release, so a quick re-press keeps guarding.
        StopCoroutine("GuardRelease");
        EventGuardOn();
        _isShieldClick = true;
    }

    /// <summary>
    /// Releases guard, but keeps every guard at least 0.5 s long. Example: a release 0.2 s after
    /// _guardTime waits the remaining 0.3 s in GuardRelease. During a counter the release happens
    /// at once.
    /// </summary>
    public void OnUnitGuardRelease()
    {
        if (GameManager.Instance.GetTutorialSeq() == 3)
        {
            GameManager.Instance.TutroialGuardReset();
            GameManager.Instance.ShowTutorialDialogue("TEXT_TUTO_TALK_GUARD2", true);
        }
        // During a skill shot, the held flag stays set and the release is only recorded, for
        // EventCanChangeState to use.
        if(_isNoDamageMode == false)
        {
            _isShieldClick = false;
        }
        else
        { 
            _isGuardReleaseWhileSkillShot = true;
        }
        float waitTime = 0.5f;

        if (Time.timeSinceLevelLoad - _guardTime < waitTime && !_isCounterAttack)
        {
            StartCoroutine("GuardRelease", Mathf.Max(0, waitTime - (Time.timeSinceLevelLoad - _guardTime)));
        }
        else
        {
            SoundManager.Instance.StopGuardSound();
            EventGuardOff();
        }
    }

    IEnumerator GuardRelease(float remainTime)
    {
        yield return new WaitForSeconds(remainTime);
        SoundManager.Instance.StopGuardSound();
        EventGuardOff();
    }

    /// <summary>
    /// While hit-stunned, only guard mode is flagged, so EventChangeState re-enters guard when the
    /// damage clip ends.
    /// </summary>
    private void EventGuardOn()
    {
        if (_isDamaged)
        {
            _isGuardMode = true;
            return;
        }
        // _guardTime starts the just-guard window only when guard starts fresh. Going back into
        // guard after a counter keeps the old timestamp.
        if (_isGuardMode == false)
        {
            _guardTime = Time.timeSinceLevelLoad;
        }
        PlayerStateChange(UNITSTATE.GUARD);
        _isNoDamageMode = false;
    }

    /// <summary>
    /// Clears all guard and counter flags and sets _state to IDLE directly, without going through
    /// the state change gates.
    /// </summary>
    public void EventGuardOff()
    {
        _animator.ResetTrigger("Guard");
        _animator.SetBool("Guard_Bool", false);
        _isGuardMode = false;
        _isCounterAttack = false;
        _isActivedCounterAttack = false;
        _state = UNITSTATE.IDLE;
    }

    /// <summary>
    /// Shakes the camera and then raises timeScale from 0.2 back to 1 over 0.3 s of Time.time.
    /// While the game is paused it stops advancing, and it ends once the scale reaches 1.
    /// </summary>
    IEnumerator SetTimeScaleNormal()
    {
        float duration = 0.3f;
        float start = Time.time;

        GameManager.Instance.CameraShake();

        while (true)
        {
            if (GameManager.Instance._gameState != GAMESTATE.PAUSED)
            {
                float rate = (Time.time - start) / duration;

                Time.timeScale = Mathf.Lerp(0.2f, 1.0f, rate);
                if (Time.timeScale >= 1)
                {
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Fades the body and gun tint alpha from 0 to 1 over 0.3 s. The hit effect is hidden once the
    /// alpha passes 0.2. After that the blink coroutine starts.
    /// </summary>
    IEnumerator DamagedEffect()
    {
        float duration = 0.3f;
        float start = Time.time;

        _damagedEffect.gameObject.SetActive(true);


        while (true)
        {
            float rate = (Time.time - start) / duration;
            float setAlpha = Mathf.Lerp(0f, 1f, rate);

            for (int i = 0; i < _playerBodyMeshRenderers.Count; i++)
            {
                _playerBodyMeshRenderers[i].material.SetColor("_TintColor", new Color(1, 1, 1, setAlpha));
            }
            for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
            {
                _normalWeaponMeshRenderer[i].material.SetColor("_TintColor", new Color(1, 1, 1, setAlpha));
            }
            if (setAlpha >= 0.2f)
            {
                _damagedEffect.gameObject.SetActive(false);
            }
            if (setAlpha >= 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine("UnbeatableEffect");
    }
    IEnumerator ResetGuardEffect(float time)
    {
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Shows the speed buff effect for JDBuffTimeCalc() seconds. Counter restarts this coroutine by
    /// name, so each new just guard starts the timer again.
    /// </summary>
    IEnumerator JustGuardBuff()
    {
        _spdUpBuffEffect.SetActive(true);
        yield return new WaitForSeconds(JDBuffTimeCalc());
        _spdUpBuff = false;
        _spdUpBuffEffect.SetActive(false);
    }
    /// <summary>
    /// Freezes the player and the enemies for the stop-motion time, then fires the next counter
    /// skill from the pool. The third consecutive success triggers the stronger variant and resets
    /// the streak. After that it starts the counter and restores the speed saved before the freeze.
    /// </summary>
    IEnumerator JustGuardDelay()
    {
        float speed = _animator.speed;
        _animator.speed = 0;
        _emTest.JustGuardDelay();
        yield return new WaitForSeconds(_justGuardStopMotionTime);
        if (_csPoolOrder >= _csMgr.Length)
        {
            _csPoolOrder = 0;
        }
        if (CounterSuccessCount >= 3)
        {
            AchievemantManager.Instance.CheckDailyAchieve(ACHIEVEMANT.SUPERGUARD, 1);
            _csMgr[_csPoolOrder++].SkillActive(1);
            CounterSuccessCount = 0;
        }
        else
        {
            _csMgr[_csPoolOrder++].SkillActive(0);
        }
        Counter();
        _animator.speed = speed;
    }
    /// <summary>
    /// The same freeze as JustGuardDelay, used when a hit is blocked during a skill shot. The
    /// clearing of _skillshotdelaying at the end lets the next blocked hit freeze again.
    /// </summary>
    IEnumerator SkillshotDelay()
    {
        float speed = _animator.speed;
        _animator.speed = 0;
        _emTest.JustGuardDelay();
        yield return new WaitForSeconds(_justGuardStopMotionTime);
        _animator.speed = speed;
        _skillshotdelaying = false;
    }
    /// <summary>
    /// _canChangeState is forced to true, so COUNT_ATTACK always goes through the gates.
    /// _isCounterAttack is set after the change and read later by the clip events.
    /// </summary>
    public void Counter()
    {
        AchievemantManager.Instance.CheckArchievemant(ACHIEVEMANT.JUSTGUARD, 1);
        _isActivedCounterAttack = true;
        _canChangeState = true;
        PlayerStateChange(UNITSTATE.COUNT_ATTACK);
        _isCounterAttack = true;
        _spdUpBuff = true;
        StopCoroutine("JustGuardBuff");
        StartCoroutine("JustGuardBuff");
        SoundManager.Instance.PlaySFXSound("SFX_GuardSuccess1");

    }

    public void FireballDamaged()
    {
        _fireballDamage.Play();
    }

    public void MeteoDamaged()
    {
        _meteoDamaged.Play();
    }

    public void PlayerWindKnifeDamaged()
    {
        _windKnifeDamaged.Play();
    }
    public void PlayerDeathScytheDamaged()
    {
        _deathScytheDamaged.Play();
    }
    public void PlayerBombDamaged()
    {
        _bombDamaged.Play();
    }
    public void PlayerDarkballDamged()
    {
        _darkballDamaged.Play();
    }


    /// <summary>
    /// Round-robin index into _wolfAffackAnim.
    /// </summary>
    int wolfAttackOrder = 0;

    /// <summary>
    /// Turning the object off and on restarts it before the attack clip plays. The index wraps
    /// after the last animator.
    /// </summary>
    public void WolfDamaged()
    {
        _wolfAffackAnim[wolfAttackOrder].gameObject.SetActive(false);
        _wolfAffackAnim[wolfAttackOrder].gameObject.SetActive(true);
        _wolfAffackAnim[wolfAttackOrder++].Play("Attack");
        if (wolfAttackOrder >= _wolfAffackAnim.Length)
        {
            wolfAttackOrder = 0;
        }
    }

    int _counterSuccessCount = 0;
    /// <summary>
    /// Streak of just guards since the last hit taken. Each write is pushed to _counterSuccessMgr
    /// for display. JustGuardDelay reads it for the super counter and the damage branch resets it.
    /// </summary>
    int CounterSuccessCount
    {
        get
        {
            return _counterSuccessCount;
        }
        set
        {
            _counterSuccessCount = value;
            _counterSuccessMgr.CountChanged(value);
        }
    }

    public void LazerHitEffect()
    {
        _lazerHit.Play();
    }

    public void BatHitEffect()
    {
        _batHit.Play();
    }
    /// <summary>
    /// 데미지 입을때
    /// </summary>
    public void Damaged(float damage)
    {
        if (GameManager.Instance._gameState == GAMESTATE.JUMP) return;
        if (_isLive == false) return;
        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
        {
            GameManager.Instance.TutorialCounterTiming(false);
        }

        // A skill-shot animation state counts as no-damage mode even if the flag was not yet set.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Player_SAttack 1"))
        {
            _isNoDamageMode = true;
        }
        if (_isNoDamageMode)
        {
            // Only the first blocked hit starts a freeze and the block particles. Further hits
            // during the freeze are dropped silently.
            if (_skillshotdelaying == false)
            {
                _skillshotdelaying = true;
                StartCoroutine("SkillshotDelay");
                _guardEffect[0].Emit(20);
                _guardEffect[1].Emit(1);
                _guardEffect[2].Emit(1);
                _guardEffect[3].Emit(25);
            }
                return;
        }
        EventSwapToNormalWeapon();
        if (_isNoDamageMode == false && _isGuardMode)
        {
            if (_isActivedCounterAttack == false)
            {
                    // A just guard happens when the hit arrives within JustGuardTimeCalc() seconds
                    // of _guardTime. Example: guard at 10.00 with a 0.2 s window catches hits up
                    // to 10.20. The tutorial adds 0.05 s, and its must-counter flag forces a
                    // success.
                    if (_guardTime + JustGuardTimeCalc() >= Time.timeSinceLevelLoad  || (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && _guardTime + 0.05f + JustGuardTimeCalc() >= Time.timeSinceLevelLoad || GameManager.Instance._bTutorialMustCounter))
                    {
                        if (GameManager.Instance._bTutorialMustCounter)
                        {
                            GameManager.Instance._bTutorialMustCounter = false;
                        }
                        // Tutorial step 3 is about plain guarding, so a hit inside the window is
                        // taken as a normal guard there.
                        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 3)
                        {
                            GameManager.Instance.TutorialGuardCountUp();
                            _animator.SetBool("Guard_Bool", true);
                            _animator.Play("Guard");
                            float calcDamage = DefenceCalc(damage);
                            calcDamage *= _guardDmgRate;
                            GameManager.Instance.DisplayDmg((int)calcDamage, true, transform.position, false);
                            GameManager.Instance.DecreasePlayerHeart(calcDamage);
                            _guardAnim.Play("Player_Budlebudle", -1, 0);
                            SoundManager.Instance.PlaySFXSound("SFX_GuardSuccess1");
                            _guardEffect[0].Emit(20);
                            _guardEffect[1].Emit(1);
                            _guardEffect[2].Emit(1);
                            _guardEffect[3].Emit(25);
                        }
                        else
                        {
                            if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL)
                            {
                                GameManager.Instance.AddTutorialCounterCount();
                            }
                            // Marks the counter as active, so further hits during it go to the
                            // plain guard branch below.
                            _isActivedCounterAttack = true;

                            CounterSuccessCount += 1;
                            GameManager.Instance.CounterEffect();
                            StartCoroutine("JustGuardDelay");
                            _jguardEffect.Play();

                            SoundManager.Instance.PlaySFXSound("SFX_JustGuard");
                        }
                        
                    }
                    else
                    {
                        if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 3)
                        {
                            GameManager.Instance.TutorialGuardCountUp();
                        }
                        else if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 4)
                        {
                            GameManager.Instance.ShowTutorialDialogue("TEXT_TUTO_JUSTGUARD_FAIL_FAST", true);
                        }
                        _animator.SetBool("Guard_Bool", true);
                        _animator.Play("Guard");
                        // Damage goes through defence first, then the guard rate. Example: 55
                        // after defence with rate 0.3 gives 16.5, shown as 16.
                        float calcDamage = DefenceCalc(damage);
                        calcDamage *= _guardDmgRate;
                        GameManager.Instance.DisplayDmg((int)calcDamage, true, transform.position, false);
                        GameManager.Instance.DecreasePlayerHeart(calcDamage);
                        _guardAnim.Play("Player_Budlebudle", -1, 0);
                        SoundManager.Instance.PlaySFXSound("SFX_GuardSuccess1");
                        _guardEffect[0].Emit(20);
                        _guardEffect[1].Emit(1);
                        _guardEffect[2].Emit(1);
                        _guardEffect[3].Emit(25);
                    }
            }
            else
            {
                if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 3)
                {
                    GameManager.Instance.TutorialGuardCountUp();
                }
                else if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 4)
                {
                    GameManager.Instance.ShowTutorialDialogue("TEXT_TUTO_JUSTGUARD_FAIL_FAST", true);
                }
                _animator.SetBool("Guard_Bool", true);
                _animator.Play("Guard");
                
                float calcDamage = DefenceCalc(damage);
                calcDamage *= _guardDmgRate;
                GameManager.Instance.DisplayDmg((int)calcDamage, true, transform.position, false);
                GameManager.Instance.DecreasePlayerHeart(calcDamage);
                _guardAnim.Play("Player_Budlebudle", -1, 0);
                SoundManager.Instance.PlaySFXSound("SFX_GuardSuccess1");
                _guardEffect[0].Emit(20);
                _guardEffect[1].Emit(1);
                _guardEffect[2].Emit(1);
                _guardEffect[3].Emit(25);
            }
        }
        else
        {
            // Hits during the invulnerability from an earlier hit are ignored.
            if (_unbeatable)
            {
                return;
            }
            if (GameManager.Instance.GetTutorialSeq() == 3)
            {
                GameManager.Instance.TutroialGuardReset();
                GameManager.Instance.ShowTutorialDialogue("TEXT_TUTO_TALK_GUARD2", true);
            }
            else if (GameManager.Instance._gameState == GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 4)
            {
                GameManager.Instance.ShowTutorialDialogue("TEXT_TUTO_JUSTGUARD_FAIL_SLOW", true);
            }
            #region 데미지
            // A shield charge takes the whole hit. Example: 2 charges drop to 1, and the animator
            // at index 1 is hidden and removed. The remaining charges are then spread out again.
            if (_adsShieldCount > 0)
            {
                _adsShieldCount--;
                SoundManager.Instance.PlaySFXSound("SFX_shield_break");
                if (_adsShieldCount >= 0)
                {
                    _adShieldEffect[_adsShieldCount].gameObject.SetActive(false);
                    _adShieldEffect.Remove(_adShieldEffect[_adsShieldCount]);
                }
                _adShieldCrashEffect.Play();
                AdsShieldEffectPlay();
                _guardAnim.Play("Player_Budlebudle", -1, 0);
                return;
            }

            else
            {
                // Full hit: the streak is reset, time slows to 0.2, invulnerability starts, and
                // the tint and blink effects start. The state changes to DAMAGED before the
                // defence-reduced damage is applied.
                if (_isDamaged == false)
                {
                    CounterSuccessCount = 0;
                    _unbeatable = true;
                    Time.timeScale = 0.2f;
                    StartCoroutine("UnbeatableTime");
                    StartCoroutine("SetTimeScaleNormal");
                    StartCoroutine("DamagedEffect");
                    GameManager.Instance.DamagedScreenEffect();
                    _isDamaged = true;
                    PlayerStateChange(UNITSTATE.DAMAGED);

                    float calcDamage = DefenceCalc(damage);
                    GameManager.Instance.DisplayDmg((int)calcDamage, true, transform.position, false);
                    GameManager.Instance.DecreasePlayerHeart(calcDamage);
                    SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
                    SoundManager.Instance.PlaySFXSound("SFX_PlayerHit_Voice");
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// Blinks the body and guns until PlayerSetOriginalColor stops it. The wait is 0.56 / count, so
    /// the gaps shrink: 0.28 s, then about 0.19 s, then 0.14 s.
    /// </summary>
    IEnumerator UnbeatableEffect()
    {
        float alpha = 0f;
        int count = 1;
        while (true)
        {
            for (int i = 0; i < _playerBodyMeshRenderers.Count; i++)
            {
                _playerBodyMeshRenderers[i].gameObject.SetActive(alpha == 0);
            }
            for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
            {
                _normalWeaponMeshRenderer[i].gameObject.SetActive(alpha == 0);
            }
            count++;
            alpha = (alpha + 1.0f) % 2;
            yield return new WaitForSeconds(0.7f * (0.8f / count));
        }
    }
    /// <summary>
    /// Ends invulnerability after the settings time and stops the blink.
    /// </summary>
    IEnumerator UnbeatableTime()
    {
        yield return new WaitForSeconds(_unbeatableTime);
        _unbeatable = false;
        PlayerSetOriginalColor();
    }
    /// <summary>
    /// Stops the blink and shows every body and gun mesh again, so a blink that is cut off never
    /// leaves the model hidden.
    /// </summary>
    public void PlayerSetOriginalColor()
    {
        StopCoroutine("UnbeatableEffect");

        for (int i = 0; i < _playerBodyMeshRenderers.Count; i++)
        {
            _playerBodyMeshRenderers[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < _normalWeaponMeshRenderer.Count; i++)
        {
            _normalWeaponMeshRenderer[i].gameObject.SetActive(true);
        }

    }
    public void PlayerSkill()
    {
        _emTest.PlayerSkillTest();
    }
    /// <summary>
    /// The visibility is restored before the death state. _isLive goes false afterwards, so Damaged
    /// ignores any later hits.
    /// </summary>
    public void Dead()
    {
        PlayerSetOriginalColor();
        PlayerStateChange(UNITSTATE.DEAD);
        _isLive = false;
    }
    public void TimeOutDead()
    {
        PlayerSetOriginalColor();
        PlayerStateChange(UNITSTATE.TIME_OUT_DEAD);
        _isLive = false;
    }
    public void DeadEffect()
    {
        PlayerSetOriginalColor();
        SoundManager.Instance.PlaySFXSound("SFX_PlayerDead");
        SoundManager.Instance.PlaySFXSound("SFX_CrptSound");
        _crptParticle.Play();
        GameManager.Instance.CameraShakeDead();
    }
    /// <summary>
    /// Called at the end of the time-out death clip to stop the particles and end the game.
    /// </summary>
    public void EventTimeOutDeadAnimFinish()
    {
        _crptParticle.Stop();
        GameManager.Instance.GameOver();
    }


    /// <summary>
    /// Keyboard controls: A fires the skill shot, Z starts holding attack, D pressed and D released
    /// guard. A held attack repeats every frame while guard is not held.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            OnUnitAttackA();
        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            OnUnitAttackB();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            OnUnitGuard();
        }

        else if (Input.GetKeyUp(KeyCode.D))
        {
            OnUnitGuardRelease();
        }


        if (_isAttackBtnHold == true && _isShieldClick == false)
        {
            OnUnitAttack();
        }
    }

    #region JUMP

    /// <summary>
    /// The clip end events that Start added for SkipAction and JumpUp bring these states back to
    /// idle.
    /// </summary>
    public void PlayerSkipAction()
    {
        PlayerStateChange(UNITSTATE.SKIPACTION);
    }
    /// <summary>
    /// Stops the held attack and hides the counter display. The jump starts after ReadyToJump's
    /// delay.
    /// </summary>
    public void PlayerJumpUpAction()
    {
        _isAttackBtnHold = false;
        _counterSuccessMgr.gameObject.SetActive(false);
        StartCoroutine("ReadyToJump");
    }


    /// <summary>
    /// Waits 1 s, starts JUMPUP, then plays the take-off sounds 0.3 s later.
    /// </summary>
    IEnumerator ReadyToJump()
    {
        yield return new WaitForSeconds(1);
        PlayerStateChange(UNITSTATE.JUMPUP);
        yield return new WaitForSeconds(0.3f);
        SoundManager.Instance.PlaySFXSound("SFX_thud");
        SoundManager.Instance.PlaySFXSound("SFX_whik");
    }
    public void PlayerJumpDownAction()
    {
        SoundManager.Instance.PlaySFXSound("SFX_whik");
        PlayerStateChange(UNITSTATE.JUMPDOWN);
    }
    /// <summary>
    /// Called mid-jump. It shows the next wave and starts the descent 0.35 s later.
    /// </summary>
    public void EventPlayerJumping()
    {
        GameManager.Instance.ShowWave();
        StartCoroutine("WaitShowWave");
    }
    IEnumerator WaitShowWave()
    {
        yield return new WaitForSeconds(0.35f);
        
        PlayerJumpDownAction();
    }
    public void EventShowLandingEffect()
    {
        _ladingEffect.gameObject.SetActive(false);
        _ladingEffect.gameObject.SetActive(true);
        SoundManager.Instance.PlaySFXSound("SFX_groundshake");
    }
    /// <summary>
    /// On landing, a game that is already running starts the next wave and goes back to PLAY.
    /// Otherwise the game is told to get ready to start.
    /// </summary>
    public void EventPlayerLanding()
    {
        if (GameManager.Instance._gameReady)
        {
            _counterSuccessMgr.gameObject.SetActive(true);
            GameManager.Instance.StartNextWave();

            GameManager.Instance._gameState = GAMESTATE.PLAY;

        }
        else
        {
            _counterSuccessMgr.gameObject.SetActive(true);
            GameManager.Instance.ReadyToStart();
        }

    }


    #endregion

    /// <summary>
    /// Checks the native touches each frame. Any touch with a force of 6 or more counts as a force
    /// touch and triggers ForceTouch at most once per frame. A UnityException is logged and does
    /// not propagate.
    /// </summary>
    void LateUpdate()
    {
        try
        {
            if (InputManager.instance != null)
            {
                List<NativeTouch> touches = InputManager.instance.touches;
                bool touch3d = false;
                if (touches.Count > 0)
                {
                    foreach (NativeTouch touch in touches)
                    {
                        if (touch.force >= 6f)
                        {
                            touch3d = true;
                            break;
                        }



                        // This is a normal press (not 3D Touch)
                    }
                    if (touch3d)
                    {
                       ForceTouch();
                        _isCheck3DTouch = false;
                    }
                }
            }
        }
        catch (UnityException e)
        {
            Debug.LogError("caught " + e);
        }
    }
    bool _isCheck3DTouch = false;
    /// <summary>
    /// Vibrates the device and tries a skill shot, which OnSkillAttack fires only when a bullet is
    /// available.
    /// </summary>
    void ForceTouch() // ios 3d터치
    {
        Handheld.Vibrate();
        OnSkillAttack();
    }

    #endregion
}
