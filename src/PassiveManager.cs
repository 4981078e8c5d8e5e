// The passives in force (equipped weapon and costume, counted; upgrade levels reached, from the saves) and the equipped weapon's battle data; lives across scenes.
using UnityEngine;
using System.Collections.Generic;

public class PassiveManager : MonoBehaviour
{
	/// <summary>
	/// Set only by the first Awake and never reset in this class, so Instance stays null until a
	/// PassiveManager has woken.
	/// </summary>
	static PassiveManager _instance;
	public static PassiveManager Instance
	{
		get { return _instance; }
	}

	public UpgradeItemSprite _sprite;
	public Material _gunMaterial;			//상점 총
	public Material _gunInGameMaterial;		//인게임 총
	public Material _playerFrontMaterial;	//코스튬 앞
	public Material _playerBackMaterial;	//코스튬 뒤

	public float _weaponDamage;
	public int _weaponHitEffectNum;

	// Weapon and costume can carry the same passive, so each id keeps a count.
	Dictionary<string, int> _passiveCount = new Dictionary<string, int>();

	bool adsBuffFlag;
	// The video buff is for the next run only: reading it clears it.
	public bool AdsBuffFlag
	{
		// A second read in the same run gives false, so read it once and keep the value.
		get
		{
			bool ret = adsBuffFlag;
			adsBuffFlag = false;
			return ret;
		}
		set
		{
			adsBuffFlag = value;
		}
	}

	/// <summary>
	/// The first instance keeps itself across scene loads. A later one, such as the copy in a
	/// reloaded scene, destroys its whole GameObject, so Instance and its sprite and material
	/// references stay those of the first.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Rebuilds the counts from the weapon and costume IDs equipped in DataManager, then pushes the
	/// weapon's damage, hit effect and textures. Call it again after either one changes, since
	/// GetPassiveData only reads what this left. The materials are edited in place, so every
	/// renderer sharing them shows the new textures.
	/// </summary>
	public void SetPassiveData()
	{
		// Without the clear, a second call would add the same passives again and double their
		// effect.
		_passiveCount.Clear();

		WeaponData weapon = DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID];
		for (int i = 0; i < weapon._passive.Count; i++)
			AddPassive(weapon._passive[i]);
		SetWeaponData(weapon._damage);
		_weaponHitEffectNum = weapon._hitEffect;
		// The gun icon is looked up by the weapon's asset name, and the shop and in-game gun
		// materials get the same texture.
		_gunMaterial.mainTexture = UtilFuncs.textureFromSprite(_sprite._userGunIcon[weapon._assetName]);
		_gunInGameMaterial.mainTexture = UtilFuncs.textureFromSprite(_sprite._userGunIcon[weapon._assetName]);

		CostumeData costume = DataManager.Instance._costumeData[DataManager.Instance.PlayerCostumeID];
		for (int i = 0; i < costume._passive.Count; i++)
			AddPassive(costume._passive[i]);
		// The costume textures are indexed by the costume ID itself, not by an asset name.
		SetCostumeData(DataManager.Instance.PlayerCostumeID);
	}

	/// <summary>
	/// TryGetValue leaves count at 0 for a new id, so the first add stores 1. A passive on both the
	/// weapon and the costume reaches 2.
	/// </summary>
	public void AddPassive(string passiveId)
	{
		int count;
		_passiveCount.TryGetValue(passiveId, out count);
		_passiveCount[passiveId] = count + 1;
	}

	/// <summary>
	/// An unknown id is ignored. The entry is removed at its last count, so the dictionary only
	/// holds counts of 1 or more.
	/// </summary>
	public void DeletePassive(string passiveId)
	{
		int count;
		if (!_passiveCount.TryGetValue(passiveId, out count))
			return;

		if (count > 1)
			_passiveCount[passiveId] = count - 1;
		else
			_passiveCount.Remove(passiveId);
	}

	public void SetWeaponData(float damage)
	{
		_weaponDamage = damage;
	}

	public void SetCostumeData(int costumeId)
	{
		_playerFrontMaterial.mainTexture = _sprite._playerFront[costumeId];
		_playerBackMaterial.mainTexture = _sprite._playerBack[costumeId];
	}

	/// <summary>
	/// Builds a new PassiveEffect on each call and sums into it. Every equipped passive is applied
	/// as many times as it is counted, then each upgrade-tree passive that has been reached, so
	/// stacked passives add up.
	/// </summary>
	public PassiveEffect GetPassiveData()
	{
		PassiveEffect effect = new PassiveEffect();

		foreach (KeyValuePair<string, int> passive in _passiveCount)
		{
			for (int i = 0; i < passive.Value; i++)
				AddEffect(effect, DataManager.Instance.GetPassiveData(passive.Key));
		}

		// A stat's passive is reached once its level passes the unlock level (the shop lights node i below the level).
		int[] level = { DataManager.Instance.PlayerAtkLv, DataManager.Instance.PlayerSpeedLv, DataManager.Instance.PlayerDefLv };
		// Types 0, 1 and 2 read _upgradeData in the order of the level array: attack, speed,
		// defence. The test is strict: with an unlock level of 5, level 6 applies the passive and
		// level 5 does not.
		for (int type = 0; type < level.Length; type++)
		{
			List<Passive> unlock = DataManager.Instance._upgradeData[type]._data._skillUnlock;
			for (int i = 0; i < unlock.Count; i++)
			{
				if (level[type] > unlock[i]._unlockLevel)
					AddEffect(effect, DataManager.Instance.GetPassiveData(unlock[i]._passive));
			}
		}

		return effect;
	}

	/// <summary>
	/// Adds the amount to the field for the passive's type. RELOAD and SHIELD are cut to int on
	/// each add, so 1.7 adds 1 and two 0.5 passives add 0. A type with no case adds nothing.
	/// </summary>
	void AddEffect(PassiveEffect effect, PassiveData data)
	{
		switch (data._type)
		{
			case E.PASSIVETYPE.DAMAGE:
				effect._totalDmgUp += data._amount;
				break;
			case E.PASSIVETYPE.DEFENCE:
				effect._totalDefUp += data._amount;
				break;
			case E.PASSIVETYPE.CIRICALRATE:
				effect._critUp += data._amount;
				break;
			case E.PASSIVETYPE.JUSTGUARD:
				effect._jguardTimeIncrease += data._amount;
				break;
			case E.PASSIVETYPE.COUNTERDAMAGE:
				effect._caDmgUp += data._amount;
				break;
			case E.PASSIVETYPE.RELOAD:
				effect._reloadHitDecrease += (int)data._amount;
				break;
			case E.PASSIVETYPE.SPEEDAFTERJUST:
				effect._spdUpAfterJguard += data._amount;
				break;
			case E.PASSIVETYPE.FASTSKILLMOTION:
				effect._fastSkillMotion += data._amount;
				break;
			case E.PASSIVETYPE.SKILLDMGUP:
				effect._totalSkillDmgUp += data._amount;
				break;
			case E.PASSIVETYPE.SHIELD:
				effect._shieldUp += (int)data._amount;
				break;
			case E.PASSIVETYPE.SPEED:
				effect._speedUp += data._amount;
				break;
		}
	}
}
