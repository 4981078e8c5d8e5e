/*
 * Loads the game's static balance tables at startup and gives access to the save values kept in
 * GLManager tables. Awake makes the first instance a persistent singleton and loads saved data.
 * Start then runs each table parser in a fixed order, using either downloaded text or bundled
 * TextAssets depending on _buildLocal, and afterwards initializes the passive, achievement, sound
 * and social systems. The parsers fill public lists and dictionaries that other code reads, and
 * some depend on earlier ones: enemy data must come before sequences, and weapons before costumes,
 * because both add to _inAppWeaponData. The save properties convert between ints, floats or On/Off
 * text and the string "saveValue" or "saveState" cells, and save after every write.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SimpleJSON;
using System;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// Bundled copies of each table. The parsers read these only when _buildLocal is true;
	/// otherwise they use the matching downloaded text.
	/// </summary>
	public TextAsset _playerDataAsset, _enemyDataAsset, _stageDataAsset, _enemyseqDataAsset, _upgradeDataAsset, _weaponDataAsset, _passiveSkillDataAsset, _talkDataAsset, _achieveDataAsset, _gameSettingDataAsset, _costumeDataAsset, _dailyAchieveDataAsset;

	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy only by that same object.
	/// </summary>
	private static DataManager _instance;
	
	/// <summary>
	/// Progress label written by every parser and by Start. It must be assigned before Start runs,
	/// because nothing here checks it for null.
	/// </summary>
	[HideInInspector]
	public Text ShowProgress;

	//================================================================ Resource Data
	private string _PlayerDataURL = "http://203.0.113.10/Web/Devil/PlayerData.json?t=";
	/// <summary>
	/// Every URL ends with an empty query value, which Start fills with a random number before
	/// fetching.
	/// </summary>
	private string _EnemyDataURL = "http://203.0.113.10/Web/Devil/EnemyData.json?t=";
	private string _StageDataURL = "http://203.0.113.10/Web/Devil/StageLevelData.json?t=";
	private string _EnemySeqURL = "http://203.0.113.10/Web/Devil/EnemySequenceData.json?t=";
	private string _UpgradeDataURL = "http://203.0.113.10/Web/Devil/UpgradeData.json?t=";
	private string _WeaponDataURL = "http://203.0.113.10/Web/Devil/SPWeaponData.json?t=";
	private string _PassiveSkillDataURL = "http://203.0.113.10/Web/Devil/PassiveSkillData.json?t=";
	private string _TalkDataURL = "http://203.0.113.10/Web/Devil/TalkData.json?t=";
	private string _AchieveDataURL = "http://203.0.113.10/Web/Devil/AchieveData.csv?t=";
	private string _GameSettingsURL = "http://203.0.113.10/Web/Devil/GameSettings.json?t=";
	private string _CostumeDataURL = "http://203.0.113.10/Web/Devil/CostumeData.json?t=";
	private string _DailyAchieveDataURL = "http://203.0.113.10/Web/Devil/DailyAchieveData.csv?t=";
	
	/// <summary>
	/// Overwritten in Awake by SetLanguageKey, whose switch assigns a value in every branch, so an
	/// inspector value never survives startup.
	/// </summary>
	[SerializeField]
	private string languageKey = string.Empty;

	//================================================================ get / set
	public PlayerData _playerData = new PlayerData();
	/// <summary>
	/// Keyed by the enemy "type" string. A repeated type in the data makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<string, EnemyData> _enemyData = new Dictionary<string, EnemyData>();
	public List<StageData> _stageData = new List<StageData>();
	public StageBalanceData _stageBalanceData = new StageBalanceData();
	/// <summary>
	/// Holds one entry per name in _seqKey, filled by RequestEenemySeqData.
	/// </summary>
	public Dictionary<string, EnemySeqData> _enemySeqData = new Dictionary<string, EnemySeqData>();
	/// <summary>
	/// Distinct AI sequence names, in order of first use, collected by AddEnemySeqKey while enemies
	/// are parsed.
	/// </summary>
	public List<string> _seqKey = new List<string>();
	public List<UpgradeData> _upgradeData = new List<UpgradeData>();
	/// <summary>
	/// One row per upgradeable stat. CheckCoinUseable reads row 0 for attack, 1 for speed and 2 for
	/// defence, indexed by the current level.
	/// </summary>
	public List<UpgradePrice> _upgradePrice = new List<UpgradePrice>();
	public List<AchievemantData> _achieveData = new List<AchievemantData>();
	public List<AchievemantData> _dailyAchieveData = new List<AchievemantData>();
	public List<CostumeData> _costumeData = new List<CostumeData>();
	public Dictionary<string, PassiveData> _passiveData = new Dictionary<string, PassiveData>();
	public List<WeaponData> _weaponData = new List<WeaponData>();
	/// <summary>
	/// Keyed by IAP code. Holds weapon IAP and PACKAGE entries plus costume PACKAGE entries, each
	/// with its position in its own list; the restore methods look items up here.
	/// </summary>
	public Dictionary<string, InAppItem> _inAppWeaponData = new Dictionary<string, InAppItem>();
	/// <summary>
	/// Keys 0 to 4 follow the position of each section name in RequestTalkData's key array.
	/// </summary>
	public Dictionary<int, List<string>> _talkData = new Dictionary<int, List<string>>();
	public List<StageGoldMonster> _stageSplit = new List<StageGoldMonster>();
	/// <summary>
	/// Indexes into _stageData of the stages whose clear score matches a StageGoldMonster clear
	/// score, built in RequestStageData.
	/// </summary>
	public List<int> _stageWaveCount = new List<int>();
	public GameSettings _gameSettings = new GameSettings();
	public PlayerUpgradeData _playerUpgradeData = new PlayerUpgradeData();

	/// <summary>
	/// Read through SkipCount, which resets it to zero.
	/// </summary>
	public int _skipCount = 0;
	private int _coinBeforeShowEnding;
	private int _killBeforeShowEnding;

	//================================================================ 
	//UI에 사용되는 변수들
	public bool _resetPlayerpref;

	/// <summary>
	/// Null before the first Awake and again after that object is destroyed.
	/// </summary>
	public static DataManager Instance
	{
		get
		{
			return _instance;
		}
	}


	private void Awake()
	{
		// The first instance wins. GLManager data is loaded here, before Start, so the save-backed
		// properties can be read from then on.
		if (_instance == null)
		{
			_instance = this;

			//Init Saved Value on First
			GLManager.InitializeSaveKeyList ();
			GLManager.LoadAllData ();
			DataIOManager.LoadBaseAll();

			SetLanguageKey(LocalTextData.CheckLanguage());
			DontDestroyOnLoad (this.gameObject);
		}
		else
		{
			// Any later copy destroys its whole GameObject, so only one set of tables exists.
			Destroy(this.gameObject);
		}
	}

	void OnDestroy()
	{
		// The identity check keeps a destroyed duplicate from clearing the live instance.
		if (_instance == this)
			_instance = null;
	}

	public string _languageKey
	{
		get
		{
			return this.languageKey;
		}
	}	

	//=================================== Method

	#region _coin 게터세터
	public int _coin
	{
		get{ return GetCoin (); }

		set
		{
			// Writes and saves first. Then, unless the game state is PLAY, it refreshes
			// notifications through CheckCoinUseable. Any exception from that check is caught and
			// ignored, so the saved value stands either way.
			SetCoin(value);
			try
			{
				if(GameManager.Instance != null)
				{
					if(GameManager.Instance._gameState != E.GAMESTATE.PLAY)
						CheckCoinUseable();
				}
			}
			catch
			{}

		}
	}
	#endregion
	#region _aCoin 게터세터
	public int _aCoin
	{
		get{ return GetACoin (); }

		set
		{
			// Saves the value, then raises eventOnCoinChangeValue through CheckaCoinUseable. A
			// throwing listener is caught and ignored.
			SetACoin(value);
			try
			{
				CheckaCoinUseable();
			}
			catch
			{}
		}
	}
	#endregion

	#region _highScore 게터세터
	public int _highScore
	{
		get{ return GetBestScore (); }

		set
		{
			// SetBestScore also reports the score to TrackingManager.
			SetBestScore(value);
		}
	}
	#endregion

	#region _skipCount 게터세터
	public int SkipCount
	{
		get
		{
			// Read-once: the getter returns the stored count and resets it. If the count is 4, the
			// first read gives 4 and the next gives 0.
			int ret = _skipCount;
			_skipCount = 0;
			return ret;
		}

		set
		{
			_skipCount = value;
		}
	}
	#endregion

	public event OnCoinChangeValue eventOnCoinChangeValue;

	#region CoinBeforeShowEnding 게터세터
	public int CoinBeforeShowEnding
	{
		get
		{
			// Same read-once pattern: a read returns the value and leaves 0 behind.
			int ret = _coinBeforeShowEnding;
			_coinBeforeShowEnding = 0;
			return ret;
		}

		set
		{
			_coinBeforeShowEnding = value;
		}
	}
	#endregion

	#region KillBeforeShowEnding
	public int KillBeforeShowEnding
	{
		get
		{
			// Read-once as well; the setter stores the value for a single later read.
			int ret = _killBeforeShowEnding;
			_killBeforeShowEnding = 0;
			return ret;
		}

		set
		{
			_killBeforeShowEnding = value;
		}
	}
	#endregion

	//////===============================================================================================Setter & Getter
	#region PlayerAtkLv 업그레이드 레벨 게터세터
	public int PlayerAtkLv
	{
		// The three upgrade levels live in consecutive save rows starting at LV_ATK: attack at
		// offset 0, speed at 1, defence at 2.
		get{ return GetUpgrade( 0); }

		set
		{
			SetUpgrade(0, value);
		}
	}
	#endregion
	#region 업그레이드 레벨 게터세터
	public int PlayerSpeedLv
	{
		get{ return GetUpgrade(1); }

		set
		{
			SetUpgrade(1, value);
		}
	}
	#endregion
	#region 업그레이드 레벨 게터세터
	public int PlayerDefLv
	{
		get{ return GetUpgrade(2); }
		
		set
		{
			SetUpgrade(2, value);
		}
	}
	#endregion


	#region _playerCostumeID setter, getter
	/// <summary>
	/// Stored in the costume table, not the main save table.
	/// </summary>
	public int PlayerCostumeID
	{
		get{ return GetUserCostumeID();}
		
		set
		{
			SetUserCostumeID(value);
		}
	}
	#endregion
	#region _playerEquipID setter, getter
	public int PlayerEquipID
	{
		get{ return GetUserItemID();}

		set
		{
			SetUserItemID(value);
		}
	}
	#endregion

	#region BGMVolume 게터세터
	public float BGMVolume
	{
		get{ return GetBGMVolume();}
		
		set
		{
			SetBGMVolume(value);
		}
	}
	#endregion

	#region SFXVolume 게터세터
	public float SFXVolume
	{
		get{ return GetSFXVolume();}
		
		set
		{
			SetSFXVolume(value);
		}
	}
	#endregion

	IEnumerator Start()
	{
		// Cached so RestoreCloud and RestoreItem can test it without reading the table.
		_DoubleState = GetDoubleState();

		if (Debug.isDebugBuild) {
			ShowProgress.color = Color.black;
		}

		if (_resetPlayerpref) {
			// Clears every PlayerPrefs key, including the special popup counters used by
			// GetStateToShownPopup.
			PlayerPrefs.DeleteAll();
		}
		
		if( !_buildLocal )
		{
			var www = WWWManager.Instance;
			// Each parser is attached to _OnHttpRequest only for its own request and detached
			// before the next one is attached, so at most one parser is on the event during each
			// fetch.
			www._OnHttpRequest += RequestPlayerData;
			// Appends a random number after "?t=", so each run's URL differs and a cache keyed on
			// the full URL does not return an earlier copy. The field itself grows, so this
			// sequence must run only once.
			_PlayerDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_PlayerDataURL));
			
			www._OnHttpRequest -= RequestPlayerData;
			// Enemy data has to be parsed before enemy sequences, because RequestEenemySeqData
			// only loads the names collected by AddEnemySeqKey during this step.
			www._OnHttpRequest += RequestEnemyData;
			_EnemyDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_EnemyDataURL));
			
			www._OnHttpRequest -= RequestEnemyData;
			www._OnHttpRequest += RequestStageData;
			_StageDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_StageDataURL));
			
			www._OnHttpRequest -= RequestStageData;
			www._OnHttpRequest += RequestEenemySeqData;
			_EnemySeqURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_EnemySeqURL));

			www._OnHttpRequest -= RequestEenemySeqData;
			www._OnHttpRequest += RequestUpgradeData;
			_UpgradeDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_UpgradeDataURL));
			
			www._OnHttpRequest -= RequestUpgradeData;
			// Weapons are parsed before costumes. Both add to _inAppWeaponData, and a costume code
			// that repeats a weapon code makes the later Add throw.
			www._OnHttpRequest += RequestWeaponData;
			_WeaponDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_WeaponDataURL));
			
			www._OnHttpRequest -= RequestWeaponData;
			www._OnHttpRequest += RequestPassiveSkillData;
			_PassiveSkillDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_PassiveSkillDataURL));
			
			www._OnHttpRequest -= RequestPassiveSkillData;
			www._OnHttpRequest += RequestTalkData;
			_TalkDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_TalkDataURL));

			www._OnHttpRequest -= RequestTalkData;
			www._OnHttpRequest += RequestAchievemantData;
			_AchieveDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_AchieveDataURL));
			
			www._OnHttpRequest -= RequestAchievemantData;
			www._OnHttpRequest += RequestGameSettings;
			_GameSettingsURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_GameSettingsURL));
			
			www._OnHttpRequest -= RequestGameSettings;
			www._OnHttpRequest += RequestCostumeData;
			_CostumeDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_CostumeDataURL));
			www._OnHttpRequest -= RequestCostumeData;
			www._OnHttpRequest += RequestDailyAchievemantData;
			_DailyAchieveDataURL += UnityEngine.Random.value;
			yield return StartCoroutine(www.RequestURL(_DailyAchieveDataURL));
			www._OnHttpRequest -= RequestDailyAchievemantData;
		}
		else
		{
			// The local path calls the same parsers in the same order with www left null. The 0.1
			// s waits let frames pass between loads, so ShowProgress can redraw.
			RequestPlayerData();
			yield return new WaitForSeconds(0.1f);
			
			RequestEnemyData();
			yield return new WaitForSeconds(0.1f);
			
			RequestStageData();
			yield return new WaitForSeconds(0.1f);
			
			RequestEenemySeqData();
			yield return new WaitForSeconds(0.1f);
			
			RequestUpgradeData();
			yield return new WaitForSeconds(0.1f);
			
			RequestWeaponData();
			yield return new WaitForSeconds(0.1f);
			
			RequestPassiveSkillData();
			yield return new WaitForSeconds(0.1f);
			
			RequestTalkData();
			yield return new WaitForSeconds(0.1f);

			RequestAchievemantData();
			yield return new WaitForSeconds(0.1f);
			
			RequestGameSettings();
			yield return new WaitForSeconds(0.1f);

			RequestCostumeData();
			yield return new WaitForSeconds(0.1f);

			RequestDailyAchievemantData();
		}
		
		// These systems start only after every table above has been filled.
		PassiveManager.Instance.SetPassiveData();

		yield return StartCoroutine(AchievemantManager.Instance.SetAchievemantManager());

		yield return StartCoroutine(AchievemantManager.Instance.SetAchievemantData());

		ShowProgress.text = "Init Sound";
		yield return StartCoroutine(SoundManager.Instance.Init());


		// Forces a collection after parsing and loading have created their temporary objects.
		System.GC.Collect();

		yield return new WaitForSeconds(2f);

		ShowProgress.text = "Init Social Platform";
		TalbeMex.SocialManager.Instance.SocialInit();

		SoundManager.Instance.PlaySFXSound("SFX_IWillKillYou");
		ShowProgress.text = "COMPLETE";
	}

	//************** player data *****************
	public bool _buildLocal = false;
	public bool _replayTutorial = false;
	public void RequestPlayerData(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING PlayerData";

		// When _buildLocal is false, www must be the finished request; a null www throws here.
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_playerDataAsset.text);

		var node1 = jsonNode["PlayerData"];

		_playerData._hp = node1["hp"].AsFloat;
		// true in the data means LEFT; anything else means RIGHT.
		_playerData._direction = node1["direction"].AsBool ? E.DIRECTION.LEFT : E.DIRECTION.RIGHT;
		_playerData._attack = node1["damage"].AsFloat;
		_playerData._defence = node1["defence"].AsFloat;

		_playerData._attackRate = node1["attackRate"].AsFloat;
		_playerData._critRate = node1["critRate"].AsFloat;
		_playerData._critDmgMult = node1["critDmgMult"].AsFloat;

		_playerData._justGuardTime = node1["justGuardTime"].AsFloat;
		_playerData._counterAttackDmgMult = node1["counterAttackDmgMult"].AsFloat;
		_playerData._superCcounterAttackDmgMult = node1["superCcounterAttackDmgMult"].AsFloat;

		_playerData._attackCP = node1["attackCP"].AsFloat;
		_playerData._counterAttackCPMult = node1["counterAttackCPMult"].AsFloat;

		_playerData._skillShotDmgMult = node1["skillShotDmgMult"].AsFloat;
		_playerData._skillShotStunTime = node1["skillShotStunTime"].AsFloat;
		_playerData._skillShotReloadCount = node1["skillShotReloadCount"].AsInt;
		_playerData._maxSkillShotBullet = node1["maxSkillShotBullet"].AsInt;
		_playerData._testatklv = node1["level_atk"].AsInt;
		_playerData._testdeflv = node1["level_def"].AsInt;
		_playerData._testspdlv = node1["level_spd"].AsInt;

		//player state data
		var node2 = jsonNode["PlayerStateData"];
		
		// Replaced on each call, so parsing again does not keep old states. A repeated state name
		// throws from Add.
		_playerData._dicStateData = new Dictionary<string, PlayerStateData>();
		for( int i = 0 ; i < node2.Count ; ++i )
		{
			PlayerStateData data = new PlayerStateData();
			data._name = (string)node2[i]["name"];
			data._animName = (string)node2[i]["animName"];
			data._rank = node2[i]["rank"].AsInt;
			data._stateOverTime = node2[i]["stateOverTime"].AsFloat;
			data._stateChangeTime = node2[i]["stateChangeableTime"].AsFloat;
			_playerData._dicStateData.Add(data._name, data);
		}
	}

	public List<RuntimeAnimatorController> _enemyAnimatorData;

	//************** enemy data *****************
	public void RequestEnemyData(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING EnemyData";
		
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_enemyDataAsset.text);

		var node = jsonNode["Enemy"];
		
		for( int i = 0 ; i < node.Count ; ++i )
		{
			var data = new EnemyData();
			data._name = (string)node[i]["type"];
			data._direction = node[i]["direction"].AsBool ? E.DIRECTION.LEFT : E.DIRECTION.RIGHT;
			data._hp = node[i]["hp"].AsFloat;
			data._attack = node[i]["damage"].AsInt;
			data._appearWaitingTime = node[i]["appearWaitingTime"].AsFloat;
			data._animatorIndex = node[i]["animatorIndex"].AsInt;
			data._command = (string)node[i]["command"];
			data._aiSeq = (string)node[i]["aiSeq"];
			var node2 = node[i]["goldDrop"];
			// goldDrop is read as [min, max]. An empty array leaves both at their defaults.
			if(node2.Count != 0)
			{
				data._minGold = node2[0].AsInt;
				data._maxGold = node2[1].AsInt;
			}
			data._color = (string)node[i]["color"];
			data._killCP = 0f;
			// Registers the AI sequence name so the later sequence parse loads it.
			AddEnemySeqKey(data._aiSeq);
			_enemyData.Add(data._name, data);
		}
	}

	//************** stage data *****************
	public void RequestStageData(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING StageData";
		
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_stageDataAsset.text);

		var node = jsonNode["StageBalanceData"];
		
		_stageBalanceData._initialEnemyRegenCooltime = node["initialEnemyRegenCooltime"].AsInt;
		_stageBalanceData._enemyRegenCooltimeDecreaseMult = node["enemyRegenCooltimeDecreaseMult"].AsFloat;
		_stageBalanceData._minEnemyRegeonCooltime = node["minEnemyRegeonCooltime"].AsInt;
		_stageBalanceData._maxCP = node["maxCP"].AsFloat;
		_stageBalanceData._hitCP = node["hitCP"].AsFloat;
		_stageBalanceData._justGuardAttackDamage = node["justGuardAttackDamage"].AsInt;

		// Gold monster rows are read before stage levels because scoredata, built here, is matched
		// against each stage's clear score below.
		node = jsonNode["StageGoldMonster"];
		var scoredata = new List<int>();
		for (int i = 0; i < node.Count; ++i)
		{
			var gold = new StageGoldMonster();
			gold._clearScore = node[i]["clearScore"].AsInt;
			gold._stageSplit = (string)node[i]["stageSplit"];
			scoredata.Add(gold._clearScore);
			_stageSplit.Add(gold);
		}

		node = jsonNode["StageLevelData"];
	
		int indexS = 0;
		for( int i = 0 ; i < node.Count ; ++i )
		{
			var temp = node[i];// +++++ 하나하나 접근 발생
			var data = new StageData();
			data._name = (string)temp["name"];
			data._clearScore = temp["clearScore"].AsInt;
			data._attackCP = temp["attackCP"].AsFloat;
			data._secondCP = temp["secondCP"].AsFloat;
			data._enemyHpMult = temp["enemyHpMult"].AsFloat;
			data._enemyRegenCoolTime = temp["enemyRegenCooltime"].AsFloat;
			data._stagePoolData = new List<StagePoolData>();
			// Records a stage index when its clear score equals the next gold monster score in
			// order. Example: gold scores [500, 1500] and stage scores [200, 500, 900, 1500] give
			// _stageWaveCount [1, 3], because indexS advances only after each match.
			if (data._clearScore == scoredata[indexS])
			{
				_stageWaveCount.Add(i);
                ++indexS;
			}
			var node2 = temp["enemyPoolData"];
			
			for( int j = 0 ; j < node2.Count ; ++j )
			{
				StagePoolData data2 = new StagePoolData();
				data2._key = (string)node2[j]["type"];
				data2._ratio = node2[j]["ratio"].AsFloat;
				data2._killCP = node2[j]["killCP"].AsFloat;
				data._stagePoolData.Add(data2);
			}

			_stageData.Add(data);
		}
	}

	public void RequestEenemySeqData(WWW www = null)
	{
		ShowProgress.text = "LOADING EnemyData";
		//================================================ JSON
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_enemyseqDataAsset.text);

		var node = jsonNode["Sequence"];
		
		// Iterates the collected keys rather than the JSON, so only sequences that some enemy
		// references are loaded, each under its name.
		for( int i = 0 ; i < _seqKey.Count; ++i )
		{
			var seqData = new EnemySeqData();
			seqData._seq = new List<Sequence>();

			var node2 = node[_seqKey[i]];
			for (int j = 0; j < node2.Count; ++j)
			{
				var seq = new Sequence();
				seq._stateName = (string)node2[j]["stateName"];
				seq._stateTime = node2[j]["stateTime"].AsFloat;
				seq._seqSplit = node2[j]["seqSplit"].AsBool;
				seq._stateTime_range = node2[j]["stateTimeRange"].AsFloat;
				seqData._seq.Add(seq);
			}
			_enemySeqData.Add(_seqKey[i], seqData);
		}
	}
	
	public void RequestUpgradeData(WWW www = null)
	{
		//================================================ JSON
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_upgradeDataAsset.text);

		ShowProgress.text = "LOADING UpgradeData";
		var node = jsonNode["UpgradeData"];
	
		for( int i = 0 ; i < node.Count ; ++i )
		{
			var node1	= node[i];
			var data	= new UpgradeData();
	
			data._data							= new Upgrade();
			data._data._increaseAmount			= node1["increaseAmount"].AsFloat;
	
			var node2							= node1["skillUnlock"];
			data._data._skillUnlock				= new List<Passive>();
			for( int j = 0 ; j < node2.Count ; ++j )
			{
				var data2						= new Passive();
				data2._passive					= (string)node2[j]["passive"];
				data2._unlockLevel				= node2[j]["unlockLevel"].AsInt;
				data._data._skillUnlock.Add(data2);	
			}
	
			_upgradeData.Add(data);	
		}

		//UpgradePrice
		string[] priceType = {"DamageUpgrade", "SpeedUpgrade", "DefenceUpgrade"};

		var node3 = jsonNode["UpgradePrice"];
		// Each price row is a plain int array copied in order. _data[level] is the price
		// CheckCoinUseable compares against, so each row needs an entry for every level below 15.
		for( int i = 0 ; i < node3.Count ; ++i )
		{
			var priceNode = node3[i];
			var priceData = new UpgradePrice();
			priceData._data = new List<int>();
			for(int k = 0; k < priceNode.Count; k++)
			{
				priceData._data.Add(priceNode[k].AsInt);
			}
			 
			_upgradePrice.Add(priceData);
		}
	}
	
		
	public void RequestWeaponData(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING WeaponData";
		
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_weaponDataAsset.text);

		var node = jsonNode["SPWeaponData"];
		
		for( int i = 0 ; i < node.Count ; ++i )
		{
			var data = new WeaponData();
			data._id = (string)node[i]["id"];
			data._assetName = (string)node[i]["shopImg"];
			data._name = (string)node[i]["name"];
			data._desc = (string)node[i]["desc"];
			// Stored one lower than the data value, so 1 becomes 0.
			data._hitEffect = node[i]["hitEffect"].AsInt - 1;

			var node2 = node[i]["rarityColor"];
			data._rgb = new float[node2.Count];
			for( int j = 0 ; j < node2.Count ; ++j )
				data._rgb[j] = node2[j].AsFloat;

			data._damage = node[i]["damage"].AsFloat;
			// An unrecognized unlockType leaves _type and the unlock fields at their defaults.
			switch((string)node[i]["unlockType"])
			{
			case "GOLD":
				data._type = E.UNLOCKTYPE.GOLD;
				data._unlockGoldPrice = node[i]["unlockPrice"].AsInt;
				break;
			case "IAP":
				data._type = E.UNLOCKTYPE.IAP;
				data._unlockIAPCode = (string)node[i]["iapCode"];
				// For IAP weapons, the "unlockPrice" field is read as a string into _unlockid.
				data._unlockid = (string)node[i]["unlockPrice"];
				var inAppItem = new InAppItem();
				// index is the weapon's position in _weaponData. The restore methods pass it to
				// GetItemData and SetItemData as the item row.
				inAppItem.index = i;
				inAppItem.SKU = data._unlockIAPCode;
				_inAppWeaponData.Add(data._unlockIAPCode, inAppItem);
				break;
			case "PACKAGE":
				data._type = E.UNLOCKTYPE.PACKAGE;
				data._unlockIAPCode = (string)node[i]["iapCode"];
				var inAppItem2 = new InAppItem();
				inAppItem2.index = i;
				inAppItem2.SKU = data._unlockIAPCode;
				_inAppWeaponData.Add(data._unlockIAPCode, inAppItem2);
				break;
			case "FREE":
				data._type = E.UNLOCKTYPE.FREE;
				break;
			default : break;
			}

			data._passive = new List<string>();
			var node3 = node[i]["passive"];
			for( int j = 0 ; j < node3.Count ; ++j )
				data._passive.Add((string)node3[j]);

			_weaponData.Add(data);
		}
	}

	public void RequestCostumeData(WWW www = null)
	{
		ShowProgress.text = "LOADING CostumeData";
		
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_costumeDataAsset.text);
		
		var node = jsonNode["CostumeData"];
		
		for( int i = 0 ; i < node.Count ; ++i )
		{
			var data = new CostumeData();
			data._id = (string)node[i]["id"];
			data._name = (string)node[i]["name"];
			data._desc = (string)node[i]["desc"];
			
			var node2 = node[i]["rarityColor"];
			data._rgb = new float[node2.Count];
			for( int j = 0 ; j < node2.Count ; ++j )
				data._rgb[j] = node2[j].AsFloat;

			switch((string)node[i]["unlockType"])
			{
			case "COIN":
				data._type = E.COSTUMETYPE.COIN;
				data._unlockPrice = node[i]["unlockPrice"].AsInt;
				break;
			case "IAP":
				// IAP costumes are not added to _inAppWeaponData; only PACKAGE costumes are.
				data._type = E.COSTUMETYPE.IAP;
				data._unlockIAPCode = (string)node[i]["iapCode"];
				break;
			case "PACKAGE":
				data._type = E.COSTUMETYPE.PACKAGE;
				data._unlockIAPCode = (string)node[i]["iapCode"];
				var inAppItem = new InAppItem();
				// index here is the costume's position and is used with GetCostumeData. A code
				// already used by a weapon makes Add throw.
				inAppItem.index = i;
				inAppItem.SKU = data._unlockIAPCode;
				_inAppWeaponData.Add(data._unlockIAPCode, inAppItem);
				break;
			case "FREE":
				data._type = E.COSTUMETYPE.FREE;
				break;
			default : break;
			}
			
			data._passive = new List<string>();
			var node3 = node[i]["passive"];
			for( int j = 0 ; j < node3.Count ; ++j )
				data._passive.Add((string)node3[j]);
			
			_costumeData.Add(data);
		}
	}

	public void RequestPassiveSkillData(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING PassiveSkillData";
		
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_passiveSkillDataAsset.text);

		var node = jsonNode["PassiveSkillData"];
		
		for( int i = 0 ; i < node.Count ; ++i )
		{
			var data			= new PassiveData();

			data._id				= (string)node[i]["id"];
			data._index				= node[i]["iconIndex"].AsInt;
			// "iconIndex" goes to _index, and "Index" goes to _icon.
			data._icon				= (string)node[i]["Index"];
			data._name				= (string)node[i]["name"];
			data._desc				= (string)node[i]["desc"];
			data._amount			= node[i]["value"].AsFloat;
			data._type				= UtilFuncs.GetPassiveType((string)node[i]["type"]);

			_passiveData.Add(data._id, data);
		}
	}

	public void RequestTalkData(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING TalkData";

		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_talkDataAsset.text);

		// The dictionary key is the position in this array, 0 for the first section through 4 for
		// the last.
		string[] key = {"Talk_BattleStart", "Talk_Battle", "Talk_BattleDie", "Talk_BattleSkillShot", "Talk_Title" };
		for( int i = 0 ; i < key.Length ; i++ )
		{
			var node		= jsonNode[key[i]];
			var talkdata	= new List<string>();
			for (int j = 0; j < node.Count; j++)
			{
				talkdata.Add((string)node[j]);
			}
			_talkData.Add(i, talkdata);
		}
	}

	public void RequestAchievemantData(WWW www = null)
	{
		ShowProgress.text = "LOADING ArchievemantData";
		string[,] grid;
		if (!_buildLocal)
			grid = CSVReader.SplitCsvGrid(www.text);
		else
			grid = CSVReader.SplitCsvGrid(_achieveDataAsset.text);

		// The CSVReader grid is indexed [column, row]. GetUpperBound(1) is the last row index, and
		// the loop starts at row 1, skipping the header; with rows 0 to 10, rows 1 through 9 are
		// read. Convert.ToInt32 throws on non-numeric text in columns 0, 4 or 6.
		int DataSize = grid.GetUpperBound(1);
		for (int j = 1; j < DataSize; ++j)
		{
			var data = new AchievemantData();
			data._index = System.Convert.ToInt32(grid[0, j]);
			data._name = grid[1, j];
			data._desc = grid[2, j];
			data._achievetype = UtilFuncs.GetAchieveType(grid[3, j]);
			data._succesCount = System.Convert.ToInt32(grid[4, j]); 
			data._rewardType = UtilFuncs.GetRewardType(grid[5,j]);
			data._reward = System.Convert.ToInt32(grid[6, j]);
			_achieveData.Add(data);
		}
	}
		
	public void RequestDailyAchievemantData(WWW www = null)
	{
		ShowProgress.text = "LOADING DailyAchievemantData";
		string[,] grid;
		if (!_buildLocal)
			grid = CSVReader.SplitCsvGrid(www.text);
		else
			grid = CSVReader.SplitCsvGrid(_dailyAchieveDataAsset.text);
		
		// Same column layout and row range as RequestAchievemantData.
		int DataSize = grid.GetUpperBound(1);
		for (int j = 1; j < DataSize; ++j)
		{
			var data = new AchievemantData();
			data._index = System.Convert.ToInt32(grid[0, j]);
			data._name = grid[1, j];
			data._desc = grid[2, j];
			data._achievetype = UtilFuncs.GetAchieveType(grid[3, j]);
			data._succesCount = System.Convert.ToInt32(grid[4, j]); 
			data._rewardType = UtilFuncs.GetRewardType(grid[5,j]);
			data._reward = System.Convert.ToInt32(grid[6, j]);
			_dailyAchieveData.Add(data);
		}
	}

	public void RequestGameSettings(WWW www = null)
	{
		//================================================ JSON
		ShowProgress.text = "LOADING GameSetting";
		
		var jsonNode = !_buildLocal ? JSON.Parse(www.text) : JSON.Parse(_gameSettingDataAsset.text);

		var node = jsonNode["GameSettings"];

		_gameSettings._adCoolTimeSec_result = node["adCoolTimeSec_result"].AsInt;
		_gameSettings._stageJumpMax = node["stageJumpMax"].AsInt;
		_gameSettings._stageJumpPrice = new List<int>();
		var node2 = node["stageJumpPrice"];
		for( int i = 0 ; i < node2.Count ; ++i )
		{
			_gameSettings._stageJumpPrice.Add(node2[i].AsInt);
		}
		_gameSettings._stopMotionTime = node["stopMotionTime"].AsFloat;
		_gameSettings._playerGuardDmgRate = node["playerGuardDmgRate"].AsFloat;
		_gameSettings._enemyGuardDmgRate = node["enemyGuardDmgRate"].AsFloat;
		_gameSettings._playerHitInvincibleTime = node["playerHitInvincibleTime"].AsFloat;
		_gameSettings._enemyWaitAfterPlayerHit = node["enemyWaitAfterPlayerHit"].AsFloat;

		_gameSettings._justGuardStopMotionTime = node["justGuardStopMotionTime"].AsFloat;

		_gameSettings._goldMonsterAppearRate = node["goldMonsterAppearRate"].AsInt;
		_gameSettings._adRatebuff = node["adRate_buff"].AsInt;
		_gameSettings._adRateGoldDouble = node["adRate_goldDouble"].AsInt;
		_gameSettings._counterHelperDuration = node["counterHelperDuration"].AsInt;

		_gameSettings._secretHp = new List<int>();
		_gameSettings._secretReviveSec = new List<int>();
		_gameSettings._ghostReviveSec = new List<int>();
		_gameSettings._hellfireHP = new List<int>();
		_gameSettings._hellfireHPSecRegen = new List<int>();
		_gameSettings._hellfireReviveSec = new List<int>();

		// The three "flamewall" arrays fill the _hellfire lists. Each list keeps the length of its
		// own array.
		var node3 = node["secret_hp"];
		var node4 = node["secret_reviveSec"];
		var node5 = node["ghost_reviveSec"];
		var node6 = node["flamewall_hp"];
		var node7 = node["flamewall_hpSecRegen"];
		var node8 = node["flamewall_reviveSec"];
		for( int i = 0 ; i < node3.Count ; ++i )
		{
			_gameSettings._secretHp.Add(node3[i].AsInt);
		}
		for( int i = 0 ; i < node4.Count ; ++i )
		{
			_gameSettings._secretReviveSec.Add(node4[i].AsInt);
		}
		for( int i = 0 ; i < node5.Count ; ++i )
		{
			_gameSettings._ghostReviveSec.Add(node5[i].AsInt);
		}
		for( int i = 0 ; i < node6.Count ; ++i )
		{
			_gameSettings._hellfireHP.Add(node6[i].AsInt);
		}
		for( int i = 0 ; i < node7.Count ; ++i )
		{
			_gameSettings._hellfireHPSecRegen.Add(node7[i].AsInt);
		}
		for( int i = 0 ; i < node8.Count ; ++i )
		{
			_gameSettings._hellfireReviveSec.Add(node8[i].AsInt);
		}

		_gameSettings._adsShieldCount = node["ad_shieldCount"].AsInt;
		_gameSettings._stageJumpPriceMult = node["stageJumpPriceMult"].AsFloat;
		_gameSettings._finalBossID = (string)node["finalBossID"];
		_gameSettings._energybeamDmgMult = node["energybeamDmgMult"].AsFloat;
	}

	public void AddEnemySeqKey(string key)
	{
		// Linear search using string.Compare. It keeps first-appearance order and drops repeats,
		// so "A", "B", "A" leaves ["A", "B"].
		bool isHaving = false;

		if (_seqKey.Count == 0)
		{
			_seqKey.Add(key);
		}
		else
		{
			for (int i = 0; i < _seqKey.Count; i++)
			{
				if (string.Compare(_seqKey[i], key) == 0)
				{
					isHaving = true;
					break;
				}
			}
			if (!isHaving)
			{
				_seqKey.Add(key);
			}
		}
	}

	public List<Sequence> GetEnemySeqData(string key)
	{
		// Throws KeyNotFoundException for a name that has no loaded sequence.
		return _enemySeqData[key]._seq;
	}

	public PassiveData GetPassiveData(string key)
	{
		return _passiveData[key];
	}

	private void SetBestScore(int bestScore)
	{
		// Save values are stored as strings. Every setter writes its cell and then saves the whole
		// table immediately.
		GLManager.saveDataTableList[(int)E.NORMSAVE.HIGHSCORE]["saveValue"] = "" + bestScore;
		GLManager.SaveData();
		// Reads back through _highScore, which returns the value just written.
		TrackingManager.SetUserLevel(_highScore);
	}

	private int GetBestScore()
	{
		return System.Convert.ToInt32(GLManager.saveDataTableList[(int)E.NORMSAVE.HIGHSCORE]["saveValue"]);
	}

	void SetCoin(int coin)
	{
		GLManager.saveDataTableList[(int)E.NORMSAVE.COIN]["saveValue"] = "" + coin;
		GLManager.SaveData ();
	}

	int GetCoin()
	{
		return System.Convert.ToInt32(GLManager.saveDataTableList[(int)E.NORMSAVE.COIN]["saveValue"]);
	}

	void SetACoin(int coin)
	{
		GLManager.costumeDataTableList[(int)E.COSTUMESAVE.ASHEN]["saveValue"] = "" + coin;
		GLManager.SaveCostumeData();
	}
	
	int GetACoin()
	{
		return System.Convert.ToInt32(GLManager.costumeDataTableList[(int)E.COSTUMESAVE.ASHEN]["saveValue"]);
	}
	
	void SetUpgrade( int index, int value )
	{
		// index is the offset from LV_ATK: 0 for attack, 1 for speed, 2 for defence.
		GLManager.saveDataTableList[(int)E.NORMSAVE.LV_ATK + index]["saveValue"] = "" + value;
		GLManager.SaveData();
	}

	int GetUpgrade( int index )
	{
		return System.Convert.ToInt32(GLManager.saveDataTableList[(int)E.NORMSAVE.LV_ATK + index]["saveValue"]);
	}
	
	int GetUserItemID()
	{
		return System.Convert.ToInt32(GLManager.saveDataTableList[(int)E.NORMSAVE.WEAPON]["saveValue"]);
	}

	void SetUserItemID( int ID )
	{
		GLManager.saveDataTableList[(int)E.NORMSAVE.WEAPON]["saveValue"] = "" + ID;
		GLManager.SaveData();
	}
	
	int GetUserCostumeID()
	{
		return System.Convert.ToInt32(GLManager.costumeDataTableList[(int)E.COSTUMESAVE.CURCOSTUMEID]["saveValue"]);
	}
	
	void SetUserCostumeID( int ID )
	{
		GLManager.costumeDataTableList[(int)E.COSTUMESAVE.CURCOSTUMEID]["saveValue"] = "" + ID;
		GLManager.SaveCostumeData();
	}
	
	public void SetUserAchieveProgress( E.ACHIEVEMANT index , int value )
	{
		GLManager.achievemantTableList[(int)index]["saveValue"] = "" + value;
		GLManager.SaveAchieveData();
	}
	
	public void SetUserAchieveProgress(int index, int value)
	{
		GLManager.achievemantTableList[index]["saveValue"] = "" + value;
		GLManager.SaveAchieveData();
	}
	
	public int GetUserAchieveProgress( E.ACHIEVEMANT index )
	{
		return System.Convert.ToInt32(GLManager.achievemantTableList[(int)index]["saveValue"]);
	}
	
	public int GetUserAchieveProgress(int index)
	{
		try{
			// Unlike the enum overload, any failure here, such as a bad index or non-numeric text,
			// returns 0.
			return System.Convert.ToInt32(GLManager.achievemantTableList[index]["saveValue"]);
		}
		catch{
			return 0;
		}
	}
	
	public bool GetAchieveSuccess(int ID)
	{
		string success = string.Empty;
		// Success flags live in rows starting at ACHIEVE_SUCCESS_ROW, one per ID. Only the exact
		// text "On" reads as true.
		success = (string)GLManager.achievemantTableList[GLManager.ACHIEVE_SUCCESS_ROW + ID]["saveValue"];
		return success == "On" ? true : false;
	}
	
	public void SetAchieveSuccess(int ID, bool value)
	{
		GLManager.achievemantTableList[GLManager.ACHIEVE_SUCCESS_ROW + ID]["saveValue"] = value ? "On" : "Off";
		GLManager.SaveAchieveData();
	}
	
	public bool GetRewardState(int ID)
	{
		string success = string.Empty;
		// Reward state uses the "saveState" column of the same row that holds the success flag.
		success = (string)GLManager.achievemantTableList[GLManager.ACHIEVE_SUCCESS_ROW + ID]["saveState"];
		return success == "On" ? true : false;
	}
	
	public void SetRewardState(int ID, bool value)
	{
		GLManager.achievemantTableList[GLManager.ACHIEVE_SUCCESS_ROW + ID]["saveState"] = value ? "On" : "Off";
		GLManager.SaveAchieveData();
	}
	
	public void SetDoubleState(bool value)
	{
		// Row 2's "saveState" cell holds this flag.
		GLManager.achievemantTableList[2]["saveState"] = value ? "On" : "Off";
		GLManager.SaveAchieveData();
	}

	public bool GetDoubleState()
	{
		string success = string.Empty;
		success = (string)GLManager.achievemantTableList[2]["saveState"];
		return success == "On" ? true : false;
	}

	//============================================== 현지화
	void SetLanguageKey(LC_LANGUAGE language)
	{
		// Only Korean maps to ko_KR; English and every other language map to en_US.
		switch (language)
		{
		case LC_LANGUAGE.KOREAN:
			this.languageKey = "ko_KR";
			break;
		case LC_LANGUAGE.ENGLISH:
			this.languageKey = "en_US";
			break;
		default:
			this.languageKey = "en_US";
			break;
		}
	}

	void SetBGMVolume( float value ){
		// Stored as text and read back with Convert.ToSingle.
		GLManager.saveDataTableList[(int)E.NORMSAVE.BGM]["saveValue"] = "" + value;
		GLManager.SaveData();
	}

	float GetBGMVolume( ){
		return System.Convert.ToSingle(GLManager.saveDataTableList[(int)E.NORMSAVE.BGM]["saveValue"]);;
	}

	void SetSFXVolume( float value ){
		GLManager.saveDataTableList[(int)E.NORMSAVE.SFX]["saveValue"] = "" + value;
		GLManager.SaveData();
	}

	float GetSFXVolume( ){
		return System.Convert.ToSingle(GLManager.saveDataTableList[(int)E.NORMSAVE.SFX]["saveValue"]);;
	}
	
	public bool GetItemData(int ID)
	{
		string success = string.Empty;
		success = (string)GLManager.itemDataTableList[ID]["saveValue"];
		// Returns true when the stored text is "Off". SetItemData writes "Off" for true, so a
		// value set to true reads back true, and any text other than "Off" reads false.
		return success == "Off" ? true : false;
	}
	
	public bool GetCostumeData(int ID)
	{
		string success = string.Empty;
		// Costume flags start at the CIGARET row, offset by ID.
		success = (string)GLManager.costumeDataTableList[((int)E.COSTUMESAVE.CIGARET) + ID]["saveValue"];
		return success == "Off" ? true : false;
	}
	
	public void SetItemData(int ID, bool value)
	{
		GLManager.itemDataTableList[ID]["saveValue"] = value ? "Off" : "On";
		GLManager.SaveItemData();
	}
	
	public void SetCostumeData(int ID, bool value)
	{
		GLManager.costumeDataTableList[((int)E.COSTUMESAVE.CIGARET) + ID]["saveValue"] = value ? "Off" : "On";
		GLManager.SaveCostumeData();
	}
	
	public bool RestoreCloud(string SKU)
	{
		// Returns true only when this call granted something; an unknown SKU returns false and
		// changes nothing. Every handled case sets PlayerPrefs SKU to 1, except the single-weapon
		// SKUs when nothing was restored.
		switch(SKU)
		{
		case "wep_uq_6":
		case "wep_le_3":
		case "wep_le_10":
			// The item is granted only while GetItemData reads true. SetItemData(false) then makes
			// it read false, so a second restore of the same SKU returns false.
			if(GetItemData(_inAppWeaponData[SKU].index))
			{
				SetItemData(_inAppWeaponData[SKU].index, false);
				PlayerPrefs.SetInt(SKU, 1);
                return true;
			}
			break;
		case "package_wep":
			if(GetItemData(_inAppWeaponData[SKU].index))
			{
				// Goes through the _coin setter, so the coins are saved and the notifications
				// refreshed at once.
				_coin += 3000;
				PlayerPrefs.SetInt(SKU, 1);
				SetItemData(_inAppWeaponData[SKU].index, false);
				return true;
			}
			else
				PlayerPrefs.SetInt(SKU, 1);
			break;
		case "package_wing":
			if(GetCostumeData(_inAppWeaponData[SKU].index))
			{
				_coin += 5000;
				SetCostumeData(_inAppWeaponData[SKU].index, false);
				PlayerPrefs.SetInt(SKU, 1);
                return true;
			}
			else
				PlayerPrefs.SetInt(SKU, 1);
			break;
		case "package_bless":
			// Checks the cached _DoubleState, then updates both the cache and the saved flag so
			// later calls see the grant.
			if(!_DoubleState)
			{
				_coin += 10000;
				SetDoubleState(true);
				_DoubleState = true;
				PlayerPrefs.SetInt(SKU, 1);
				return true;
			}
			else
				PlayerPrefs.SetInt(SKU, 1);
			break;
		}
		return false;
	}
	
	public void RestoreItem(string SKU)
	{
		// Makes the same grants as RestoreCloud but returns no result, and the single-weapon SKUs
		// set no PlayerPrefs key here.
		switch(SKU)
		{
		case "wep_uq_6":
		case "wep_le_3":
		case "wep_le_10":
			if(GetItemData(_inAppWeaponData[SKU].index))
				SetItemData(_inAppWeaponData[SKU].index, false);
			break;
		case "package_wep":
			if(GetItemData(_inAppWeaponData[SKU].index))
			{
				_coin += 3000;
				PlayerPrefs.SetInt(SKU, 1);
				SetItemData(_inAppWeaponData[SKU].index, false);
			}
			break;
		case "package_wing":
			if(GetCostumeData(_inAppWeaponData[SKU].index))
			{
				_coin += 5000;
				SetCostumeData(_inAppWeaponData[SKU].index, false);
				PlayerPrefs.SetInt(SKU, 1);
			}
			break;
		case "package_bless":
			if(!_DoubleState)
			{
				_coin += 10000;
				SetDoubleState(true);
				_DoubleState = true;
				PlayerPrefs.SetInt(SKU, 1);
			}
			break;
		}
	}

	// 특수상품 팝업 출력 조건 여부
	public bool GetStateToShownPopup()
	{
		int playCount = GetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT);
		int saveLastSpecialPopupState = PlayerPrefs.GetInt("SpecialPopupLastPlayCount", 0);
		int countShown = GetCountShownSpecialPopup;
		Debug.Log(playCount + " " + saveLastSpecialPopupState + " " + countShown);

		// The threshold depends on how many times the popup has been shown: first at 3 plays, then
		// 8, then 12, then 14 plays after the last showing. For example, it shows at 3, 11, 23,
		// 37, 51. Case 3 does not increment the count, so the 14-play interval repeats; a count
		// above 3 never shows.
		switch(countShown)
		{
		case 0:
			if(playCount >= 3)
			{
				GetCountShownSpecialPopup ++;
				PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCount);
				return true;
			}
			break;
		case 1:
			if(playCount >= saveLastSpecialPopupState + 8)
			{
				GetCountShownSpecialPopup ++;
				PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCount);
				return true;
			}
			break;
		case 2:
			if(playCount >= saveLastSpecialPopupState + 12)
			{
				GetCountShownSpecialPopup ++;
				PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCount);
				return true;
			}
			break;
		case 3:
			if(playCount >= saveLastSpecialPopupState + 14)
			{
				PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCount);
				return true;
			}
			break;

		}
		return false;
	}

	/// <summary>
	/// Stored in PlayerPrefs, so the count survives restarts; Start clears it when _resetPlayerpref
	/// is set.
	/// </summary>
	public int GetCountShownSpecialPopup
	{
		get
		{
			return PlayerPrefs.GetInt("SpecialPopupCount", 0);
		}

		set
		{
			PlayerPrefs.SetInt("SpecialPopupCount", value);
		}
	}

	/// <summary>
	/// Notification flags. CheckCoinUseable computes _GunNotiState and _StatsNotiState, and Start
	/// loads _DoubleState.
	/// </summary>
	public bool _EveryRECState;
	public bool _AchievementNotiState;
	public bool _StatsNotiState;
	public bool _GunNotiState;
	public bool _DoubleState;
	public void CheckaCoinUseable()
	{
		if (eventOnCoinChangeValue != null)
			eventOnCoinChangeValue();
	}

	public void CheckCoinUseable()
	{
		_GunNotiState = false;
		// Starts at index 1, so the first weapon is never considered. The flag becomes true, and
		// the loop stops, at the first weapon where GetItemData is true, the type is not IAP or
		// PACKAGE, and the gold price is at most the coin count. FREE weapons keep a price of 0.
		for(int i=1; i<_weaponData.Count; i++)
		{
			if(!GetItemData(i))
				_GunNotiState = false;
			else if(_weaponData[i]._type == E.UNLOCKTYPE.IAP || _weaponData[i]._type == E.UNLOCKTYPE.PACKAGE)
				_GunNotiState = false;
			else if(_weaponData[i]._unlockGoldPrice <= _coin)
			{
				_GunNotiState = true;
				break;
			}
			else
				_GunNotiState = false;
		}

		// Level 15 or above counts as maxed. Each stat check assigns _StatsNotiState; when one
		// stat is affordable and listeners exist, the event fires and the method returns without
		// checking the rest.
		if(PlayerAtkLv >= 15)
			_StatsNotiState = false;
		else if(_coin >= _upgradePrice[0]._data[PlayerAtkLv])
		{
			_StatsNotiState = true;
			if (eventOnCoinChangeValue != null)
			{
				eventOnCoinChangeValue();
				return;
			}
		}
		else
			_StatsNotiState = false;

		if(PlayerDefLv >= 15)
			_StatsNotiState = false;
		else if(_coin >= _upgradePrice[2]._data[PlayerDefLv])
		{
			_StatsNotiState = true;
			if (eventOnCoinChangeValue != null)
			{
				eventOnCoinChangeValue();
				return;
			}
		}
		else
			_StatsNotiState = false;

		if(PlayerSpeedLv >= 15)
			_StatsNotiState = false;
		else if(_coin >= _upgradePrice[1]._data[PlayerSpeedLv])
		{
			_StatsNotiState = true;
			if (eventOnCoinChangeValue != null)
			{
				eventOnCoinChangeValue();
				return;
			}
		}
		else
			_StatsNotiState = false;

		// Reached when no stat check returned early; the event fires once here.
		if (eventOnCoinChangeValue != null)
			eventOnCoinChangeValue();
	}

	//====================================
	public delegate void OnCoinChangeValue();
	
	public int GetStage( int score )
	{
		// Returns the index of the first stage whose clear score exceeds score, or -1 if none
		// does. With clear scores 100, 250 and 500, a score of 250 gives 2 and a score of 600
		// gives -1.
		return _stageData.FindIndex(stage => stage._clearScore > score);
	}

}
