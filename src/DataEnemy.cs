/*
 * Plain data containers for game configuration: enemy stats and AI sequences, upgrade values and
 * prices, stage balance and spawn pools, weapons, costumes, passives, achievements, global
 * settings and in-app item entries. They hold no logic except the constructors of EnemyData and
 * PassiveEffect, which start every field at zero, an empty string or RIGHT. Lists declared with =
 * null stay null until assigned, so readers must check or fill them before iterating.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using E;

#region enemy
#region enemydata
public class EnemyData
{
    public string _name;
    public float _hp;
    public int _attack;
    public int _animatorIndex;
    public DIRECTION _direction;
    public float _killCP;
    public float _appearWaitingTime;
    public string _command;
    public string _aiSeq;
    public int _minGold;
    public int _maxGold;
    public string _color;

    /// <summary>
    /// Strings start empty rather than null, so _command, _aiSeq and _color can be read before any
    /// assignment.
    /// </summary>
    public EnemyData()
    {
        _name = string.Empty;
        _hp = 0.0f;
        _attack = 0;
        _animatorIndex = 0;
        // Default facing is RIGHT; only a LEFT unit is turned by CBaseUnit.UnitInit.
        _direction = DIRECTION.RIGHT;
        _killCP = 0.0f;
        _appearWaitingTime = 0;
        _command = string.Empty;
        _aiSeq = string.Empty;
        _minGold = 0;
        _maxGold = 0;
        _color = string.Empty;
    }
}
#endregion



#region enemyseq
/// <summary>
/// Declared in the global namespace, so the plain name Sequence resolves to this class ahead of
/// DG.Tweening.Sequence in files that import DG.Tweening.
/// </summary>
public class Sequence
{
    public string _stateName;
    public float _stateTime;
    public float _stateTime_range;
    public bool _seqSplit;
}
public class EnemySeqData
{
    /// <summary>
    /// Stays null until assigned, so an enemy with no parsed steps has no list at all rather than
    /// an empty one.
    /// </summary>
    public List<Sequence> _seq = null;
}
#endregion
#endregion

#region upgradedata
public class Passive
{
    public int _unlockLevel;
    public string _passive;
}

public class Upgrade
{
    public float _increaseAmount;
    /// <summary>
    /// Null until assigned, so an upgrade without unlocks has no list to iterate.
    /// </summary>
    public List<Passive> _skillUnlock = null;
}

public class UpgradeData
{
    public Upgrade _data;
}

public class UpgradePrice
{
    public List<int> _data;
}

#endregion

#region stage
public class StageGoldMonster
{
    public int _clearScore;
    public string _stageSplit;
}

public class StageBalanceData
{
    public int _initialEnemyRegenCooltime;
    public float _enemyRegenCooltimeDecreaseMult;
    public int _minEnemyRegeonCooltime;
    public float _maxCP;
    public float _hitCP;//유닛 피격시 추가되는 카운터 파워 변화량
    public int _justGuardAttackDamage;//유닛 jg시 가해지는 대미지

}

public class StagePoolData
{
    public string _key;
    public float _ratio;
    public float _killCP;

}

public class StageData
{
    public string _name;
    public int _clearScore;
    public float _secondCP;//sec시 변화하는 cp량
    public float _attackCP;//적 공격시 차오르는 CP
    public float _enemyHpMult;
    public float _enemyRegenCoolTime;
    /// <summary>
    /// Null until assigned; a stage without pool entries has no list.
    /// </summary>
    public List<StagePoolData> _stagePoolData = null;

}
#endregion

#region upgrade
public class PlayerUpgradeTable
{
    public int _atk;
    public float _speed;
    public int _def;

}

public class PlayerUpgradeData
{
    public int _atkLv;
    public int _speedLv;
    public int _defLv;
}

#endregion 

#region weapon
public class WeaponData
{
    public string _id;//무기고유번호
    public string _name; // 이름
    public string _desc;
    public float _damage; // 데미지 증가량
    public float[] _rgb;//RGB 색상
    public UNLOCKTYPE _type; // 재화타입
    public int _unlockGoldPrice;
    public string _unlockIAPCode;
    public string _unlockid;
    /// <summary>
    /// Null until assigned, so a weapon without passives has no list.
    /// </summary>
    public List<string> _passive = null;
    public string _assetName;
    public int _hitEffect;


}

public class CostumeData
{
    public string _id;//고유번호
    public string _shopImg;
    public string _texture;
    public string _name; // 코스튬 명
    public string _desc;
    public string _unlockIAPCode;
    public COSTUMETYPE _type; // 재화타입
    public float[] _rgb;//RGB 색상
    /// <summary>
    /// Null until assigned, so a costume without passives has no list.
    /// </summary>
    public List<string> _passive = null;
    public int _unlockPrice;

}


public class PassiveData
{
    public string _id;
    public int _index;
    public string _icon;
    public string _name;
    public string _desc;
    public PASSIVETYPE _type;
    public float _amount;
}

public class PassiveEffect
{
    public float _speedUp;
    public float _critUp;
    public float _caDmgUp;
    public float _totalDmgUp;
    public float _fastSkillMotion;
    public float _spdUpAfterJguard;
    public int _reloadHitDecrease;
    public float _jguardTimeIncrease;
    public float _totalDefUp;
    public float _totalSkillDmgUp;
	public int _shieldUp;

    /// <summary>
    /// Every bonus starts at zero, the neutral value for each field, so an effect no passive
    /// touched changes nothing.
    /// </summary>
    public PassiveEffect()
    {
        _speedUp = 0.0f;
        _caDmgUp = 0.0f;
        _critUp = 0.0f;
        _fastSkillMotion = 0.0f;
        _jguardTimeIncrease = 0.0f;
        _reloadHitDecrease = 0;
        _spdUpAfterJguard = 0.0f;
        _totalDefUp = 0.0f;
        _totalDmgUp = 0.0f;
        _totalSkillDmgUp = 0.0f;
		_shieldUp = 0;
    }
}
#endregion weapon

#region Achievemant
/// <summary>
/// Unlike the other data classes here, marked serializable so BinaryFormatter can write it.
/// </summary>
[System.Serializable]
public class AchievemantData
{
	public int _index;            // 업적 구분 키
	public string _name;          // 업적이름
	public string _desc;          // 업적 설명
    public ACHIEVEMANT _achievetype;
	public int _succesCount; // 업적 단계별 증가량
	public REWARDTYPE _rewardType;    // 재화타입
	public int _reward; // 재화 증가량
}
#endregion Achievemant

/// <summary>
/// Global tuning values; the List&lt;int&gt; fields hold one entry per index and must be filled
/// before any indexed read.
/// </summary>
public class GameSettings
{
    public float _adCoolTimeSec_result;
    public int _stageJumpMax;
    public List<int> _stageJumpPrice;
    public float _stopMotionTime;
    public float _playerGuardDmgRate;
    public float _enemyGuardDmgRate;
    public float _playerHitInvincibleTime;
    public float _enemyWaitAfterPlayerHit;
    public float _justGuardStopMotionTime;
    public int _goldMonsterAppearRate;
    public int _adRatebuff;
    public int _adRateGoldDouble;
    public int _counterHelperDuration;
    public List<int> _secretHp;
    public List<int> _secretReviveSec;
    public List<int> _ghostReviveSec;
    public List<int> _hellfireHP;
    public List<int> _hellfireHPSecRegen;
    public List<int> _hellfireReviveSec;
	public int _adsShieldCount;
	public float _stageJumpPriceMult;
	public string _finalBossID;
    public float _energybeamDmgMult;
}

/// <summary>
/// Pairs a store SKU with an index number.
/// </summary>
public class InAppItem{
    public string SKU;
    public int index;
}
