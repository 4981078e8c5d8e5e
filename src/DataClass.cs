/*
 * Holds save data that moves between PlayerPrefs, the GLManager tables and a binary-serialized
 * byte array, plus plain classes for player state and stats. The DataClass constructor pulls
 * everything in through LoadDataFromGLManager, and SaveDataToGLManager pushes it back and then
 * asks GLManager to persist each table. FromByteArray and ToByteArray round-trip a whole DataClass
 * with BinaryFormatter. PlayerStateData describes per-state rank and timing, and PlayerData
 * carries combat stats and clones itself field by field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using DG.Tweening;
using E;



[System.Serializable]
public class DataClass
{
    public List<Hashtable> PlayerBasic;
    public List<Hashtable> PlayerCostume;
    public List<Hashtable> PlayerWeapon;
    public List<Hashtable> PlayerAchieve;
    /// <summary>
    /// Five daily slots per array; the load and save loops assume length 5.
    /// </summary>
    public int[] dailyRandomIndex;
    public int[] dailyValue;
    public int[] dailyReward;
    public int Tutorial;

    public DataClass()
    {
        dailyRandomIndex = new int[5];
        dailyValue = new int[5];
        dailyReward = new int[5];
        // A new DataClass always starts from the current PlayerPrefs and GLManager tables;
        // BinaryFormatter does not run this constructor when deserializing.
        LoadDataFromGLManager();
    }

    public void LoadDataFromGLManager()
    {
        for (int i = 0; i < 5; ++i)
        {
            // Keys are Daily0 to Daily4, each with Value and Reward variants; a missing key reads
            // as 0.
            dailyRandomIndex[i] = (PlayerPrefs.GetInt(string.Format("Daily{0}", i), 0));
            dailyValue[i] = PlayerPrefs.GetInt(string.Format("Daily{0}Value", i), 0);
            dailyReward[i] = PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i), 0);
        }
        Tutorial = PlayerPrefs.GetInt("Tutorial", 0);

        PlayerBasic = GLManager.saveDataTableList;
        PlayerCostume = GLManager.costumeDataTableList;
        PlayerWeapon = GLManager.itemDataTableList;
        PlayerAchieve = GLManager.achievemantTableList;
       
    }

    public void SaveDataToGLManager()
    {
        GLManager.saveDataTableList = PlayerBasic;
        GLManager.costumeDataTableList = PlayerCostume;
        GLManager.itemDataTableList = PlayerWeapon;
        GLManager.achievemantTableList = PlayerAchieve;
        PlayerPrefs.SetInt("Tutorial", Tutorial);

        for (int i = 0; i < 5; ++i)
        {
            PlayerPrefs.SetInt(string.Format("Daily{0}", i), dailyRandomIndex[i]);
            PlayerPrefs.SetInt(string.Format("Daily{0}Value", i), dailyValue[i]);
            PlayerPrefs.SetInt(string.Format("Daily{0}Reward", i), dailyReward[i]);
        }

        // The tables are handed back to GLManager first so each Save call writes the updated
        // lists.
        GLManager.SaveData();
        GLManager.SaveCostumeData();
        GLManager.SaveItemData();
        GLManager.SaveAchieveData();
    }

    /// <summary>
    /// Returns null for null or empty input and for any deserialization error, which is logged
    /// instead of thrown.
    /// </summary>
    public static DataClass FromByteArray( byte[] array )
    {
        if (array == null || array.Length == 0)
        {
            Debug.LogWarning("Serialization of zero sized array!");
            return null;
        }

        using (MemoryStream ms = new MemoryStream( array ))
        {
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                return (DataClass) formatter.Deserialize( ms );
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Error when reading stream: "+ex.Message);
            }
        }
        return null;
    }

    /// <summary>
    /// Serializes the whole object graph, including the Hashtable lists and daily arrays, into a
    /// new byte array.
    /// </summary>
    public static byte[] ToByteArray( DataClass bundle )
    {
        BinaryFormatter formatter = new BinaryFormatter();
        byte[] byteArray;
        using (MemoryStream stream = new MemoryStream())
        {
            formatter.Serialize(stream, bundle);
            byteArray = stream.ToArray();
        }
        return byteArray;
    }
}


/// <summary>
/// _rank is what CBaseUnit.CheckStateRank compares when a unit changes state.
/// </summary>
public class PlayerStateData
{
    public string _name;
    public string _animName;
    public int _rank;
    public float _stateOverTime;
    public float _stateChangeTime;
}

public class PlayerData : System.ICloneable
{
    /// <summary>
    /// Keyed by animator state names as produced by CBaseUnit.StateToKey.
    /// </summary>
    public Dictionary<string, PlayerStateData> _dicStateData;
    public DIRECTION _direction;
    public float _hp;
    public float _justGuardTime;
    public float _attack;
    public float _defence;
    public float _attackRate;
    public float _critRate;
    public float _critDmgMult;
    public float _counterAttackDmgMult;
    public float _superCcounterAttackDmgMult;
    public float _attackCP;
    public float _counterAttackCPMult;            // 반격당 카운터 파워 추가 비율
    public float _skillShotDmgMult;
    public float _skillShotStunTime;
    public int _skillShotReloadCount;            // 0번 반격해도 찰카닥
    public int _maxSkillShotBullet;

    public int _testatklv;
    public int _testspdlv;
    public int _testdeflv;

    /// <summary>
    /// Copies stats field by field, but the clone shares the same state dictionary, and the _test
    /// level fields come from DataManager's current levels, not from this instance.
    /// </summary>
    public object Clone()
    {
        // Cloning
        return new PlayerData()
        {
            _dicStateData = this._dicStateData,
            _direction = this._direction,
            _hp = this._hp,
            _justGuardTime = this._justGuardTime,
            _attack = this._attack,
            _defence = this._defence,
            _attackRate = this._attackRate,
            _critRate = this._critRate,
            _critDmgMult = this._critDmgMult,
            _counterAttackDmgMult = this._counterAttackDmgMult,             //카운터어택의 일반 데미지
            _superCcounterAttackDmgMult = this._superCcounterAttackDmgMult, //super 스킬용
            _attackCP = this._attackCP,
            _counterAttackCPMult = _counterAttackCPMult,
            _skillShotDmgMult = this._skillShotDmgMult,
            _skillShotStunTime = this._skillShotStunTime,
            _skillShotReloadCount = this._skillShotReloadCount,
            _maxSkillShotBullet = this._maxSkillShotBullet,
            _testatklv = DataManager.Instance.PlayerAtkLv,
            _testdeflv = DataManager.Instance.PlayerDefLv,
            _testspdlv = DataManager.Instance.PlayerSpeedLv

        };
    }
}
