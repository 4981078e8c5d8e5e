/*
 * Spawns pooled enemies into up to three lanes, swaps in a boss once a wave's summon quota is met,
 * and sends player attacks to the enemies on the field. Each enemy object is moved between three
 * lists: dead (idle pool), live (on the field, in lane order) and walk-out. SummonEnemy takes from
 * the dead list and adds to the live list. EnemyDead and WalkOutJGuard return enemies to the dead
 * list. While _bossAppear is set, every attack goes to _bossEnemy instead of the live list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class EnemyManager : MonoBehaviour {

  public StageData _currentStage;

  public EnemyHPController _hpController;

  /// <summary>
  /// Idle pool: index 0 is the next enemy summoned, and defeated enemies are appended at the end.
  /// </summary>
  public List<CBaseEmemy> _enemyDead;
  /// <summary>
  /// Field enemies in lane order; each enemy's position here is the lane index passed to
  /// EnemySummon and EnemyMoveNext.
  /// </summary>
  public List<CBaseEmemy> _enemyLive;

  public List<CBaseEmemy> _enemyWalkOut;

  public EnemyBoss _bossEnemy;

  public bool BossAppearFlag
  {
    get { return _bossAppear; }
    set { _bossAppear = value; }
  }
  public bool PendantAnimationFlag
  {
    get { return _pendantAnimationFlag; }
    set { _pendantAnimationFlag = value; }
  }

  public float _summonCoolTime;
  public float _minSummonCoolTime;
  public float _decreaseCoolTime;

  public int _stageInfo;

  public int _countMonster;
  public bool _moveFirst;
  private int TempScore = 0;

  public int _summonCount = 0;

  private StringBuilder _string;
  private EnemyData _getEnemyInfo;
  private DataManager _dataManager;
  public DarkGauge _darkGauge;
  public CommandManager _commandManager;

  private float _guardDmgRate;
  public bool _bossAppear;
  public bool _pendantAnimationFlag;

  /// <summary>
  /// Stored so SummonStart can run it and so SummonEnemyNoExist and WaveClear can stop it.
  /// </summary>
  private IEnumerator _summonEnemyRutine;
  private void Awake()
  {
    _string = new StringBuilder();
    _moveFirst = false;

    _stageInfo = 0;
    _countMonster = 0;
    _dataManager = DataManager.Instance;
    // Balance values are read here in Awake, so DataManager.Instance must already hold its data
    // when this object wakes.
    _summonCoolTime = _dataManager._stageBalanceData._initialEnemyRegenCooltime;
    _minSummonCoolTime = _dataManager._stageBalanceData._minEnemyRegeonCooltime;
    _decreaseCoolTime = _dataManager._stageBalanceData._enemyRegenCooltimeDecreaseMult;
    _darkGauge.SetGaugeInfo(_dataManager._stageData[_stageInfo]);

    // The iterator is only created here; nothing runs until SummonStart passes it to
    // StartCoroutine.
    _summonEnemyRutine = SummonEnemy();
  }
  private void Start()
  {
    Debug.Log("EnemyManager");
    _guardDmgRate = DataManager.Instance._gameSettings._enemyGuardDmgRate;
  }
  public void SummonStart()
  {
    StartCoroutine(_summonEnemyRutine);
  }
  public void SummonReStart()
  {
    // SummonEnemy leaves its loop when the boss is triggered, and an iterator that has finished
    // cannot run again, so a new one is built.
    _summonEnemyRutine = SummonEnemy();
    StartCoroutine(_summonEnemyRutine );
  }
  private void SummonEnemyNoExist()
  {
    StopCoroutine(_summonEnemyRutine); //몬스터 대기 없음
    StartCoroutine(_summonEnemyRutine);
  }
  IEnumerator WaveClear()
  {
    StopCoroutine(_summonEnemyRutine);
    StartCoroutine(_summonEnemyRutine);
    yield return null;
  }
  IEnumerator SummonEnemy()
  {
    while (true)
    {
      _stageInfo = GameManager.Instance._gameStage;

      // Caps the field at three enemies; when it is full, the loop only waits for the next regen
      // interval.
      if (_enemyLive.Count < 3)
      {

        if (_countMonster > 3)
        {
          _countMonster = 0;
        }
        _getEnemyInfo = null;
        _getEnemyInfo = GetEnemyInfo(_stageInfo);

        // The summoned enemy's lane is the current live count, so with two enemies alive the new
        // one takes lane 2.
        _enemyDead[0].EnemySummon(_getEnemyInfo, _enemyLive.Count, _dataManager._stageData[_stageInfo]._enemyHpMult);

        _enemyLive.Add(_enemyDead[0]);
        _enemyDead.RemoveAt(0);

        // Shrinks by one step per summon while still above the minimum, so it can end up to one
        // step below it: 1.0 with min 0.5 and step 0.3 gives 0.7, then 0.4.
        if(_summonCoolTime > _minSummonCoolTime)
        {
          _summonCoolTime -= _decreaseCoolTime;
        }
        _countMonster++;
        _summonCount++;

        // The boss is triggered only before the last wave, once the total summons reach the clear
        // score of the stage whose index is that wave's _stageWaveCount entry minus one. The break
        // then ends this loop.
        if (GameManager.Instance._gameWave < DataManager.Instance._stageSplit.Count - 1 && _summonCount >= DataManager.Instance._stageData[DataManager.Instance._stageWaveCount[GameManager.Instance._gameWave]-1]._clearScore)
        {
           StartCoroutine("BossAppear");
          break;
        }
      }
      yield return new WaitForSeconds(GetEnemyRegenCoolTime());
    }
  }
  IEnumerator BossAppear()
  {
    while(true)
    {
      // Polls once per frame until every field enemy is gone, so the boss never shares the field
      // with normal enemies.
      if (_enemyLive.Count > 0)
      {
        yield return new WaitForEndOfFrame();
      }
      else
      {
        if (_countMonster > 3)
        {
          _countMonster = 0;
        }

        // Set before the boss is summoned, so attacks are sent to _bossEnemy from this point on.
        _bossAppear = true;

        int stage = GameManager.Instance._gameWave;
        if (stage > 0)
        {
          if (stage != DataManager.Instance._stageSplit.Count - 1)
          {
             stage %= 4;
          }
          else
          {
            stage = 4;
          }
        }

        _stageInfo = GameManager.Instance._gameStage;

        _getEnemyInfo = null;
        _getEnemyInfo = GetEnemyInfo(_stageInfo);

        _bossEnemy.EnemySummon(_getEnemyInfo, _enemyLive.Count, _dataManager._stageData[_stageInfo]._enemyHpMult, false);

        _summonCount++;

        break;
      }
    }
  }

  /// <summary>
  /// Picks an enemy by weighted roll. bandHigh is the running sum of ratios, and the first entry
  /// whose sum exceeds the roll wins. With ratios 0.5, 0.3 and 0.2, a roll of 0.6 fails entry 0
  /// (0.5), then bandHigh becomes 0.8 and entry 1 is picked. If no band matches, the last entry is
  /// used. An empty pool throws at pool[0].
  /// </summary>
  private EnemyData GetEnemyInfo(int stage)
  {
    
    List<StagePoolData> pool;
    pool = _dataManager._stageData[stage]._stagePoolData;

    EnemyData _enemyInfo = new EnemyData();
    float bandLow = 0;
    float bandHigh = pool[0]._ratio;
    float roll = Random.Range(0f, 1f);



    for (int loop= 0;loop<pool.Count;loop++)
    {
      if (bandLow <= roll && bandHigh > roll)
      {
        _enemyInfo = _dataManager._enemyData[pool[loop]._key];
        _enemyInfo._killCP = pool[loop]._killCP;
        break;
      }
      else
      {
        if(loop+1 == pool.Count)
        {
          bandLow += pool[loop]._ratio;
        }
        if (loop + 1 < pool.Count)
        {
          bandHigh += pool[loop + 1]._ratio;
        }
        if(bandHigh > 1)
        {
          bandHigh = 1;
        }
        if (loop == pool.Count-1)
        {
          _enemyInfo = _dataManager._enemyData[pool[loop]._key];
          _enemyInfo._killCP = pool[loop]._killCP;
          break;
        }
      }
    }

    return _enemyInfo;
  }

  /// <summary>
  /// Ordinary hits strike only one enemy. It is the first live, non-guarding enemy in lane order,
  /// unless a guarding enemy comes first. A guarding enemy blocks everything behind it and takes
  /// damage times _guardDmgRate, for example 10 × 0.5 = 5. Returns whether anything was hit.
  /// </summary>
  public bool PlayerAttackToEnemy(int damage, bool isCritical)
  {
    bool result = false;
    if (_bossAppear)
    {
      result = _bossEnemy.UnitDamaged(damage, isCritical, false);
    }
    else
    {
      for (int loop = 0; loop < _enemyLive.Count; loop++)
      {
        if (_enemyLive[loop]._state != E.UNITSTATE.GUARD)
        {
          if (_enemyLive[loop]._live)
          {
            result = true;
            _enemyLive[loop].UnitDamaged(damage, isCritical, false, false);
            break;
          }
        }
        else
        {
          if (_enemyLive[loop]._live)
          {
            result = true;
            float guardDamage = damage * _guardDmgRate;
            _enemyLive[loop].UnitDamaged(guardDamage, isCritical, true, false);
          }
          break;
        }
      }

    }
    return result;
  }

  /// <summary>
  /// A skill hits every live enemy. Guarding enemies take reduced damage and are stunned for time
  /// if they survive. The result is true only if a non-guarding enemy was hit.
  /// </summary>
  public bool PlayerSkillAttackToEnemy(int damage, float time)
  {
    bool result = false;

    if(_bossAppear)
    {
      result = _bossEnemy.UnitSkillDamaged(damage, time);
    }
    else
    {
      for (int loop = 0; loop < _enemyLive.Count; loop++)
      {
        if (_enemyLive[loop]._live)
        {
          if (_enemyLive[loop]._state != E.UNITSTATE.GUARD)
          {
            result = true;
            // The last UnitDamaged flag is true only during the tutorial.
            if (GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
            {
              _enemyLive[loop].UnitDamaged(damage, false, false, true);
            }
            else
            {
              _enemyLive[loop].UnitDamaged(damage, false, false, false);
            }
            _enemyLive[loop].UnitSkillHitEffect();
          }
          else
          {

            float guardDamage = damage * _guardDmgRate;
            _enemyLive[loop].UnitDamaged(guardDamage, false, true, false);
            _enemyLive[loop].UnitSkillHitEffect();
            if (_enemyLive[loop]._live)
            {
              _enemyLive[loop].UnitStun(time);
            }
          }
        }
      }
    }
    return result;
  }

  public void PlayerCounterTest()
  {
    if(_bossAppear)
    {
      _bossEnemy.UnitCounterDamaged(1);
    }
    else
    {
      for (int loop = 0; loop < _enemyLive.Count; loop++)
      {
        if (_enemyLive[loop]._state != E.UNITSTATE.GUARD)
        {
          // Counter damage of 1 reaches every non-guarding enemy, whatever its _live flag.
          _enemyLive[loop].UnitCounterDamaged(1);
        }
      }
    }
  }
  public void PlayerSkillTest()
  {
    _enemyLive[0].UnitMustDead();
  }

  private float GetEnemyRegenCoolTime()
  {
    return DataManager.Instance._stageData[GameManager.Instance._gameStage]._enemyRegenCoolTime;
  }

  public void SetWalkOut(int area, bool jGuard)
  {
  }
  IEnumerator WalkOutJGuard(int area)
  {
    // saveArea is the index the enemy gets in _enemyWalkOut; the removal after one second expects
    // it to still be at that index.
    int saveArea = _enemyWalkOut.Count;
    _enemyWalkOut.Add(_enemyLive[area]);
    _enemyLive.RemoveAt(area);
    yield return new WaitForSeconds(1);
    _enemyDead.Add(_enemyWalkOut[saveArea]);
    _enemyWalkOut.RemoveAt(saveArea);
  }
  public IEnumerator EnemyDead(int area, float waitTime)
  {
    // Does nothing to the lists if the field is already empty, but the empty check below still
    // runs.
    if (_enemyLive.Count > 0)
    {
      _enemyDead.Add(_enemyLive[area]);
      _enemyLive.RemoveAt(area);
    }

      if (_enemyLive.Count == 0)//모든몹이 죽었을떄  
      {
        if (!_bossAppear)
        {
          // With the field cleared outside a boss fight, summoning is restarted at once.
          SummonEnemyNoExist();
        }
        yield break;
      }
      // Survivors behind the dead enemy step forward at once, so each lane index matches its
      // list position before another death or spawn uses it.
      if (area < _enemyLive.Count)
      {

        for (int loop = 0; loop < _enemyLive.Count; loop++)
        {
          _enemyLive[loop].EnemyMoveNext(loop);
        }
        _moveFirst = false;
      }
      TempScore++;

      yield return new WaitForSeconds(waitTime);
  }
  public void JustGuardDelay()
  {
    for (int loop = 0; loop < _enemyLive.Count; loop++)
    {
      // Freezes every field enemy's animator for 0.2 seconds, then restores its previous speed; a
      // null animator is skipped.
      StartCoroutine(JustGuardDelay(_enemyLive[loop]._animator));
    }
  }
  IEnumerator JustGuardDelay(Animator anim)
  {
    if (anim == null)
    { yield break; }
    float speed = anim.speed;
    anim.speed = 0;

    yield return new WaitForSeconds(0.2f);

    anim.speed = speed;
  }

  //튜토리얼 전용
  public void TutorialPreAttack()
  {
    // These tutorial helpers all act on the front enemy, so the live list must not be empty.
    _enemyLive[0].TutorialPreAttack();
  }

  public void TutorialAutoPreAttack()
  {
    _enemyLive[0].TutorialAutoPreAttack();
  }

  public void TutorialAutoPreAttackForCounter()
  {
    _enemyLive[0].TutorialAutoPreAttackForCounter();
  }
  public void TutorialAttack()
  {
    _enemyLive[0].TutorialAttack();
  }
  public void TutorialSeqAdd()
  {
    _enemyLive[0].TutorialSeqAdd();
  }
}
